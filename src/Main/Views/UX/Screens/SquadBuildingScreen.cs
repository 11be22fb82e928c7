/*
 * The constructor captures the squad manager and the player's squad, which is null when there is
 * none. OnScreenLoaded sets the fixed parts and picks which of the request and join buttons shows.
 * RefreshView runs after loading and on each observed event, and redraws the troop count, the fill
 * bar and the troop grid. While in a squad the screen registers for troop request cost updates,
 * which toggle the cost and the timer; OnDestroyElement removes that registration.
 */
using Net.RichardLord.Ash.Core;
using StaRTS.Main.Controllers;
using StaRTS.Main.Models;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.Squad;
using StaRTS.Main.Models.Squad.SquadEntities;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Utils;
using StaRTS.Main.Views.UX.Consts;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Views.UX.Screens
{
	/// <summary>
	/// The squad building's info: the troops the squad gave the player against the building's
	/// capacity. In a squad it asks for troops (while the wait since the last request lasts, the
	/// time left and its crystal cost show); without a squad it leads to the squads to join.
	/// </summary>
	public class SquadBuildingScreen : SelectedBuildingScreen
	{
		private ISquadManager squadManager;

		private SquadEntity squad;

		private UXButton requestTroopsBtn;

		private UXGrid troopGrid;

		public SquadBuildingScreen(Entity selectedBuilding) : base("gui_squad_building", selectedBuilding)
		{
			this.squadManager = Service.Get<ISquadManager>();
			// The squad is read once, here, and nothing below reads it again, so joining or
			// leaving while the screen is open doesn't change which buttons show.
			this.squad = Service.Get<CurrentPlayer>().Squad;
		}

		protected override void OnScreenLoaded()
		{
			this.InitButtons();
			// Needs a building, since buildingInfo is null without one and its name and level are
			// read here.
			base.GetElement<UXLabel>(SquadBuildingScreenConstants.BUILDING_HEADER_LABEL).Text = this.lang.Get("BUILDING_INFO", new object[]
			{
				LangUtils.GetBuildingDisplayName(this.buildingInfo),
				this.buildingInfo.Lvl
			});
			base.GetElement<UXSprite>(SquadBuildingScreenConstants.BUILDING_SPRITE).SpriteName = this.buildingInfo.AssetName;
			base.GetElement<UXLabel>(SquadBuildingScreenConstants.BUILDING_DESC_LABEL).Text = (this.squad == null) ? this.lang.Get("SQUAD_BUILDING_NO_SQUAD") : this.squad.SquadName;
			UXSprite squadIcon = base.GetElement<UXSprite>(SquadBuildingScreenConstants.SQUAD_SPRITE);
			squadIcon.Visible = (this.squad != null);
			base.GetElement<UXLabel>(SquadBuildingScreenConstants.PBAR_STORE_LABEL).Text = this.lang.Get("SQUAD_TROOP_CAPACITY");
			this.troopGrid = base.GetElement<UXGrid>(SquadBuildingScreenConstants.TROOP_GRID);
			this.troopGrid.SetTemplateItem(SquadBuildingScreenConstants.TROOP_GRID_TEMPLATE);
			this.requestTroopsBtn = base.GetElement<UXButton>(SquadBuildingScreenConstants.REQUEST_TROOPS_BTN);
			// Exactly one of the request and join buttons shows, chosen by whether the player has
			// a squad.
			this.requestTroopsBtn.Visible = (this.squad != null);
			this.requestTroopsBtn.OnClicked = new UXButtonClickedDelegate(this.OnRequestTroopsClicked);
			base.GetElement<UXLabel>(SquadBuildingScreenConstants.REQUEST_TROOPS_BTN_LABEL).Text = this.lang.Get("SQUAD_REQUEST_TROOPS");
			UXButton joinBtn = base.GetElement<UXButton>(SquadBuildingScreenConstants.JOIN_SQUAD_BTN);
			joinBtn.Visible = (this.squad == null);
			joinBtn.OnClicked = new UXButtonClickedDelegate(this.OnJoinClicked);
			base.GetElement<UXLabel>(SquadBuildingScreenConstants.JOIN_SQUAD_BTN_LABEL).Text = this.lang.Get("JOIN");
			// Cost and timer start hidden. Only the cost update callback shows them, and it is
			// registered only in a squad, so without a squad they stay hidden.
			base.GetElement<UXElement>(SquadBuildingScreenConstants.COST).Visible = false;
			base.GetElement<UXLabel>(SquadBuildingScreenConstants.TIME_LABEL).Visible = false;
			if (this.squad != null)
			{
				squadIcon.SpriteName = this.squad.Symbol;
				// Unregistering in OnDestroyElement builds a new delegate for the same target and
				// method, which compares equal to this one under C# delegate equality.
				this.squadManager.RegisterTroopRequestUpdateEvent(new TroopRequestCostUpdate(this.OnTroopRequestCostUpdate));
			}
		}

		/// <summary>
		/// Shows the troops held, one item a kind, against the capacity; a full building takes
		/// no request.
		/// </summary>
		public override void RefreshView()
		{
			base.RefreshView();
			bool full = this.squadManager.SquadTroopCapacityFull(this.buildingInfo);
			int held = this.squadManager.SquadTroopsCount;
			base.GetElement<UXLabel>(SquadBuildingScreenConstants.PBAR_STORE_CURRENT_LABEL).Text = this.lang.Get("FRACTION", new object[]
			{
				held,
				this.buildingInfo.Storage
			});
			// Held is divided by storage as floats, so 12 held against a storage of 20 fills 0.6
			// of the bar; integer division would give 0.
			base.GetElement<UXSlider>(SquadBuildingScreenConstants.PBAR_STORE_CURRENT).Value = (float)held / (float)this.buildingInfo.Storage;
			// A full building disables the request button instead of hiding it, so it stays
			// visible.
			this.requestTroopsBtn.Enabled = !full;
			// Cleared first so each refresh rebuilds the grid from the current troops rather than
			// adding to the last draw.
			this.troopGrid.Clear();
			IDataController dataController = Service.Get<IDataController>();
			for (int i = 0; i < this.squadManager.SquadTroops.Count; i++)
			{
				TroopDonateVO troop = this.squadManager.SquadTroops[i];
				// The item name is the prefix plus the troop id, and the sub-element lookups below
				// find the clone by that same name.
				string name = SquadBuildingScreenConstants.TROOP_PREFIX + troop.TroopID;
				UXElement item = this.troopGrid.CloneTemplateItem(name);
				this.troopGrid.GetSubElement<UXLabel>(name, SquadBuildingScreenConstants.TROOP_ITEM_COUNT).Text = string.Format(SquadBuildingScreenConstants.TROOP_COUNT_TEXT, troop.Amount);
				this.troopGrid.GetSubElement<UXSprite>(name, SquadBuildingScreenConstants.TROOP_ITEM_SPRITE).SpriteName = dataController.Get<TroopTypeVO>(troop.TroopID).AssetName;
				this.troopGrid.AddItem(item, i);
			}
			this.troopGrid.RepositionItems();
		}

		/// <summary>
		/// The cookie tells whether a request is free now; until it is, the time left and the
		/// crystals that skip it show.
		/// </summary>
		private void OnTroopRequestCostUpdate(uint id, object cookie)
		{
			bool free = (bool)cookie;
			base.GetElement<UXElement>(SquadBuildingScreenConstants.COST).Visible = !free;
			UXLabel timeLabel = base.GetElement<UXLabel>(SquadBuildingScreenConstants.TIME_LABEL);
			timeLabel.Visible = !free;
			// Both labels are updated even when a request is free, though they are then hidden.
			timeLabel.Text = GameUtils.GetTimeLabelFromSeconds(this.squadManager.GetTimeLeftForNextRequest());
			base.GetElement<UXLabel>(SquadBuildingScreenConstants.COST_LABEL).Text = this.lang.ThousandsSeparated(this.squadManager.GetCrystalCostOnSpeedUp());
		}

		private void OnRequestTroopsClicked(UXButton button)
		{
			SquadAudioUtil.PlaySound(SquadSounds.Next);
			this.squadManager.SendTroopRequest();
		}

		private void OnJoinClicked(UXButton button)
		{
			SquadAudioUtil.PlaySound(SquadSounds.Next);
			// Closes first with null, so this screen is off the stack before the squad panel
			// opens.
			this.Close(null);
			this.squadManager.OpenSquadPanel();
		}

		public override void OnDestroyElement()
		{
			// Builds a new delegate equal to the one registered, so the manager stops calling a
			// destroyed screen.
			this.squadManager.UnRegisterTroopRequestUpdateEvent(new TroopRequestCostUpdate(this.OnTroopRequestCostUpdate));
			base.OnDestroyElement();
		}
	}
}
