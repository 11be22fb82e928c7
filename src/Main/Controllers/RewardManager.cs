using StaRTS.Main.Models;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Controllers
{
	/// <summary>
	/// Reads rewards from the static data.
	/// </summary>
	public class RewardManager
	{
		private const string CRYSTALS_ICON = "icoCrystals";

		public RewardManager()
		{
			Service.Set<RewardManager>(this);
		}

		/// <summary>
		/// What shows a reward's first item: its first troop or hero, shown by its model (given as
		/// geometry), else its crystals, shown by their icon (no geometry). A reward of neither
		/// leaves the type Invalid and the asset name null.
		/// </summary>
		public void GetFirstRewardAssetName(string rewardUid, ref RewardType type, out string assetName, out IGeometryVO geometry)
		{
			IDataController dataController = Service.Get<IDataController>();
			RewardVO reward = dataController.Get<RewardVO>(rewardUid);
			assetName = null;
			geometry = null;
			if (reward.TroopRewards != null)
			{
				TroopTypeVO troop = dataController.Get<TroopTypeVO>(reward.TroopRewards[0]);
				type = (troop.Type == TroopType.Hero) ? RewardType.Hero : RewardType.Troop;
				assetName = troop.AssetName;
				geometry = troop;
			}
			else if (reward.Crystals > 0)
			{
				type = RewardType.Currency;
				assetName = CRYSTALS_ICON;
			}
		}

		/// <summary>
		/// Whether a reward has unlocked the starship, whatever its building requirement.
		/// </summary>
		public bool HasUnlockedSpecialAttack(string uid)
		{
			return Service.Get<CurrentPlayer>().UnlockedSpecialAttacks.Contains(uid);
		}
	}
}
