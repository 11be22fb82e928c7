using System;
using System.Collections.Generic;

namespace StaRTS.Main.Models.Player
{
	/// <summary>
	/// Level by upgrade group; a group never upgraded is at level 1.
	/// </summary>
	public class UpgradeLevels
	{
		private Dictionary<string, int> levels = new Dictionary<string, int>();

		public UpgradeLevels(object obj)
		{
			foreach (KeyValuePair<string, object> level in (Dictionary<string, object>)obj)
			{
				this.levels[level.Key] = Convert.ToInt32(level.Value);
			}
		}

		public int GetLevel(string upgradeGroup)
		{
			int level;
			return this.levels.TryGetValue(upgradeGroup, out level) ? level : 1;
		}
	}
}
