using StaRTS.Main.Models.Entities.Nodes;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Controllers
{
	/// <summary>
	/// Answers questions about the player's buildings.
	/// </summary>
	public class BuildingLookupController
	{
		public BuildingLookupController()
		{
			Service.Set<BuildingLookupController>(this);
		}

		/// <summary>
		/// The building level a starship needs, or null when it needs none.
		/// </summary>
		public BuildingTypeVO GetStarshipUnlockRequirement(SpecialAttackTypeVO starship)
		{
			return (starship.BuildingRequirement == null) ? null : Service.Get<IDataController>().Get<BuildingTypeVO>(starship.BuildingRequirement);
		}

		/// <summary>
		/// Whether one of the player's buildings is of that building's kind at its level or higher.
		/// </summary>
		public bool HasConstructedBuilding(BuildingTypeVO building)
		{
			for (BuildingNode node = Service.Get<EntityController>().GetNodeList<BuildingNode>().Head; node != null; node = node.Next)
			{
				BuildingTypeVO built = node.BuildingComp.BuildingType;
				if (built.UpgradeGroup == building.UpgradeGroup && built.Lvl >= building.Lvl)
				{
					return true;
				}
			}
			return false;
		}
	}
}
