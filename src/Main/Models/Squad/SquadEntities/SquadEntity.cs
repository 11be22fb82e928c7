/*
 * A squad record with its members, limits and scores, filled from a server dictionary by
 * FromObject or edited locally by adding, removing and re-ranking members. Setting SquadID also
 * sets the chat channel, and the chat channel sets the raid channel, which is the chat channel
 * with "r" in front. UserList is re-sorted by descending member Score after AddMember and after
 * parsing, and squads themselves sort by descending BattleScore. FromObject also reads the
 * CurrentPlayer service to record the local player's role and seed their join date.
 */
using StaRTS.Main.Models.Player;
using StaRTS.Utils;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace StaRTS.Main.Models.Squad.SquadEntities
{
	public class SquadEntity : IComparable<SquadEntity>, ISerializable
	{
		private string squadID;
		private string chatChannelID;
		/// <summary>
		/// Stays NonMember unless FromObject finds the current player's ID among the parsed
		/// members.
		/// </summary>
		public SquadRole CurrentPlayerRole = SquadRole.NonMember;
		public string SquadName
		{
			get;
			set;
		}
		public List<SquadMemberEntity> UserList
		{
			get;
			set;
		}
		public SquadObjectiveEntity SquadObjective
		{
			get;
			set;
		}
		public int BattleScore
		{
			get;
			set;
		}
		public int MemberCount
		{
			get;
			set;
		}
		public int MemberMax
		{
			get;
			set;
		}
		public int Rank
		{
			get;
			set;
		}
		public int Percentile
		{
			get;
			set;
		}
		public int InviteType
		{
			get;
			set;
		}
		public int RequiredTrophies
		{
			get;
			set;
		}
		public int Created
		{
			get;
			set;
		}
		public int troopsDonatedThisSession
		{
			get;
			set;
		}
		/// <summary>
		/// Set true at the start of FromObject and back to false if parsing throws.
		/// </summary>
		public bool DetailsPulled
		{
			get;
			set;
		}
		public FactionType Faction
		{
			get;
			set;
		}
		public string Symbol
		{
			get;
			set;
		}
		public string TagLine
		{
			get;
			set;
		}
		public string Description
		{
			get;
			set;
		}
		public string RaidChannelID
		{
			get;
			private set;
		}
		/// <summary>
		/// Setting the ID cascades: for ID "abc", ChatChannelID becomes "abc" and RaidChannelID
		/// becomes "rabc".
		/// </summary>
		public string SquadID
		{
			get
			{
				return this.squadID;
			}
			set
			{
				this.squadID = value;
				this.ChatChannelID = this.squadID;
			}
		}
		public string ChatChannelID
		{
			get
			{
				return this.chatChannelID;
			}
			private set
			{
				this.chatChannelID = value;
				this.RaidChannelID = "r" + this.chatChannelID;
			}
		}
		/// <summary>
		/// Setting ChatChannelID to empty here makes RaidChannelID "r" until SquadID is assigned;
		/// MemberMax starts at the game-wide member limit.
		/// </summary>
		public SquadEntity()
		{
			this.UserList = new List<SquadMemberEntity>();
			this.MemberMax = GameConstants.SQUAD_MEMBER_LIMIT;
			this.ChatChannelID = string.Empty;
			this.Rank = 0;
			this.BattleScore = 0;
			this.TagLine = string.Empty;
			this.troopsDonatedThisSession = 0;
			this.SquadObjective = new SquadObjectiveEntity();
		}
		/// <summary>
		/// Sorting after the add keeps members in descending Score order; MemberCount grows by one
		/// and BattleScore by the new member's Score.
		/// </summary>
		public void AddMember(SquadMemberEntity member)
		{
			this.UserList.Add(member);
			this.UserList.Sort();
			this.MemberCount++;
			this.BattleScore += member.Score;
		}
		/// <summary>
		/// Removes only the first member whose ID matches; a null or empty ID does nothing, and
		/// MemberCount and BattleScore are not changed here.
		/// </summary>
		public void RemoveSquadMemberByID(string memberID)
		{
			if (!string.IsNullOrEmpty(memberID))
			{
				for (int i = 0; i < this.UserList.Count; i++)
				{
					if (this.UserList[i].MemberID == memberID)
					{
						this.UserList.RemoveAt(i);
						break;
					}
				}
			}
		}
		/// <summary>
		/// Returns the first exact name match, or null for a null or empty name or when no member
		/// matches.
		/// </summary>
		public SquadMemberEntity GetSquadMemberByName(string name)
		{
			if (!string.IsNullOrEmpty(name))
			{
				for (int i = 0; i < this.UserList.Count; i++)
				{
					if (this.UserList[i].MemberName == name)
					{
						return this.UserList[i];
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Finds the slot by MemberID, applies the role to the passed entity and stores that entity
		/// in the slot, so the caller's object becomes the list entry; returns null when the entity
		/// is null or its ID is not in the list, and then its role is left untouched.
		/// </summary>
		public SquadMemberEntity UpdateSquadMemberRole(SquadMemberEntity memberEntity, SquadRole toRole)
		{
			if (memberEntity != null)
			{
				for (int i = 0; i < this.UserList.Count; i++)
				{
					if (this.UserList[i].MemberID == memberEntity.MemberID)
					{
						memberEntity.UpdateMemberRole(toRole);
						this.UserList[i] = memberEntity;
						return this.UserList[i];
					}
				}
			}
			return null;
		}
		public SquadMemberEntity GetSquadMemberByID(string id)
		{
			if (!string.IsNullOrEmpty(id))
			{
				for (int i = 0; i < this.UserList.Count; i++)
				{
					if (this.UserList[i].MemberID == id)
					{
						return this.UserList[i];
					}
				}
			}
			return null;
		}
		public string ToJson()
		{
			return Serializer.Start().End().ToString();
		}
		/// <summary>
		/// Any parse failure is swallowed, leaving fields set so far, and DetailsPulled false, so
		/// the details are pulled again; "membershipRestrictions" and "members" are required, or
		/// the rest is skipped.
		/// </summary>
		public ISerializable FromObject(object obj)
		{
			try
			{
				// Set before any parsing so the catch can clear it if a later step throws.
				this.DetailsPulled = true;
				Dictionary<string, object> dictionary = obj as Dictionary<string, object>;
				if (dictionary.ContainsKey("id"))
				{
					this.SquadID = Convert.ToString(dictionary["id"]);
				}
				if (dictionary.ContainsKey("name"))
				{
					// Name and description arrive URL-escaped and are unescaped with Unity's WWW
					// helper.
					this.SquadName = WWW.UnEscapeURL(Convert.ToString(dictionary["name"]));
				}
				if (dictionary.ContainsKey("description"))
				{
					this.Description = WWW.UnEscapeURL(Convert.ToString(dictionary["description"]));
				}
				if (dictionary.ContainsKey("icon"))
				{
					this.Symbol = Convert.ToString(dictionary["icon"]);
				}
				if (dictionary.ContainsKey("rank"))
				{
					this.Rank = Convert.ToInt32(dictionary["rank"]);
				}
				if (dictionary.ContainsKey("percentile"))
				{
					this.Percentile = Convert.ToInt32(dictionary["percentile"]);
				}
				// "score" wins when both keys are present; "value" is read only when "score" is
				// missing.
				if (dictionary.ContainsKey("score"))
				{
					this.BattleScore = Convert.ToInt32(dictionary["score"]);
				}
				else
				{
					if (dictionary.ContainsKey("value"))
					{
						this.BattleScore = Convert.ToInt32(dictionary["value"]);
					}
				}
				if (dictionary.ContainsKey("memberCount"))
				{
					this.MemberCount = Convert.ToInt32(dictionary["memberCount"]);
				}
				Dictionary<string, object> restrictions = dictionary["membershipRestrictions"] as Dictionary<string, object>;
				if (restrictions.ContainsKey("maxSize"))
				{
					this.MemberMax = Convert.ToInt32(restrictions["maxSize"]);
				}
				if (restrictions.ContainsKey("minScoreAtEnrollment"))
				{
					this.RequiredTrophies = Convert.ToInt32(restrictions["minScoreAtEnrollment"]);
				}
				if (restrictions.ContainsKey("faction"))
				{
					string factionName = Convert.ToString(restrictions["faction"]);
					this.Faction = StringUtils.ParseEnum<FactionType>(factionName);
				}
				if (restrictions.ContainsKey("openEnrollment"))
				{
					// InviteType is Open for open enrollment and Request otherwise.
					if (Convert.ToBoolean(restrictions["openEnrollment"]))
					{
						this.InviteType = SquadInviteType.Open;
					}
					else
					{
						this.InviteType = SquadInviteType.Request;
					}
				}
				// The list is rebuilt from scratch; MemberCount comes from "memberCount" and is
				// not recounted from this list.
				this.UserList.Clear();
				CurrentPlayer currentPlayer = Service.Get<CurrentPlayer>();
				List<object> members = dictionary["members"] as List<object>;
				for (int i = 0; i < members.Count; i++)
				{
					SquadMemberEntity squadMemberEntity = new SquadMemberEntity();
					squadMemberEntity.FromObject(members[i]);
					this.UserList.Add(squadMemberEntity);
					if (currentPlayer.PlayerId == squadMemberEntity.MemberID)
					{
						this.CurrentPlayerRole = squadMemberEntity.Role;
						// For the local player, the member's Rank is replaced with the player's
						// current XP amount.
						squadMemberEntity.Rank = currentPlayer.CurrentXPAmount;
						// The join date is copied only while the player's own value is zero, so a
						// value that is already set is kept.
						if (currentPlayer.SquadJoinDate == 0u)
						{
							currentPlayer.SquadJoinDate = squadMemberEntity.JoinDate;
						}
					}
				}
				this.UserList.Sort();
			}
			catch (Exception)
			{
				this.DetailsPulled = false;
			}
			return this;
		}
		/// <summary>
		/// Descending BattleScore: with this squad at 100 and the other at 250 the result is 150,
		/// so this squad sorts after; a null argument returns -1, placing this squad first.
		/// </summary>
		public int CompareTo(SquadEntity compareSquad)
		{
			if (compareSquad == null)
			{
				return -1;
			}
			return compareSquad.BattleScore - this.BattleScore;
		}
	}
}
