/*
 * One squad chat or event notification parsed from a server dictionary. Top-level fields give the
 * sender, ID, message type, status and date, and an optional "data" object adds role changes,
 * troop request amounts, battle results and factions. Missing values often fall back to other
 * fields, such as the name and notification ID to the player ID and the recipient to the sender.
 * Type and rank strings are matched case-insensitively against enum names.
 */
using StaRTS.Chat.Consts;
using StaRTS.Utils;
using StaRTS.Utils.Json;
using System;
using System.Collections.Generic;
namespace StaRTS.Main.Models.Squad.SquadEntities
{
	public class SquadNotificationEntity : ISerializable
	{
		public string NotifID
		{
			get;
			set;
		}
		public string PlayerID
		{
			get;
			set;
		}
		public string PlayerName
		{
			get;
			set;
		}
		public FactionType PlayerFaction
		{
			get;
			set;
		}
		public uint TimeSent
		{
			get;
			set;
		}
		public string Message
		{
			get;
			set;
		}
		public MessageType Type
		{
			get;
			set;
		}
		public bool CreatedThisSession
		{
			get;
			set;
		}
		public string BattleId
		{
			get;
			set;
		}
		public string BattleVersion
		{
			get;
			set;
		}
		public string CmsVersion
		{
			get;
			set;
		}
		public string NotifBattleType
		{
			get;
			set;
		}
		public int DamagePercent
		{
			get;
			set;
		}
		public int Stars
		{
			get;
			set;
		}
		public string OpponentId
		{
			get;
			set;
		}
		public string OpponentName
		{
			get;
			set;
		}
		public FactionType OpponentFaction
		{
			get;
			set;
		}
		public string RecipientId
		{
			get;
			set;
		}
		public string RequestId
		{
			get;
			set;
		}
		public int Amount
		{
			get;
			set;
		}
		public int AmountRemaining
		{
			get;
			set;
		}
		public int TotalCapacity
		{
			get;
			set;
		}
		public int Status
		{
			get;
			set;
		}
		public SquadRole ToRole
		{
			get;
			set;
		}
		public Dictionary<string, object> TroopsDonatedDict
		{
			get;
			set;
		}
		public SquadNotificationEntity()
		{
		}
		public string ToJson()
		{
			return Serializer.Start().End().ToString();
		}
		public ISerializable FromObject(object obj)
		{
			Dictionary<string, object> dictionary = obj as Dictionary<string, object>;
			// Parsed notifications are always marked as not created in this session.
			this.CreatedThisSession = false;
			if (dictionary.ContainsKey("playerId"))
			{
				this.PlayerID = Convert.ToString(dictionary["playerId"]);
			}
			// Name and notification ID fall back to the player ID, which is null if "playerId" is
			// also absent.
			this.PlayerName = this.PlayerID;
			if (dictionary.ContainsKey("name"))
			{
				this.PlayerName = Convert.ToString(dictionary["name"]);
			}
			this.NotifID = this.PlayerID;
			if (dictionary.ContainsKey("id"))
			{
				this.NotifID = Convert.ToString(dictionary["id"]);
			}
			if (dictionary.ContainsKey("message"))
			{
				this.Message = Convert.ToString(dictionary["message"]);
			}
			// An unknown type name falls back to NotifUpdate; if "type" is absent, Type keeps its
			// previous value.
			if (dictionary.ContainsKey("type"))
			{
				string typeName = Convert.ToString(dictionary["type"]).ToLower();
				this.Type = MessageType.NotifUpdate;
				MessageType[] messageTypes = (MessageType[])Enum.GetValues(typeof(MessageType));
				for (int i = 0; i < messageTypes.Length; i++)
				{
					MessageType messageType = messageTypes[i];
					if (typeName == messageType.ToString().ToLower())
					{
						this.Type = messageType;
						break;
					}
				}
			}
			if (dictionary.ContainsKey("data"))
			{
				object dataObj = dictionary["data"];
				// A null "data" skips this whole block, so none of its fields are reset or
				// defaulted.
				if (dataObj != null)
				{
					Dictionary<string, object> data = dataObj as Dictionary<string, object>;
					// The rank is matched the same way, with Member as the fallback.
					if (data.ContainsKey("toRank"))
					{
						string rankName = Convert.ToString(data["toRank"]);
						this.ToRole = SquadRole.Member;
						SquadRole[] roles = (SquadRole[])Enum.GetValues(typeof(SquadRole));
						for (int j = 0; j < roles.Length; j++)
						{
							SquadRole squadRole = roles[j];
							if (string.Equals(rankName, squadRole.ToString(), StringComparison.InvariantCultureIgnoreCase))
							{
								this.ToRole = squadRole;
								break;
							}
						}
					}
					if (data.ContainsKey("amount"))
					{
						this.Amount = Convert.ToInt32(data["amount"]);
					}
					// If totalCapacity is absent it equals amount; if amountRemaining is absent,
					// the sent amount is taken as what remains and Amount becomes the filled part:
					// amount 4 with totalCapacity 10 gives AmountRemaining 4 and Amount 6, and
					// amount 4 alone gives AmountRemaining 4 and Amount 0.
					if (data.ContainsKey("totalCapacity"))
					{
						this.TotalCapacity = Convert.ToInt32(data["totalCapacity"]);
					}
					else
					{
						this.TotalCapacity = this.Amount;
					}
					if (data.ContainsKey("amountRemaining"))
					{
						this.AmountRemaining = Convert.ToInt32(data["amountRemaining"]);
					}
					else
					{
						this.AmountRemaining = this.Amount;
						this.Amount = this.TotalCapacity - this.Amount;
					}
					// Recipient defaults to the sender and RequestId is cleared when absent, so
					// values from an earlier parse do not carry over.
					if (data.ContainsKey("recipientId"))
					{
						this.RecipientId = Convert.ToString(data["recipientId"]);
					}
					else
					{
						this.RecipientId = this.PlayerID;
					}
					if (data.ContainsKey("requestId"))
					{
						this.RequestId = Convert.ToString(data["requestId"]);
					}
					else
					{
						this.RequestId = null;
					}
					if (data.ContainsKey("battleId"))
					{
						this.BattleId = Convert.ToString(data["battleId"]);
					}
					if (data.ContainsKey("battleVersion"))
					{
						this.BattleVersion = Convert.ToString(data["battleVersion"]);
					}
					if (data.ContainsKey("cmsVersion"))
					{
						this.CmsVersion = Convert.ToString(data["cmsVersion"]);
					}
					// Battle type defaults to "attack"; this "type" inside data is separate from
					// the top-level message type.
					this.NotifBattleType = "attack";
					if (data.ContainsKey("type"))
					{
						this.NotifBattleType = Convert.ToString(data["type"]);
					}
					// DamagePercent, Stars and OpponentName are reset on each parse, while
					// OpponentId and the battle and version IDs keep earlier values when absent.
					this.DamagePercent = 0;
					if (data.ContainsKey("damagePercent"))
					{
						this.DamagePercent = Convert.ToInt32(data["damagePercent"]);
					}
					this.Stars = 0;
					if (data.ContainsKey("stars"))
					{
						this.Stars = Convert.ToInt32(data["stars"]);
					}
					if (data.ContainsKey("opponentId"))
					{
						this.OpponentId = Convert.ToString(data["opponentId"]);
					}
					this.OpponentName = string.Empty;
					if (data.ContainsKey("opponentName"))
					{
						this.OpponentName = Convert.ToString(data["opponentName"]);
					}
					// Faction strings are converted to PascalCase before enum parsing.
					if (data.ContainsKey("opponentFaction"))
					{
						string opponentFactionName = Convert.ToString(data["opponentFaction"]);
						this.OpponentFaction = StringUtils.ParseEnum<FactionType>(StringUtils.ToPascalCase(opponentFactionName));
					}
					if (data.ContainsKey("faction"))
					{
						string factionName = Convert.ToString(data["faction"]);
						this.PlayerFaction = StringUtils.ParseEnum<FactionType>(StringUtils.ToPascalCase(factionName));
					}
				}
			}
			// Status and date are read from the top level whether or not data was present.
			if (dictionary.ContainsKey("status"))
			{
				this.Status = Convert.ToInt32(dictionary["status"]);
			}
			if (dictionary.ContainsKey("date"))
			{
				this.TimeSent = Convert.ToUInt32(dictionary["date"]);
			}
			return this;
		}
	}
}
