using StaRTS.Main.Models.ValueObjects;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Models.Static
{
	/// <summary>
	/// The levels of the starships.
	/// </summary>
	public class StarshipUpgradeCatalog : UpgradeCatalog<SpecialAttackTypeVO>
	{
		public StarshipUpgradeCatalog()
		{
			Service.Set<StarshipUpgradeCatalog>(this);
		}
	}
}
