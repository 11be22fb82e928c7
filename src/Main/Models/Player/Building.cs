using System.Collections.Generic;

namespace StaRTS.Main.Models.Player
{
	/// <summary>
	/// One building on the player's base, as the player file holds it: {"key", "uid"}, the key naming
	/// the building and the uid its current level.
	/// </summary>
	public class Building
	{
		public string Key
		{
			get;
			set;
		}

		public string Uid
		{
			get;
			set;
		}

		public Building(object obj)
		{
			Dictionary<string, object> building = (Dictionary<string, object>)obj;
			this.Key = (string)building["key"];
			this.Uid = (string)building["uid"];
		}
	}
}
