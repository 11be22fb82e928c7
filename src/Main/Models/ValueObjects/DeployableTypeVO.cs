using StaRTS.Main.Controllers;
using StaRTS.Utils;
using StaRTS.Utils.Core;
using StaRTS.Utils.MetaData;

namespace StaRTS.Main.Models.ValueObjects
{
	/// <summary>
	/// One level of a deployable, a troop or a starship: what training it costs, the space it
	/// takes, how it hits and the building it needs.
	/// </summary>
	public abstract class DeployableTypeVO : IUpgradeableVO, IGeometryVO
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

		public bool PlayerFacing
		{
			get;
			set;
		}

		public int Order
		{
			get;
			set;
		}

		public int Size
		{
			get;
			set;
		}

		public int Credits
		{
			get;
			set;
		}

		public int Materials
		{
			get;
			set;
		}

		public int TrainingTime
		{
			get;
			set;
		}

		public int Damage
		{
			get;
			set;
		}

		public ProjectileTypeVO ProjectileType
		{
			get;
			set;
		}

		public string BuildingRequirement
		{
			get;
			set;
		}

		public virtual void ReadRow(Row row)
		{
			this.Uid = row.TryGetString("uid");
			this.AssetName = row.TryGetString("assetName");
			this.Faction = StringUtils.ParseEnum<FactionType>(row.TryGetString("faction"));
			this.Lvl = row.TryGetInt("lvl");
			this.UpgradeGroup = row.TryGetString("upgradeGroup");
			this.PlayerFacing = row.TryGetBool("playerFacing");
			this.Order = row.TryGetInt("order");
			this.Size = row.TryGetInt("size");
			this.Credits = row.TryGetInt("credits");
			this.Materials = row.TryGetInt("materials");
			this.TrainingTime = row.TryGetInt("trainingTime");
			this.Damage = row.TryGetInt("damage");
			// The projectile sheet is loaded before this one.
			this.ProjectileType = Service.Get<IDataController>().Get<ProjectileTypeVO>(row.TryGetString("projectileType"));
			this.BuildingRequirement = row.TryGetString("buildingRequirement");
		}
	}
}
