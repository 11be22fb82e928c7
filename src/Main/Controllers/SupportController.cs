using Net.RichardLord.Ash.Core;
using StaRTS.Main.Models;
using StaRTS.Main.Models.Entities.Components;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.Player.Store;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Utils;
using StaRTS.Main.Utils.Events;
using StaRTS.Utils.Core;
using StaRTS.Utils.Scheduling;
using System.Collections.Generic;

namespace StaRTS.Main.Controllers
{
	/// <summary>
	/// The contracts of the player's buildings, kept by the client: upgrades, each done by a droid,
	/// and hero and starship training, queued a building at a time. Each second of view time is
	/// taken off every upgrade and off the first contract of each training queue; a finished
	/// contract delivers its product.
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

		public void StartHeroMobilization(TroopTypeVO hero, Entity building)
		{
			this.Charge(hero.Credits, hero.Materials);
			this.AddContract(hero.Uid, building, DeliveryType.Hero, hero.TrainingTime);
		}

		public void StartStarshipMobilization(SpecialAttackTypeVO starship, Entity building)
		{
			this.Charge(starship.Credits, starship.Materials);
			this.AddContract(starship.Uid, building, DeliveryType.Starship, starship.TrainingTime);
		}

		/// <summary>
		/// Takes the last queued contract for that product off the building's queue and gives back
		/// what it cost.
		/// </summary>
		public void CancelTroopTrainContract(string productUid, Entity building)
		{
			Contract contract = this.FindAllTroopContractsForBuilding(SupportController.Key(building)).FindLast(c => c.ProductUid == productUid);
			this.contracts.Remove(contract);
			IDataController data = Service.Get<IDataController>();
			DeployableTypeVO product = (contract.DeliveryType == DeliveryType.Hero) ? (DeployableTypeVO)data.Get<TroopTypeVO>(productUid) : data.Get<SpecialAttackTypeVO>(productUid);
			this.Charge(-product.Credits, -product.Materials);
		}

		public void BuyoutAllTroopTrainContracts(Entity building)
		{
			this.Buyout(this.FindAllTroopContractsForBuilding(SupportController.Key(building)));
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

		/// <summary>
		/// The building's hero or starship contracts in queue order; only the first is running.
		/// </summary>
		public List<Contract> FindAllTroopContractsForBuilding(string buildingKey)
		{
			return this.contracts.FindAll(c => c.BuildingKey == buildingKey && c.DeliveryType != DeliveryType.Building);
		}

		/// <summary>
		/// Drops every contract of the base that was there: its upgrades and training end unfinished.
		/// </summary>
		public void ClearContracts()
		{
			this.contracts.Clear();
			this.buildings.Clear();
		}

		public void OnViewClockTime(float dt)
		{
			HashSet<string> training = new HashSet<string>();
			foreach (Contract contract in this.contracts.ToArray())
			{
				if ((contract.DeliveryType == DeliveryType.Building || training.Add(contract.BuildingKey)) && --contract.RemainingTime <= 0)
				{
					this.Finish(contract);
				}
			}
		}

		private static string Key(Entity building)
		{
			return building.Get<BuildingComponent>().BuildingTO.Key;
		}

		private void Charge(int credits, int materials)
		{
			Inventory inventory = Service.Get<CurrentPlayer>().Inventory;
			inventory.ModifyItemAmount("credits", -credits);
			inventory.ModifyItemAmount("materials", -materials);
		}

		private Contract AddContract(string productUid, Entity building, DeliveryType deliveryType, int seconds)
		{
			string key = SupportController.Key(building);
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
		/// An upgrade sets the building to its new level and the capacity it gives; a hero or
		/// starship goes to the player's storage, and the building is named in HeroMobilized /
		/// StarshipMobilized.
		/// </summary>
		private void Finish(Contract contract)
		{
			this.contracts.Remove(contract);
			Entity building = this.buildings[contract.BuildingKey];
			IDataController data = Service.Get<IDataController>();
			Inventory inventory = Service.Get<CurrentPlayer>().Inventory;
			if (contract.DeliveryType == DeliveryType.Building)
			{
				BuildingComponent component = building.Get<BuildingComponent>();
				component.BuildingType = data.Get<BuildingTypeVO>(contract.ProductUid);
				component.BuildingTO.Uid = contract.ProductUid;
				Service.Get<BuildingController>().SetStorageCapacity(component.BuildingType);
			}
			else if (contract.DeliveryType == DeliveryType.Hero)
			{
				inventory.Hero.ModifyItemAmount(contract.ProductUid, 1, data.Get<TroopTypeVO>(contract.ProductUid).Size);
				Service.Get<EventManager>().SendEvent(EventId.HeroMobilized, new ContractEventData(contract, building));
			}
			else
			{
				inventory.SpecialAttack.ModifyItemAmount(contract.ProductUid, 1, data.Get<SpecialAttackTypeVO>(contract.ProductUid).Size);
				Service.Get<EventManager>().SendEvent(EventId.StarshipMobilized, new ContractEventData(contract, building));
			}
		}
	}
}
