using StaRTS.Main.Controllers;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Utils
{
	/// <summary>
	/// Whether a level of a building or a unit may be had: its required building must stand.
	/// </summary>
	public static class UnlockUtils
	{
		/// <summary>
		/// Levels up to unlockedLevel need nothing (a building's first level is placed, not
		/// upgraded to, so buildings pass 1); above it the required building, written to
		/// requirement when it is missing, must stand at its level or higher.
		/// </summary>
		public static bool IsUnlocked(BuildingTypeVO building, int unlockedLevel, ref BuildingTypeVO requirement)
		{
			return UnlockUtils.IsUnlocked(building.Lvl, building.BuildingRequirement, unlockedLevel, ref requirement);
		}

		public static bool IsUnlocked(DeployableTypeVO deployable, int unlockedLevel, ref BuildingTypeVO requirement)
		{
			return UnlockUtils.IsUnlocked(deployable.Lvl, deployable.BuildingRequirement, unlockedLevel, ref requirement);
		}

		private static bool IsUnlocked(int lvl, string requirementUid, int unlockedLevel, ref BuildingTypeVO requirement)
		{
			if (lvl <= unlockedLevel || requirementUid == null)
			{
				return true;
			}
			BuildingTypeVO required = Service.Get<IDataController>().Get<BuildingTypeVO>(requirementUid);
			if (Service.Get<BuildingLookupController>().HasConstructedBuilding(required))
			{
				return true;
			}
			requirement = required;
			return false;
		}
	}
}
