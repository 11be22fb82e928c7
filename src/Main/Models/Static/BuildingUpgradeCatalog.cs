using StaRTS.Main.Models.ValueObjects;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Models.Static
{
	/// <summary>
	/// The levels of the buildings.
	/// </summary>
	public class BuildingUpgradeCatalog : UpgradeCatalog<BuildingTypeVO>
	{
		public BuildingUpgradeCatalog()
		{
			Service.Set<BuildingUpgradeCatalog>(this);
		}
	}
}
