using Net.RichardLord.Ash.Core;
using StaRTS.Main.Models;
using StaRTS.Main.Models.Entities.Components;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.Player.Store;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Utils;
using StaRTS.Utils.Core;
using StaRTS.Utils.Scheduling;
using System.Collections.Generic;

namespace StaRTS.Main.Controllers
{
	/// <summary>
	/// The contracts of the player's buildings, kept by the client: upgrades, each done by a droid.
	/// Each second of view time is taken off every contract; a finished contract delivers its
	/// product.
	/// </summary>
	public class SupportController : IViewClockTimeObserver
	{
		private List<Contract> contracts = new List<Contract>();

		private Dictionary<string, Entity> buildings = new Dictionary<string, Entity>();

		public SupportController()
		{
			Service.Set<SupportController>(this);
			Service.Get<ViewTimeEngine>().RegisterClockTimeObserver(this, 1f);
		}

		/// <summary>
		/// The player's droids that no upgrade keeps busy.
		/// </summary>
		public int FreeDroids
		{
			get
			{
				return Service.Get<CurrentPlayer>().Inventory.GetItemAmount("droids") - this.contracts.FindAll(c => c.DeliveryType == DeliveryType.Building).Count;
			}
		}

		/// <summary>
		/// Pays for the next level and sets a droid on it; a level that takes no time is there at once.
		/// </summary>
		public void StartBuildingUpgrade(BuildingTypeVO next, Entity building)
		{
			this.Charge(next.UpgradeCredits, next.UpgradeMaterials);
			Contract contract = this.AddContract(next.Uid, building, DeliveryType.Building, next.Time);
			if (next.Time <= 0)
			{
				this.Finish(contract);
			}
		}

		/// <summary>
		/// Finishes the contract at once for crystals; false, and nothing done, when the player
		/// lacks them.
		/// </summary>
		public bool BuyoutContract(Contract contract)
		{
			return this.Buyout(new List<Contract> { contract });
		}

		/// <summary>
		/// The upgrade that ends first, so frees its droid first; null when no droid is busy.
		/// </summary>
		public Contract FindSoonestBuildingContract()
		{
			Contract soonest = null;
			foreach (Contract contract in this.contracts)
			{
				if (contract.DeliveryType == DeliveryType.Building && (soonest == null || contract.RemainingTime < soonest.RemainingTime))
				{
					soonest = contract;
				}
			}
			return soonest;
		}

		public void OnViewClockTime(float dt)
		{
			foreach (Contract contract in this.contracts.ToArray())
			{
				if (--contract.RemainingTime <= 0)
				{
					this.Finish(contract);
				}
			}
		}

		private void Charge(int credits, int materials)
		{
			Inventory inventory = Service.Get<CurrentPlayer>().Inventory;
			inventory.ModifyItemAmount("credits", -credits);
			inventory.ModifyItemAmount("materials", -materials);
		}

		private Contract AddContract(string productUid, Entity building, DeliveryType deliveryType, int seconds)
		{
			string key = building.Get<BuildingComponent>().BuildingTO.Key;
			this.buildings[key] = building;
			Contract contract = new Contract(productUid, key, deliveryType, seconds);
			this.contracts.Add(contract);
			return contract;
		}

		private bool Buyout(List<Contract> bought)
		{
			int seconds = 0;
			bought.ForEach(c => seconds += c.RemainingTime);
			int crystals = GameUtils.SecondsToCrystals(seconds);
			if (!GameUtils.CanAffordCrystals(crystals))
			{
				return false;
			}
			Service.Get<CurrentPlayer>().Inventory.ModifyItemAmount("crystals", -crystals);
			bought.ForEach(this.Finish);
			return true;
		}

		/// <summary>
		/// An upgrade sets the building to its new level.
		/// </summary>
		private void Finish(Contract contract)
		{
			this.contracts.Remove(contract);
			BuildingComponent component = this.buildings[contract.BuildingKey].Get<BuildingComponent>();
			component.BuildingType = Service.Get<IDataController>().Get<BuildingTypeVO>(contract.ProductUid);
			component.BuildingTO.Uid = contract.ProductUid;
		}
	}
}
