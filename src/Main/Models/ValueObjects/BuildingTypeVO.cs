using StaRTS.Utils;
using StaRTS.Utils.MetaData;

namespace StaRTS.Main.Models.ValueObjects
{
	/// <summary>
	/// One level of a building: its looks, health, storage and what upgrading to it costs and needs.
	/// </summary>
	public class BuildingTypeVO : IUpgradeableVO
	{
		public string Uid
		{
			get;
			set;
		}

		public string AssetName
		{
			get;
			set;
		}

		public BuildingType Type
		{
			get;
			set;
		}

		public FactionType Faction
		{
			get;
			set;
		}

		public int Lvl
		{
			get;
			set;
		}

		public string UpgradeGroup
		{
			get;
			set;
		}

		public int Health
		{
			get;
			set;
		}

		public int Storage
		{
			get;
			set;
		}

		public int Time
		{
			get;
			set;
		}

		public int UpgradeTime
		{
			get;
			set;
		}

		public int UpgradeCredits
		{
			get;
			set;
		}

		public int UpgradeMaterials
		{
			get;
			set;
		}

		public string BuildingRequirement
		{
			get;
			set;
		}

		public void ReadRow(Row row)
		{
			this.Uid = row.TryGetString("uid");
			this.AssetName = row.TryGetString("assetName");
			this.Type = StringUtils.ParseEnum<BuildingType>(row.TryGetString("type"));
			this.Faction = StringUtils.ParseEnum<FactionType>(row.TryGetString("faction"));
			this.Lvl = row.TryGetInt("lvl");
			this.UpgradeGroup = row.TryGetString("upgradeGroup");
			this.Health = row.TryGetInt("health");
			this.Storage = row.TryGetInt("storage");
			this.Time = row.TryGetInt("time");
			this.UpgradeTime = row.TryGetInt("upgradeTime");
			this.UpgradeCredits = row.TryGetInt("upgradeCredits");
			this.UpgradeMaterials = row.TryGetInt("upgradeMaterials");
			// The uid of the building level that must stand before this level can be built; null when none.
			this.BuildingRequirement = row.TryGetString("buildingRequirement");
		}
	}
}
