using System.Collections.Generic;

namespace StaRTS.Main.Models.Player
{
	/// <summary>
	/// The levels the player has upgraded troops and starships to, read from
	/// {"troops":{group:level}, "starships":{group:level}}.
	/// </summary>
	public class Upgrades
	{
		public UpgradeLevels Troops
		{
			get;
			private set;
		}

		public UpgradeLevels Starships
		{
			get;
			private set;
		}

		public Upgrades(object obj)
		{
			Dictionary<string, object> upgrades = (Dictionary<string, object>)obj;
			this.Troops = new UpgradeLevels(upgrades["troops"]);
			this.Starships = new UpgradeLevels(upgrades["starships"]);
		}
	}
}
