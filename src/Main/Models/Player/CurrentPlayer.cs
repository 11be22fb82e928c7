using StaRTS.Main.Models.Player.Store;
using StaRTS.Main.Models.Squad.SquadEntities;
using StaRTS.Main.Utils;
using StaRTS.Main.Utils.Events;
using StaRTS.Utils;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StaRTS.Main.Models.Player
{
	/// <summary>
	/// The player of this game, read from the player file of the resources:
	/// {"playerId", "name", "faction", "xp", "scalars":{"attackRating", "defenseRating"},
	/// "inventory":{"storage":{...}}, "campaignProgress", "buildings":[...], "upgrades":{...},
	/// "unlockedSpecialAttacks":[uid, ...], "accounts":{provider: account id} when linked}.
	/// </summary>
	public class CurrentPlayer
	{
		private const string PLAYER_ASSET = "player";

		public CurrentPlayer() : this((Dictionary<string, object>)new JsonParser(Resources.Load<TextAsset>(PLAYER_ASSET).text).Parse())
		{
		}

		/// <summary>The player of a saved game in the shape of the player file, as the server also gives it.</summary>
		public CurrentPlayer(Dictionary<string, object> player)
		{
			Service.Set<CurrentPlayer>(this);
			this.PlayerId = (string)player["playerId"];
			this.PlayerName = (string)player["name"];
			this.Faction = StringUtils.ParseEnum<FactionType>((string)player["faction"]);
			this.Inventory = new Inventory(player["inventory"]);
			this.CurrentXPAmount = Convert.ToInt32(player["xp"]);
			Dictionary<string, object> scalars = (Dictionary<string, object>)player["scalars"];
			this.PlayerMedals = GameUtils.CalcuateMedals(Convert.ToInt32(scalars["attackRating"]), Convert.ToInt32(scalars["defenseRating"]));
			this.CampaignProgress = new CampaignProgress(player["campaignProgress"]);
			this.Buildings = ((List<object>)player["buildings"]).ConvertAll(building => new Building(building));
			this.Upgrades = new Upgrades(player["upgrades"]);
			this.UnlockedSpecialAttacks = ((List<object>)player["unlockedSpecialAttacks"]).ConvertAll(uid => (string)uid);
			this.IsConnectedAccount = player.ContainsKey("accounts") && ((Dictionary<string, object>)player["accounts"]).Count > 0;
			Service.Get<EventManager>().SendEvent(EventId.PlayerIdSet, this.PlayerId);
		}

		public string PlayerId { get; private set; }

		public string PlayerName { get; private set; }

		public FactionType Faction { get; private set; }

		public Inventory Inventory { get; private set; }

		public int CurrentXPAmount { get; private set; }

		public int PlayerMedals { get; private set; }

		public CampaignProgress CampaignProgress { get; private set; }

		public List<Building> Buildings { get; private set; }

		public Upgrades Upgrades { get; private set; }

		/// <summary>The starships that rewards have unlocked, by uid.</summary>
		public List<string> UnlockedSpecialAttacks { get; private set; }

		public IEnumerable<KeyValuePair<string, InventoryEntry>> GetAllHeroes()
		{
			return this.Inventory.Hero.GetAllItems();
		}

		public int GetSpecialAttackCount(string uid)
		{
			return this.Inventory.SpecialAttack.GetItemAmount(uid);
		}

		/// <summary>
		/// The player's squad, null outside one.
		/// </summary>
		public SquadEntity Squad { get; set; }

		/// <summary>Whether the game is linked to a sign-in provider's account.</summary>
		public bool IsConnectedAccount { get; private set; }

		public uint SquadJoinDate { get; set; }

		/// <summary>
		/// Server time of the player's last troop request to its squad.
		/// </summary>
		public uint LastTroopRequestTime { get; set; }

		public int CurrentCreditsAmount
		{
			get
			{
				return this.Inventory.GetItemAmount("credits");
			}
		}

		public int CurrentMaterialsAmount
		{
			get
			{
				return this.Inventory.GetItemAmount("materials");
			}
		}

		public int CurrentCrystalsAmount
		{
			get
			{
				return this.Inventory.GetItemAmount("crystals");
			}
		}
	}
}
