using StaRTS.Main.Models.Entities;
using StaRTS.Main.Models.Entities.Components;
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
	/// The player's buildings: made into entities at start from the player's base, and the
	/// purchases made for them.
	/// </summary>
	public class BuildingController
	{
		public BuildingController()
		{
			Service.Set<BuildingController>(this);
			IDataController data = Service.Get<IDataController>();
			foreach (Building building in Service.Get<CurrentPlayer>().Buildings)
			{
				SmartEntity entity = new SmartEntity();
				entity.Add(new BuildingComponent(data.Get<BuildingTypeVO>(building.Uid), building));
				Service.Get<EntityController>().AddEntity(entity);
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
