using StaRTS.Utils;
using StaRTS.Utils.Json;
using System;
using System.Collections.Generic;

namespace StaRTS.Main.Models.Leaderboard
{
	/// <summary>
	/// One player on a leaderboard: {"_id", "name", "faction", "rank", "value" (the score),
	/// "guildId", "guildName", "icon", "attacksWon", "defensesWon"}; all but "_id" may be missing.
	/// Higher scores sort first.
	/// </summary>
	public class PlayerLBEntity : ISerializable, IComparable<PlayerLBEntity>
	{
		public string PlayerID
		{
			get;
			private set;
		}

		public string PlayerName
		{
			get;
			private set;
		}

		public FactionType Faction
		{
			get;
			private set;
		}

		public int Rank
		{
			get;
			private set;
		}

		public int BattleScore
		{
			get;
			private set;
		}

		public string SquadID
		{
			get;
			private set;
		}

		public string SquadName
		{
			get;
			private set;
		}

		public string Symbol
		{
			get;
			private set;
		}

		public int AttacksWon
		{
			get;
			private set;
		}

		public int DefensesWon
		{
			get;
			private set;
		}

		public string ToJson()
		{
			return Serializer.Start().End().ToString();
		}

		/// <summary>
		/// Gives null for an entry that is no object, has no "_id" or holds a value of the wrong kind.
		/// </summary>
		public ISerializable FromObject(object obj)
		{
			Dictionary<string, object> dictionary = obj as Dictionary<string, object>;
			if (dictionary == null || !dictionary.ContainsKey("_id"))
			{
				return null;
			}
			try
			{
				this.PlayerID = Convert.ToString(dictionary["_id"]);
				this.PlayerName = dictionary.ContainsKey("name") ? Convert.ToString(dictionary["name"]) : this.PlayerID;
				if (dictionary.ContainsKey("faction"))
				{
					this.Faction = StringUtils.ParseEnum<FactionType>(Convert.ToString(dictionary["faction"]));
				}
				this.Rank = dictionary.ContainsKey("rank") ? Convert.ToInt32(dictionary["rank"]) : 0;
				this.BattleScore = dictionary.ContainsKey("value") ? Convert.ToInt32(dictionary["value"]) : 0;
				this.SquadID = dictionary.ContainsKey("guildId") ? Convert.ToString(dictionary["guildId"]) : null;
				this.SquadName = dictionary.ContainsKey("guildName") ? Convert.ToString(dictionary["guildName"]) : null;
				this.Symbol = dictionary.ContainsKey("icon") ? Convert.ToString(dictionary["icon"]) : null;
				this.AttacksWon = dictionary.ContainsKey("attacksWon") ? Convert.ToInt32(dictionary["attacksWon"]) : 0;
				this.DefensesWon = dictionary.ContainsKey("defensesWon") ? Convert.ToInt32(dictionary["defensesWon"]) : 0;
			}
			catch (Exception)
			{
				return null;
			}
			return this;
		}

		public int CompareTo(PlayerLBEntity other)
		{
			if (other == null)
			{
				return -1;
			}
			return other.BattleScore.CompareTo(this.BattleScore);
		}
	}
}
