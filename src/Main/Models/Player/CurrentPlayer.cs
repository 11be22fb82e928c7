using StaRTS.Utils.Core;
using StaRTS.Utils.Json;
using System.Collections.Generic;
using UnityEngine;

namespace StaRTS.Main.Models.Player
{
	/// <summary>
	/// The player of this game, read from the player file of the resources: {"playerId"}.
	/// </summary>
	public class CurrentPlayer
	{
		private const string PLAYER_ASSET = "player";

		public CurrentPlayer()
		{
			Service.Set<CurrentPlayer>(this);
			Dictionary<string, object> player = (Dictionary<string, object>)new JsonParser(Resources.Load<TextAsset>(PLAYER_ASSET).text).Parse();
			this.PlayerId = (string)player["playerId"];
		}

		public string PlayerId { get; private set; }
	}
}
