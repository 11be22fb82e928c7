using Net.RichardLord.Ash.Core;
using StaRTS.Main.Controllers;
using StaRTS.Main.Models.Entities.Components;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Utils.Events;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Utils.Core;
using System.Collections.Generic;

namespace StaRTS.Main.Views.UX.Screens
{
	/// <summary>
	/// A screen about one of the player's buildings. The building's level is read before the
	/// subclass's constructor runs, so it may use it; without a building there is none. The screen
	/// is drawn once loaded and redrawn on each event it observes. While a sub-view is open, CurrentBackButton and
	/// CurrentBackDelegate name the way back; BackButtons are the buttons that lead back.
	/// </summary>
	public abstract class SelectedBuildingScreen : ClosableScreen, IEventObserver
	{
		protected Entity selectedBuilding;

		protected BuildingTypeVO buildingInfo;

		public List<UXButton> BackButtons
		{
			get;
			private set;
		}

		public UXButton CurrentBackButton
		{
			get;
			set;
		}

		public UXButtonClickedDelegate CurrentBackDelegate
		{
			get;
			set;
		}

		public SelectedBuildingScreen(string assetName, Entity selectedBuilding) : base(assetName)
		{
			this.selectedBuilding = selectedBuilding;
			this.BackButtons = new List<UXButton>();
			this.RefreshBuildingInfo();
		}

		/// <summary>
		/// Once the subclass has set the screen up, the view is drawn.
		/// </summary>
		protected override void OnAssetLoaded(object asset, object cookie)
		{
			base.OnAssetLoaded(asset, cookie);
			if (base.IsLoaded())
			{
				this.RefreshView();
			}
		}

		private void RefreshBuildingInfo()
		{
			this.buildingInfo = (this.selectedBuilding == null) ? null : this.selectedBuilding.Get<BuildingComponent>().BuildingType;
		}

		/// <summary>
		/// Reads the building's level again; subclasses redraw.
		/// </summary>
		public virtual void RefreshView()
		{
			this.RefreshBuildingInfo();
		}

		public virtual EatResponse OnEvent(EventId id, object cookie)
		{
			this.RefreshView();
			return EatResponse.NotEaten;
		}

		/// <summary>
		/// Takes the screen away with no result.
		/// </summary>
		protected void DestroyScreen()
		{
			Service.Get<ScreenController>().RemoveScreen(this);
			this.OnDestroyElement();
		}
	}
}
