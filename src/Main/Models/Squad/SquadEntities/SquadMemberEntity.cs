/*
 * One squad member parsed from a server dictionary, whose role is held three ways: Role,
 * RoleString and the owner and officer flags. The Owner and Officer setters derive Role and
 * RoleString from the flags, with ownership taking priority, while UpdateMemberRole goes the other
 * way and sets the flags from a role. Members sort by descending Score.
 */
using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Utils.Json;
using System;
using System.Collections.Generic;
namespace StaRTS.Main.Models.Squad.SquadEntities
{
	public class SquadMemberEntity : AbstractResponse, IComparable<SquadMemberEntity>
	{
		public const string SquadOwner = "SQUAD_OWNER";
		public const string SquadOfficer = "SQUAD_OFFICER";
		public const string SquadMember = "SQUAD_MEMBER";
		private bool owner;
		private bool officer;
		public string MemberName
		{
			get;
			set;
		}
		public string MemberID
		{
			get;
			set;
		}
		public SquadRole Role
		{
			get;
			set;
		}
		public string RoleString
		{
			get;
			set;
		}
		public int Score
		{
			get;
			set;
		}
		public uint JoinDate
		{
			get;
			set;
		}
		public int TroopsDonated
		{
			get;
			set;
		}
		public int TroopsReceived
		{
			get;
			set;
		}
		public int Rank
		{
			get;
			set;
		}
		/// <summary>
		/// Setting true forces the Owner role; setting false leaves Role and RoleString as they
		/// were.
		/// </summary>
		public bool Owner
		{
			get
			{
				return this.owner;
			}
			set
			{
				this.owner = value;
				if (this.owner)
				{
					this.Role = SquadRole.Owner;
					this.RoleString = SquadOwner;
				}
			}
		}
		/// <summary>
		/// Has no effect on Role while the member is owner; otherwise true gives Officer and false
		/// gives Member.
		/// </summary>
		public bool Officer
		{
			get
			{
				return this.officer;
			}
			set
			{
				this.officer = value;
				if (!this.owner)
				{
					if (this.officer)
					{
						this.Role = SquadRole.Officer;
						this.RoleString = SquadOfficer;
					}
					else
					{
						this.Role = SquadRole.Member;
						this.RoleString = SquadMember;
					}
				}
			}
		}
		/// <summary>
		/// Owner=false leaves Role alone, then Officer=false sets Member and "SQUAD_MEMBER", so
		/// RoleString is set from construction on.
		/// </summary>
		public SquadMemberEntity()
		{
			this.MemberName = string.Empty;
			this.MemberID = "0";
			this.Rank = 0;
			this.Score = 0;
			this.TroopsDonated = 0;
			this.TroopsReceived = 0;
			this.JoinDate = 0u;
			this.Owner = false;
			this.Officer = false;
			this.Role = SquadRole.Member;
		}
		/// <summary>
		/// The officer field is written directly, bypassing the Officer setter; for Officer and
		/// Member, Owner=false keeps the Role just assigned, while for Owner the Owner setter
		/// applies the owner role again.
		/// </summary>
		public void UpdateMemberRole(SquadRole toRole)
		{
			this.Role = toRole;
			if (this.Role == SquadRole.Officer)
			{
				this.officer = true;
				this.Owner = false;
				this.RoleString = SquadOfficer;
			}
			else
			{
				if (this.Role == SquadRole.Owner)
				{
					this.officer = true;
					this.Owner = true;
					this.RoleString = SquadOwner;
				}
				else
				{
					this.officer = false;
					this.Owner = false;
					this.RoleString = SquadMember;
				}
			}
		}
		/// <summary>
		/// Descending Score: comparing a member with score 40 against one with 90 gives 50, so the
		/// lower scorer sorts after; a null argument returns -1.
		/// </summary>
		public int CompareTo(SquadMemberEntity compareMember)
		{
			if (compareMember == null)
			{
				return -1;
			}
			return compareMember.Score - this.Score;
		}
		public override ISerializable FromObject(object obj)
		{
			Dictionary<string, object> dictionary = obj as Dictionary<string, object>;
			// isOwner is applied before isOfficer, so an owner also flagged as officer keeps the
			// Owner role.
			if (dictionary.ContainsKey("name"))
			{
				this.MemberName = Convert.ToString(dictionary["name"]);
			}
			if (dictionary.ContainsKey("isOwner"))
			{
				this.Owner = Convert.ToBoolean(dictionary["isOwner"]);
			}
			if (dictionary.ContainsKey("isOfficer"))
			{
				this.Officer = Convert.ToBoolean(dictionary["isOfficer"]);
			}
			if (dictionary.ContainsKey("score"))
			{
				this.Score = Convert.ToInt32(dictionary["score"]);
			}
			if (dictionary.ContainsKey("joinDate"))
			{
				this.JoinDate = Convert.ToUInt32(dictionary["joinDate"]);
			}
			if (dictionary.ContainsKey("troopsDonated"))
			{
				this.TroopsDonated = Convert.ToInt32(dictionary["troopsDonated"]);
			}
			if (dictionary.ContainsKey("troopsReceived"))
			{
				this.TroopsReceived = Convert.ToInt32(dictionary["troopsReceived"]);
			}
			// Without "playerId" the ID keeps its earlier value, "0" after construction.
			if (dictionary.ContainsKey("playerId"))
			{
				this.MemberID = Convert.ToString(dictionary["playerId"]);
			}
			return this;
		}
	}
}
