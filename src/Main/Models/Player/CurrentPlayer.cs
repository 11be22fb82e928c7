using StaRTS.Main.Models.Player.Store;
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
	/// {"playerId", "name", "faction", "xp", "inventory":{"storage":{...}}}.
	/// </summary>
	public class CurrentPlayer
	{
		private const string PLAYER_ASSET = "player";

		public CurrentPlayer()
		{
			Service.Set<CurrentPlayer>(this);
			Dictionary<string, object> player = (Dictionary<string, object>)new JsonParser(Resources.Load<TextAsset>(PLAYER_ASSET).text).Parse();
			this.PlayerId = (string)player["playerId"];
			this.PlayerName = (string)player["name"];
			this.Faction = StringUtils.ParseEnum<FactionType>((string)player["faction"]);
			this.Inventory = new Inventory(player["inventory"]);
			this.CurrentXPAmount = Convert.ToInt32(player["xp"]);
			Service.Get<EventManager>().SendEvent(EventId.PlayerIdSet, this.PlayerId);
		}

		public string PlayerId { get; private set; }

		public string PlayerName { get; private set; }

		public FactionType Faction { get; private set; }

		public Inventory Inventory { get; private set; }

		public int CurrentXPAmount { get; private set; }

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
