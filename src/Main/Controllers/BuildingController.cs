using Net.RichardLord.Ash.Core;
using StaRTS.Main.Controllers.Entities;
using StaRTS.Main.Models;
using StaRTS.Main.Models.Entities;
using StaRTS.Main.Models.Entities.Components;
using StaRTS.Main.Models.Entities.Nodes;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.Player.Store;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Utils;
using StaRTS.Main.Views.UX.Screens;
using StaRTS.Utils.Core;
using StaRTS.Utils.Diagnostics;

namespace StaRTS.Main.Controllers
{
	/// <summary>
	/// The player's buildings: made into entities at start from the player's base (again when
	/// another game is loaded), the capacities they give, and the purchases made for them.
	/// </summary>
	public class BuildingController
	{
		public BuildingController()
		{
			Service.Set<BuildingController>(this);
			this.AddPlayerBuildings();
		}

		/// <summary>
		/// Makes the current player's buildings into entities in place of the ones there are.
		/// </summary>
		public void AddPlayerBuildings()
		{
			EntityController entities = Service.Get<EntityController>();
			NodeList<BuildingNode> nodes = entities.GetNodeList<BuildingNode>();
			while (nodes.Head != null)
			{
				Service.Get<EntityFactory>().DestroyEntity(nodes.Head.Entity, true, false);
			}
			IDataController data = Service.Get<IDataController>();
			foreach (Building building in Service.Get<CurrentPlayer>().Buildings)
			{
				BuildingTypeVO type = data.Get<BuildingTypeVO>(building.Uid);
				SmartEntity entity = new SmartEntity();
				entity.Add(new BuildingComponent(type, building));
				entities.AddEntity(entity);
				this.SetStorageCapacity(type);
			}
		}

		/// <summary>
		/// The storage of the hero mobilizer and of the fleet command is the player's hero and
		/// starship capacity.
		/// </summary>
		public void SetStorageCapacity(BuildingTypeVO building)
		{
			Inventory inventory = Service.Get<CurrentPlayer>().Inventory;
			if (building.Type == BuildingType.HeroMobilizer)
			{
				inventory.Hero.SetTotalStorageCapacity(building.Storage);
			}
			else if (building.Type == BuildingType.FleetCommand)
			{
				inventory.SpecialAttack.SetTotalStorageCapacity(building.Storage);
			}
		}

		/// <summary>
		/// Ends the prompt for missing credits and materials: when the player took the offer and
		/// has the crystals, they buy what is missing and the purchase may go ahead.
		/// </summary>
		public bool HandleSoftCurrencyFlow(object result, object cookie)
		{
			PayMeScreen offer = result as PayMeScreen;
			if (offer == null || !GameUtils.CanAffordCrystals(offer.Crystals))
			{
				return false;
			}
			Inventory inventory = Service.Get<CurrentPlayer>().Inventory;
			inventory.ModifyItemAmount("crystals", -offer.Crystals);
			inventory.ModifyItemAmount("credits", offer.Credits);
			inventory.ModifyItemAmount("materials", offer.Materials);
			Service.Get<Logger>().Debug("Bought currency for " + offer.Crystals + " crystals: " + cookie);
			return true;
		}
	}
}
