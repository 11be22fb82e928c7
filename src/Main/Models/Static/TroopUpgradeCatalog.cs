using StaRTS.Main.Models.ValueObjects;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Models.Static
{
	/// <summary>
	/// The levels of the troops.
	/// </summary>
	public class TroopUpgradeCatalog : UpgradeCatalog<TroopTypeVO>
	{
		public TroopUpgradeCatalog()
		{
			Service.Set<TroopUpgradeCatalog>(this);
		}
	}
}
