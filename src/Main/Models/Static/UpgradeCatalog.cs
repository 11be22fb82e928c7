using StaRTS.Main.Controllers;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Utils.Core;
using System.Collections.Generic;

namespace StaRTS.Main.Models.Static
{
	/// <summary>
	/// The levels of each upgrade group of one kind of static data, lowest first.
	/// </summary>
	public abstract class UpgradeCatalog<T> where T : IUpgradeableVO
	{
		private Dictionary<string, List<T>> groups = new Dictionary<string, List<T>>();

		public UpgradeCatalog()
		{
			foreach (T vo in Service.Get<IDataController>().GetAll<T>())
			{
				List<T> levels;
				if (!this.groups.TryGetValue(vo.UpgradeGroup, out levels))
				{
					levels = new List<T>();
					this.groups[vo.UpgradeGroup] = levels;
				}
				levels.Add(vo);
			}
			foreach (List<T> levels in this.groups.Values)
			{
				levels.Sort((a, b) => a.Lvl.CompareTo(b.Lvl));
			}
		}

		/// <summary>
		/// The level after this one, or null at the top.
		/// </summary>
		public T GetNextLevel(T vo)
		{
			return this.groups[vo.UpgradeGroup].Find(level => level.Lvl == vo.Lvl + 1);
		}

		public T GetMaxLevel(string upgradeGroup)
		{
			List<T> levels = this.groups[upgradeGroup];
			return levels[levels.Count - 1];
		}
	}
}
