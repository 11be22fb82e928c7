/*
 * Drives the screen where the player queues starships for mobilization at the selected building,
 * inspects one ship's stats, cancels queued ships or finishes them all at once with crystals. The
 * constructor fixes the stored amount and the capacity, with the capacity capped at the storage of
 * the building's highest level. Loading builds a fixed array of queue slots and a grid of ship
 * cards, then fills the slots from the building's existing contracts. The first queued slot is the
 * one counting down: a once-a-second clock callback lowers its whole-second time and the running
 * total, and a per-frame callback smooths its progress bar. A slot leaves the queue only after its
 * local countdown reaches zero and the StarshipMobilized event for this building has arrived, and
 * RefreshView switches between the details view and the queue view depending on whether a ship is
 * selected.
 */
using Net.RichardLord.Ash.Core;
using StaRTS.Main.Controllers;
using StaRTS.Main.Models;
using StaRTS.Main.Models.Entities.Components;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.Static;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Utils;
using StaRTS.Main.Utils.Events;
using StaRTS.Main.Views.UX.Controls;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Main.Views.UX.Tags;
using StaRTS.Utils;
using StaRTS.Utils.Core;
using StaRTS.Utils.Scheduling;
using System.Collections.Generic;
using System.Text;

namespace StaRTS.Main.Views.UX.Screens
{
	/// <summary>
	/// Implements both view-time observer interfaces, but it is registered with the time engine
	/// only while totalSecondsLeft is above zero (see AdjustTotalSecondsLeft).
	/// </summary>
	public class StarshipMobilizationScreen : SelectedBuildingScreen, IViewClockTimeObserver, IViewFrameTimeObserver
	{
		private const string SCREEN_TITLE_LABEL = "DialogTrainingTitle";

		private const string DETAILS_TITLE_LABEL = "DialogDetailsTitle";

		private const string DETAILS_GROUP = "StarshipDetails";

		private const string TRAINING_GROUP = "StarshipTraining";

		private const string SELECT_STARSHIP_LABEL = "LabelInstructions";

		private const string FINISH_NOW_GROUP = "FinishNow";

		private const string CAPACITY_LABEL = "LabelCapacity";

		private const string TIME_LABEL = "LabelTimeCount";

		private const string FINISH_BUTTON = "BtnFinish";

		private const string FINISH_COST = "FinishCost";

		private const string BACK_BUTTON = "BtnBack";

		private const string PREV_BUTTON = "BtnHeroPrev";

		private const string NEXT_BUTTON = "BtnHeroNext";

		private const string COUNT_LABEL = "LabelTroopCount";

		private const string DESC_LABEL = "LabelTroopDescription";

		private const string DAMAGE_SLIDER = "pBar1";

		private const string DAMAGE_SLIDER_LABEL = "LabelpBar1";

		private const string SPLASH_SLIDER = "pBar2";

		private const string SPLASH_SLIDER_LABEL = "LabelpBar2";

		private const string ACCURACY_SLIDER = "pBar3";

		private const string ACCURACY_SLIDER_LABEL = "LabelpBar3";

		private const string COST_GROUP = "Cost";

		private const string EFFECTS_LABEL = "LeftColumn1";

		private const string EFFECTS_VALUE = "RightColumn1";

		private const string CHARGE_TIME_LABEL = "LeftColumn2";

		private const string CHARGE_TIME_VALUE = "RightColumn2";

		private const string MOBILIZE_TIME_VALUE = "RightColumn3";

		private const string STARSHIP_DETAILS_SPRITE = "TroopImageFrame";

		private const string STARSHIP_SLOT_GRID = "QueueGrid";

		private const string STARSHIP_SLOT_TEMPLATE = "QueueItemTemplate";

		private const string STARSHIP_SLOT_CANCEL = "BtnRemove";

		private const string STARSHIP_SLOT_LABEL = "LabelpBarTrainTime";

		private const string STARSHIP_SLOT_SLIDER = "pBarTrainTime";

		private const string STARSHIP_SLOT_SPRITE = "SpriteQueueItemImage";

		private const string STARSHIP_SLOT_REQ = "LabelQueueRequirement";

		private const string STARSHIP_SLOT_COUNT = "LabelQueueCount";

		private const string STARSHIP_ITEM_GRID = "StarshipGrid";

		private const string STARSHIP_ITEM_TEMPLATE = "StarshipItemTemplate";

		private const string STARSHIP_ITEM_BUTTON = "ButtonStarshipItemCard";

		private const string STARSHIP_ITEM_INFO = "BtnInfo";

		private const string STARSHIP_ITEM_ICON = "SpriteStarshipItemImage";

		private const string STARSHIP_ITEM_COST = "Cost";

		private const string STARSHIP_ITEM_REQ = "LabelRequirement";

		private UXLabel screenTitleLabel;

		private UXLabel detailsTitleLabel;

		private UXElement detailsGroup;

		private UXElement trainingGroup;

		private UXLabel selectStarshipLabel;

		private UXElement finishNowGroup;

		private UXLabel capacityLabel;

		private UXLabel timeLabel;

		private UXButton finishButton;

		private UXButton backButton;

		private UXButton prevButton;

		private UXButton nextButton;

		private UXLabel countLabel;

		private UXLabel descLabel;

		private UXSlider damageSlider;

		private UXLabel damageSliderLabel;

		private UXSlider splashSlider;

		private UXLabel splashSliderLabel;

		private UXSlider accuracySlider;

		private UXLabel accuracySliderLabel;

		private UXLabel effectsLabel;

		private UXLabel effectsValueLabel;

		private UXLabel chargeTimeLabel;

		private UXLabel chargeTimeValueLabel;

		private UXLabel mobilizeTimeValueLabel;

		private GeometryControl geometry;

		private UXGrid starshipSlotGrid;

		private UXGrid starshipItemGrid;

		/// <summary>
		/// Holds maxSlots entries, but the queue logic (find, dequeue, finish) only walks the first
		/// starshipSpaceTotal of them; the rest show a building requirement instead.
		/// </summary>
		private StarshipMobilizationTag[] slots;

		/// <summary>
		/// Non-null means the details view is shown; null means the queue view is shown.
		/// </summary>
		private SpecialAttackTypeVO selectedStarship;

		/// <summary>
		/// The ship waiting between a mobilize click and the currency check; it is cleared whether
		/// training is confirmed or declined.
		/// </summary>
		private SpecialAttackTypeVO confirmingTraining;

		/// <summary>
		/// Starts as the stored amount and grows by the ship's Size for every entry queued with
		/// time left, so it counts stored plus queued ships against starshipSpaceTotal.
		/// </summary>
		private int starshipSpace;

		/// <summary>
		/// Capacity used for queue bounds, never above maxSlots.
		/// </summary>
		private int starshipSpaceTotal;

		/// <summary>
		/// Sum of the seconds left across queued entries; it drives the finish-now cost and whether
		/// timers run.
		/// </summary>
		private int totalSecondsLeft;

		/// <summary>
		/// Set when this building's StarshipMobilized event arrives and cleared when an entry is
		/// removed, so one event removes one entry.
		/// </summary>
		private bool finishedContract;

		/// <summary>
		/// Storage value of the building's max level, which fixes how many slot widgets are built.
		/// </summary>
		private int maxSlots;

		public StarshipMobilizationScreen(Entity fleetCommandBuilding) : base("gui_starship_training", fleetCommandBuilding)
		{
			this.selectedStarship = null;
			this.geometry = null;
			CurrentPlayer currentPlayer = Service.Get<CurrentPlayer>();
			this.starshipSpace = currentPlayer.Inventory.SpecialAttack.GetTotalStorageAmount();
			BuildingUpgradeCatalog buildingUpgradeCatalog = Service.Get<BuildingUpgradeCatalog>();
			BuildingTypeVO maxLevel = buildingUpgradeCatalog.GetMaxLevel(this.buildingInfo.UpgradeGroup);
			this.maxSlots = maxLevel.Storage;
			this.starshipSpaceTotal = currentPlayer.Inventory.SpecialAttack.GetTotalStorageCapacity();
			// A capacity of -1 is read as the full max-level storage; otherwise the capacity is
			// capped, e.g. capacity 5 with maxSlots 3 becomes 3.
			if (this.starshipSpaceTotal == -1)
			{
				this.starshipSpaceTotal = this.maxSlots;
			}
			else if (this.starshipSpaceTotal > this.maxSlots)
			{
				this.starshipSpaceTotal = this.maxSlots;
			}
			this.totalSecondsLeft = 0;
			this.finishedContract = false;
		}

		/// <summary>
		/// Slot and card grids must exist before InitQueuedSlots, which looks ships up in the card
		/// grid and fills slots. Without a selected building, the screen closes itself instead.
		/// </summary>
		protected override void OnScreenLoaded()
		{
			if (this.selectedBuilding == null)
			{
				this.DestroyScreen();
				return;
			}
			this.InitLabels();
			this.InitButtons();
			this.InitStarshipSlotGrid();
			this.InitStarshipItemGrid();
			this.InitQueuedSlots();
			// Registered only after the slots are filled, so an incoming event always finds a
			// built queue.
			Service.Get<EventManager>().RegisterObserver(this, EventId.StarshipMobilized, EventPriority.Default);
		}

		/// <summary>
		/// Stops the timers that AdjustTotalSecondsLeft may have registered and drops the event
		/// observer before the base teardown, so no callback reaches a destroyed screen.
		/// </summary>
		public override void OnDestroyElement()
		{
			this.KillMobilizationTimers();
			Service.Get<EventManager>().UnregisterObserver(this, EventId.StarshipMobilized);
			if (this.geometry != null)
			{
				this.geometry.DestroyGeometry();
				this.geometry = null;
			}
			base.OnDestroyElement();
		}

		private void InitLabels()
		{
			this.screenTitleLabel = base.GetElement<UXLabel>("DialogTrainingTitle");
			this.detailsTitleLabel = base.GetElement<UXLabel>("DialogDetailsTitle");
			this.detailsGroup = base.GetElement<UXElement>("StarshipDetails");
			this.trainingGroup = base.GetElement<UXElement>("StarshipTraining");
			this.selectStarshipLabel = base.GetElement<UXLabel>("LabelInstructions");
			this.finishNowGroup = base.GetElement<UXElement>("FinishNow");
			this.capacityLabel = base.GetElement<UXLabel>("LabelCapacity");
			this.timeLabel = base.GetElement<UXLabel>("LabelTimeCount");
			this.countLabel = base.GetElement<UXLabel>("LabelTroopCount");
			this.descLabel = base.GetElement<UXLabel>("LabelTroopDescription");
			this.damageSlider = base.GetElement<UXSlider>("pBar1");
			this.damageSliderLabel = base.GetElement<UXLabel>("LabelpBar1");
			this.splashSlider = base.GetElement<UXSlider>("pBar2");
			this.splashSliderLabel = base.GetElement<UXLabel>("LabelpBar2");
			this.accuracySlider = base.GetElement<UXSlider>("pBar3");
			this.accuracySliderLabel = base.GetElement<UXLabel>("LabelpBar3");
			this.effectsLabel = base.GetElement<UXLabel>("LeftColumn1");
			this.effectsValueLabel = base.GetElement<UXLabel>("RightColumn1");
			this.chargeTimeLabel = base.GetElement<UXLabel>("LeftColumn2");
			this.chargeTimeValueLabel = base.GetElement<UXLabel>("RightColumn2");
			this.mobilizeTimeValueLabel = base.GetElement<UXLabel>("RightColumn3");
			// The effects and charge-time rows are hidden on this screen; only the mobilize-time
			// row is filled, in RefreshView.
			this.effectsLabel.Visible = false;
			this.effectsValueLabel.Visible = false;
			this.chargeTimeLabel.Visible = false;
			this.chargeTimeValueLabel.Visible = false;
			this.screenTitleLabel.Text = this.lang.Get("MOBILIZE_TITLE");
			this.selectStarshipLabel.Text = this.lang.Get("SELECT_STARSHIP");
		}

		protected override void InitButtons()
		{
			base.InitButtons();
			this.backButton = base.GetElement<UXButton>("BtnBack");
			this.backButton.OnClicked = new UXButtonClickedDelegate(this.OnBackButtonClicked);
			this.prevButton = base.GetElement<UXButton>("BtnHeroPrev");
			this.prevButton.OnClicked = new UXButtonClickedDelegate(this.OnPrevButtonClicked);
			this.nextButton = base.GetElement<UXButton>("BtnHeroNext");
			this.nextButton.OnClicked = new UXButtonClickedDelegate(this.OnNextButtonClicked);
			this.finishButton = base.GetElement<UXButton>("BtnFinish");
			this.finishButton.OnClicked = new UXButtonClickedDelegate(this.OnFinishButtonClicked);
			// The 3D preview starts disabled; RefreshView enables it and sets its asset only in
			// the details view.
			this.geometry = new GeometryControl(base.GetElement<UXSprite>("TroopImageFrame"));
			this.geometry.Enabled = false;
		}

		/// <summary>
		/// Builds one hidden widget per slot up to maxSlots. Slots at or past the capacity get
		/// ReqMet false and a requirement text, e.g. capacity 2 with maxSlots 4 marks slots 2 and 3
		/// and shows slot numbers 3 and 4.
		/// </summary>
		private void InitStarshipSlotGrid()
		{
			this.starshipSlotGrid = base.GetElement<UXGrid>("QueueGrid");
			this.starshipSlotGrid.SetTemplateItem("QueueItemTemplate");
			this.slots = new StarshipMobilizationTag[this.maxSlots];
			for (int i = 0; i < this.maxSlots; i++)
			{
				StarshipMobilizationTag tag = new StarshipMobilizationTag();
				this.slots[i] = tag;
				string name = i.ToString();
				UXElement item = this.starshipSlotGrid.CloneTemplateItem(name);
				item.Tag = tag;
				tag.Item = item;
				tag.Button = this.starshipSlotGrid.GetSubElement<UXButton>(name, "BtnRemove");
				tag.Button.OnClicked = new UXButtonClickedDelegate(this.OnCancelButtonClicked);
				// The slot index stored in the tag is what OnCancelButtonClicked uses to find the
				// entry to cancel.
				tag.Button.Tag = i;
				tag.TimeLeftLabel = this.starshipSlotGrid.GetSubElement<UXLabel>(name, "LabelpBarTrainTime");
				tag.TimeLeftSlider = this.starshipSlotGrid.GetSubElement<UXSlider>(name, "pBarTrainTime");
				tag.Sprite = this.starshipSlotGrid.GetSubElement<UXSprite>(name, "SpriteQueueItemImage");
				tag.CountLabel = this.starshipSlotGrid.GetSubElement<UXLabel>(name, "LabelQueueCount");
				// Moves the time label under the slider's parent so the label and bar share a
				// parent.
				tag.TimeLeftLabel.Root.transform.parent = tag.TimeLeftSlider.Root.transform.parent;
				int slotNumber = i + 1;
				tag.ReqMet = (i < this.starshipSpaceTotal);
				UXLabel requirementLabel = this.starshipSlotGrid.GetSubElement<UXLabel>(name, "LabelQueueRequirement");
				requirementLabel.Text = (tag.ReqMet ? string.Empty : this.lang.Get("BUILDING_REQUIREMENT", new object[]
				{
					slotNumber,
					LangUtils.GetBuildingDisplayName(this.buildingInfo)
				}));
				// Slots stay hidden until QueueStarship gives them time left or DequeueStarship
				// finds them queued.
				item.Visible = false;
				// Keys fall as i rises (slot 0 gets 99999999, slot 1 gets 99999998), so each slot
				// has a distinct key and the grid, in ascending key order, lists the last slot first.
				this.starshipSlotGrid.AddItem(item, 99999999 - i);
			}
			this.RepositionAndScroll();
		}

		/// <summary>
		/// Adds one card for each player-facing ship of level above zero whose faction matches the
		/// building and whose level equals the player's current upgrade level for its group,
		/// ordered by the ship's Order value.
		/// </summary>
		private void InitStarshipItemGrid()
		{
			this.starshipItemGrid = base.GetElement<UXGrid>("StarshipGrid");
			this.starshipItemGrid.SetTemplateItem("StarshipItemTemplate");
			BuildingLookupController buildingLookupController = Service.Get<BuildingLookupController>();
			StaticDataController staticDataController = Service.Get<StaticDataController>();
			CurrentPlayer currentPlayer = Service.Get<CurrentPlayer>();
			RewardManager rewardManager = Service.Get<RewardManager>();
			foreach (SpecialAttackTypeVO starship in staticDataController.GetAll<SpecialAttackTypeVO>())
			{
				if (starship.PlayerFacing)
				{
					if (starship.Lvl > 0)
					{
						if (starship.Faction == this.buildingInfo.Faction)
						{
							if (currentPlayer.Upgrades.Starships.GetLevel(starship.UpgradeGroup) == starship.Lvl)
							{
								StarshipMobilizationTag tag = new StarshipMobilizationTag();
								tag.Starship = starship;
								string uid = starship.Uid;
								UXElement item = this.starshipItemGrid.CloneTemplateItem(uid);
								item.Tag = tag;
								tag.Item = item;
								UXUtils.SetupCostElements(this, "Cost", uid, starship.Credits, starship.Materials, 0, null);
								UXSprite iconSprite = this.starshipItemGrid.GetSubElement<UXSprite>(uid, "SpriteStarshipItemImage");
								iconSprite.SpriteName = "troop_" + starship.SpecialAttackID;
								UXButton infoButton = this.starshipItemGrid.GetSubElement<UXButton>(uid, "BtnInfo");
								infoButton.Tag = starship;
								infoButton.OnClicked = new UXButtonClickedDelegate(this.OnStarshipInfoButtonClicked);
								BuildingTypeVO requirement = buildingLookupController.GetStarshipUnlockRequirement(starship);
								// Met when there is no unlock requirement, when the ship was
								// unlocked by a reward, or when the requirement is met. If the
								// requirement is this building's own type, this building's level
								// is compared with it; otherwise the controller checks for a
								// constructed building.
								tag.ReqMet = (requirement == null || rewardManager.HasUnlockedSpecialAttack(starship.Uid) || ((requirement.Type == this.buildingInfo.Type) ? (requirement.Lvl <= this.buildingInfo.Lvl) : buildingLookupController.HasConstructedBuilding(requirement)));
								UXLabel requirementLabel = this.starshipItemGrid.GetSubElement<UXLabel>(uid, "LabelRequirement");
								// Here a failed ReqMet implies a non-null requirement, because a
								// null requirement always makes ReqMet true.
								requirementLabel.Text = (tag.ReqMet ? string.Empty : this.lang.Get("BUILDING_REQUIREMENT", new object[]
								{
									requirement.Lvl,
									LangUtils.GetBuildingDisplayName(requirement)
								}));
								UXButton button = this.starshipItemGrid.GetSubElement<UXButton>(uid, "ButtonStarshipItemCard");
								button.Tag = starship;
								button.OnClicked = new UXButtonClickedDelegate(this.OnMobilizeItemButtonClicked);
								// Cards with unmet requirements start disabled. RefreshView later
								// also disables the others when no slot is free.
								button.Enabled = tag.ReqMet;
								tag.Button = button;
								this.starshipItemGrid.AddItem(item, starship.Order);
							}
						}
					}
				}
			}
			this.starshipItemGrid.RepositionItems();
		}

		/// <summary>
		/// Only the first contract is already running, so it uses its remaining time. Each later
		/// one has not started and counts its full training time. HandleContract advances the
		/// shared slot index through its ref parameter.
		/// </summary>
		private void InitQueuedSlots()
		{
			int index = 0;
			SupportController supportController = Service.Get<SupportController>();
			List<Contract> contracts = supportController.FindAllTroopContractsForBuilding(this.selectedBuilding.Get<BuildingComponent>().BuildingTO.Key);
			for (int i = 0; i < contracts.Count; i++)
			{
				string productUid = contracts[i].ProductUid;
				int timeLeft;
				if (i == 0)
				{
					timeLeft = contracts[i].RemainingTime;
				}
				else
				{
					timeLeft = ContractUtils.GetTroopContractTotalTime(productUid, DeliveryType.Starship);
				}
				this.HandleContract(ref index, productUid, timeLeft);
			}
			this.RepositionAndScroll();
		}

		/// <summary>
		/// Prefers the card grid's ship with a matching Uid and falls back to static data when no
		/// card matches, such as a ship at another level. Either way the next slot is filled and
		/// the index is advanced.
		/// </summary>
		private void HandleContract(ref int slot, string productUid, int timeLeft)
		{
			StarshipMobilizationTag tag = null;
			SpecialAttackTypeVO starship = null;
			for (int i = 0, count = this.starshipItemGrid.Count; i < count; i++)
			{
				starship = ((StarshipMobilizationTag)this.starshipItemGrid.GetItem(i).Tag).Starship;
				if (starship.Uid == productUid)
				{
					tag = this.slots[slot++];
					this.QueueStarship(tag, starship, timeLeft, false);
					break;
				}
			}
			if (tag == null)
			{
				starship = Service.Get<StaticDataController>().Get<SpecialAttackTypeVO>(productUid);
				tag = this.slots[slot++];
				this.QueueStarship(tag, starship, timeLeft, false);
			}
		}

		/// <summary>
		/// A slot is shown and counted only when time is left. With zero time the ship is still
		/// stored, so the slot reads as in the camp and still counts as occupied for
		/// FindAvailableSlot. Bulk callers pass reposition false and reposition once at the end.
		/// </summary>
		private void QueueStarship(StarshipMobilizationTag tag, SpecialAttackTypeVO starship, int timeLeft, bool reposition)
		{
			tag.Item.Visible = (timeLeft > 0);
			tag.Starship = starship;
			tag.Count = 1;
			tag.TimeTotal = starship.TrainingTime;
			tag.TimeLeft = timeLeft;
			tag.TimeLeftFloat = timeLeft;
			if (timeLeft > 0)
			{
				tag.Queued = true;
				// Queued ships add their Size to the space count, matching the check in
				// OnMobilizeItemButtonClicked.
				this.starshipSpace += tag.Starship.Size;
				this.AdjustTotalSecondsLeft(timeLeft);
			}
			if (reposition)
			{
				this.RepositionAndScroll();
			}
		}

		private void RepositionAndScroll()
		{
			this.starshipSlotGrid.RepositionItems();
			// Scrolls the slot grid to the end of its range after every layout change.
			this.starshipSlotGrid.Scroll(1f);
		}

		/// <summary>
		/// Shifts every later slot down by one and clears each source, e.g. with capacity 3 and i =
		/// 0 slot 0 takes slot 1, slot 1 takes slot 2 and slot 2 is cleared. When i is the last
		/// slot the loop does not run, so that slot is cleared explicitly. Visibility is then
		/// re-synced with Queued.
		/// </summary>
		private void DequeueStarship(int i)
		{
			for (int j = i + 1; j < this.starshipSpaceTotal; j++)
			{
				StarshipMobilizationTag nextTag = this.slots[j];
				this.slots[j - 1].Assign(nextTag);
				nextTag.Clear();
			}
			this.finishedContract = false;
			if (i == this.starshipSpaceTotal - 1)
			{
				this.slots[i].Clear();
			}
			for (int k = 0; k < this.starshipSpaceTotal; k++)
			{
				this.slots[k].Item.Visible = this.slots[k].Queued;
			}
			this.RepositionAndScroll();
		}

		public override void RefreshView()
		{
			// RefreshView can run from callbacks before the screen finishes loading, so it does
			// nothing until then.
			if (!this.IsLoaded())
			{
				return;
			}
			bool detailsVisible = this.selectedStarship != null;
			this.detailsGroup.Visible = detailsVisible;
			this.trainingGroup.Visible = !detailsVisible;
			if (detailsVisible)
			{
				this.detailsTitleLabel.Text = this.lang.Get("BUILDING_INFO", new object[]
				{
					LangUtils.GetStarshipDisplayName(this.selectedStarship),
					this.selectedStarship.Lvl
				});
				// The prev and next arrows are shown only when there is more than one card to
				// cycle through.
				bool arrowsVisible = this.starshipItemGrid.Count > 1;
				this.prevButton.Visible = arrowsVisible;
				this.nextButton.Visible = arrowsVisible;
				CurrentPlayer currentPlayer = Service.Get<CurrentPlayer>();
				this.countLabel.Text = currentPlayer.GetSpecialAttackCount(this.selectedStarship.Uid).ToString();
				this.descLabel.Text = LangUtils.GetStarshipDescription(this.selectedStarship);
				SpecialAttackTypeVO maxLevel = Service.Get<StarshipUpgradeCatalog>().GetMaxLevel(this.selectedStarship.UpgradeGroup);
				int damage = this.selectedStarship.Damage;
				int maxDamage = maxLevel.Damage;
				// Bars compare this level with the group's max level, e.g. damage 300 against a
				// max of 600 gives 0.5. A max of zero gives an empty bar instead of dividing by
				// zero.
				this.damageSlider.Value = ((maxDamage == 0) ? 0f : ((float)damage / (float)maxDamage));
				this.damageSliderLabel.Text = this.lang.Get("DAMAGE", new object[]
				{
					this.lang.ThousandsSeparated(damage)
				});
				int splashRadius = this.selectedStarship.ProjectileType.SplashRadius;
				int maxSplashRadius = maxLevel.ProjectileType.SplashRadius;
				this.splashSlider.Value = ((maxSplashRadius == 0) ? 0f : ((float)splashRadius / (float)maxSplashRadius));
				this.splashSliderLabel.Text = this.lang.Get("SPLASH_AREA", new object[]
				{
					this.lang.ThousandsSeparated(splashRadius)
				});
				// Accuracy is fixed at 100 against 100, so its bar is always full.
				int accuracy = 100;
				int maxAccuracy = accuracy;
				this.accuracySlider.Value = ((maxAccuracy == 0) ? 0f : ((float)accuracy / (float)maxAccuracy));
				this.accuracySliderLabel.Text = this.lang.Get("ACCURACY", new object[]
				{
					this.lang.ThousandsSeparated(accuracy)
				});
				UXUtils.SetupCostElements(this, "Cost", null, this.selectedStarship.Credits, this.selectedStarship.Materials, 0, null);
				this.mobilizeTimeValueLabel.Text = GameUtils.GetTimeLabelFromSeconds(this.selectedStarship.TrainingTime);
			}
			else
			{
				this.prevButton.Visible = false;
				this.nextButton.Visible = false;
				// While seconds remain, the finish-now group replaces the select instruction.
				bool mobilizing = this.totalSecondsLeft > 0;
				this.finishNowGroup.Visible = mobilizing;
				this.selectStarshipLabel.Visible = !mobilizing;
				StarshipMobilizationTag mobilizingTag = this.FindCurrentlyMobilizingSlot();
				for (int i = 0; i < this.maxSlots; i++)
				{
					StarshipMobilizationTag tag = this.slots[i];
					tag.CountLabel.Text = this.lang.Get("TROOP_MULTIPLIER", new object[]
					{
						tag.Count
					});
					tag.Button.Visible = tag.Queued;
					// Only the slot currently counting down shows a progress bar, and only queued
					// slots show a cancel button.
					tag.TimeLeftSlider.Visible = (tag == mobilizingTag);
					tag.Sprite.SpriteName = ((tag.Starship == null) ? "bkgClear" : ("troop_" + tag.Starship.SpecialAttackID));
				}
				this.capacityLabel.Text = this.lang.Get("STARSHIP_CAPACITY", new object[]
				{
					this.starshipSpace,
					this.starshipSpaceTotal
				});
				this.UpdateTimeLeft();
				for (int j = 0, count = this.starshipItemGrid.Count; j < count; j++)
				{
					StarshipMobilizationTag tag = this.starshipItemGrid.GetItem(j).Tag as StarshipMobilizationTag;
					// Every card is re-evaluated on each refresh, so all cards lock once the queue
					// has no free slot within capacity.
					tag.Button.Enabled = (tag.ReqMet && this.FindAvailableSlot() >= 0);
				}
			}
			this.geometry.Enabled = detailsVisible;
			this.geometry.SetAsset(detailsVisible ? this.selectedStarship.AssetName : null, true, GeometryControl.STARSHIP_ROTATION);
		}

		/// <summary>
		/// Also sets the crystal cost for finishing everything from the total seconds. Each slot
		/// then gets its own label: the time for the head, waiting for other queued slots, in the
		/// camp for a filled slot that is not queued, and empty otherwise.
		/// </summary>
		private void UpdateTimeLeft()
		{
			this.timeLabel.Text = GameUtils.GetTimeLabelFromSeconds(this.totalSecondsLeft);
			int totalCrystals = GameUtils.SecondsToCrystals(this.totalSecondsLeft);
			UXUtils.SetupCostElements(this, "FinishCost", null, 0, 0, totalCrystals, null);
			StarshipMobilizationTag mobilizingTag = this.FindCurrentlyMobilizingSlot();
			for (int i = 0; i < this.maxSlots; i++)
			{
				StarshipMobilizationTag tag = this.slots[i];
				if (tag == mobilizingTag)
				{
					tag.TimeLeftLabel.Text = GameUtils.GetTimeLabelFromSeconds(tag.TimeLeft);
				}
				else if (tag.Queued)
				{
					tag.TimeLeftLabel.Text = this.lang.Get("WAITING");
				}
				else if (tag.Starship != null)
				{
					tag.TimeLeftLabel.Text = this.lang.Get("IN_YOUR_CAMP");
				}
				else
				{
					tag.TimeLeftLabel.Text = string.Empty;
				}
				this.UpdateTimeLeftProgress(tag);
			}
		}

		/// <summary>
		/// Fills as time passes, e.g. TimeTotal 60 with TimeLeftFloat 15 gives 0.75.
		/// </summary>
		private void UpdateTimeLeftProgress(StarshipMobilizationTag tag)
		{
			tag.TimeLeftSlider.Value = 1f - tag.TimeLeftFloat / tag.TimeTotal;
		}

		private void RefreshDetails(SpecialAttackTypeVO starship)
		{
			this.selectedStarship = starship;
			this.RefreshView();
		}

		/// <summary>
		/// Keeps the total at zero or above. Reaching zero stops both timers. Any positive total
		/// registers the once-a-second clock observer and the per-frame observer again.
		/// </summary>
		private void AdjustTotalSecondsLeft(int seconds)
		{
			this.totalSecondsLeft += seconds;
			if (this.totalSecondsLeft <= 0)
			{
				this.totalSecondsLeft = 0;
				this.KillMobilizationTimers();
			}
			else
			{
				Service.Get<ViewTimeEngine>().RegisterClockTimeObserver(this, 1f);
				Service.Get<ViewTimeEngine>().RegisterFrameTimeObserver(this);
			}
		}

		private void KillMobilizationTimers()
		{
			Service.Get<ViewTimeEngine>().UnregisterClockTimeObserver(this);
			Service.Get<ViewTimeEngine>().UnregisterFrameTimeObserver(this);
		}

		/// <summary>
		/// Runs once a second. When the current slot hits zero it is removed once the finished event
		/// has also come, and the next queued slot becomes current on the following tick.
		/// </summary>
		public void OnViewClockTime(float dt)
		{
			this.AdjustTotalSecondsLeft(-1);
			StarshipMobilizationTag mobilizingTag = this.FindCurrentlyMobilizingSlot();
			// A head already at zero is left alone, so it is not counted below zero while it waits
			// for the finished event.
			if (mobilizingTag != null && mobilizingTag.TimeLeft != 0)
			{
				if (--mobilizingTag.TimeLeft == 0)
				{
					this.CheckStarshipContract();
				}
			}
			this.UpdateTimeLeft();
		}

		/// <summary>
		/// Removes the head entry once both the server has reported a finished ship and the local
		/// countdown has reached zero, whichever comes last. The flag is reset so one event removes
		/// only one entry.
		/// </summary>
		private void CheckStarshipContract()
		{
			StarshipMobilizationTag mobilizingTag = this.FindCurrentlyMobilizingSlot();
			if (mobilizingTag != null && (this.finishedContract && mobilizingTag.TimeLeft == 0))
			{
				this.finishedContract = false;
				this.DequeueStarship(0);
				this.RefreshView();
			}
		}

		/// <summary>
		/// Lowers the head's fractional time by the frame delta so the bar moves smoothly between
		/// whole-second ticks. Only the integer TimeLeft decides when the entry is removed.
		/// </summary>
		public void OnViewFrameTime(float dt)
		{
			StarshipMobilizationTag mobilizingTag = this.FindCurrentlyMobilizingSlot();
			if (mobilizingTag != null)
			{
				mobilizingTag.TimeLeftFloat -= dt;
				this.UpdateTimeLeftProgress(mobilizingTag);
			}
		}

		/// <summary>
		/// Returns the first slot within capacity that holds a ship and is queued, or null when
		/// nothing is mobilizing.
		/// </summary>
		private StarshipMobilizationTag FindCurrentlyMobilizingSlot()
		{
			for (int i = 0; i < this.starshipSpaceTotal; i++)
			{
				StarshipMobilizationTag tag = this.slots[i];
				if (tag.Starship != null && tag.Queued)
				{
					return tag;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the first slot within capacity with no ship, or -1 when full. A slot holding a
		/// ship that is not queued still counts as taken.
		/// </summary>
		private int FindAvailableSlot()
		{
			for (int i = 0; i < this.starshipSpaceTotal; i++)
			{
				if (this.slots[i].Starship == null)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Slot 0 is treated as running and subtracts only its remaining time, e.g. 20 of 60
		/// seconds. Later slots have not started and subtract their full training time.
		/// </summary>
		private void OnCancelButtonClicked(UXButton button)
		{
			int index = (int)button.Tag;
			StarshipMobilizationTag tag = this.slots[index];
			SpecialAttackTypeVO starship = tag.Starship;
			if (starship == null)
			{
				return;
			}
			Service.Get<SupportController>().CancelTroopTrainContract(starship.Uid, this.selectedBuilding);
			this.starshipSpace -= tag.Starship.Size;
			int timeToAdjust = (index == 0) ? tag.TimeLeft : tag.TimeTotal;
			this.AdjustTotalSecondsLeft(-timeToAdjust);
			this.DequeueStarship(index);
			this.RefreshView();
		}

		private void OnStarshipInfoButtonClicked(UXButton button)
		{
			this.RefreshDetails((SpecialAttackTypeVO)button.Tag);
		}

		/// <summary>
		/// Clearing the selection returns the screen to the queue view before the back event goes
		/// out.
		/// </summary>
		private void OnBackButtonClicked(UXButton button)
		{
			this.RefreshDetails(null);
			Service.Get<EventManager>().SendEvent(EventId.BackButtonClicked, null);
		}

		/// <summary>
		/// Walks forward and remembers the card just before the selected one. If the selected card
		/// is first, the loop breaks at once and the preset last card wraps around, e.g. with cards
		/// A, B, C selecting A gives C and selecting C gives B.
		/// </summary>
		private void OnPrevButtonClicked(UXButton button)
		{
			int count = this.starshipItemGrid.Count;
			SpecialAttackTypeVO starship = ((StarshipMobilizationTag)this.starshipItemGrid.GetItem(count - 1).Tag).Starship;
			for (int i = 0; i < count; i++)
			{
				SpecialAttackTypeVO thisStarship = ((StarshipMobilizationTag)this.starshipItemGrid.GetItem(i).Tag).Starship;
				if (thisStarship == this.selectedStarship)
				{
					break;
				}
				starship = thisStarship;
			}
			this.RefreshDetails(starship);
		}

		/// <summary>
		/// Mirror of OnPrevButtonClicked, walking backward. Selecting the last card wraps to the
		/// first, e.g. C gives A and A gives B.
		/// </summary>
		private void OnNextButtonClicked(UXButton button)
		{
			int count = this.starshipItemGrid.Count;
			SpecialAttackTypeVO starship = ((StarshipMobilizationTag)this.starshipItemGrid.GetItem(0).Tag).Starship;
			for (int i = count - 1; i >= 0; i--)
			{
				SpecialAttackTypeVO thisStarship = ((StarshipMobilizationTag)this.starshipItemGrid.GetItem(i).Tag).Starship;
				if (thisStarship == this.selectedStarship)
				{
					break;
				}
				starship = thisStarship;
			}
			this.RefreshDetails(starship);
		}

		/// <summary>
		/// Rejects the click when no slot is free or when the ship would overflow capacity, e.g.
		/// space 3 plus size 2 against a total of 4. The ship is parked in confirmingTraining with
		/// an ID|Uid|level cookie. When the player already has enough currency, training starts at
		/// once; otherwise OnPayMeForCurrencyResult decides.
		/// </summary>
		private void OnMobilizeItemButtonClicked(UXButton button)
		{
			int availableSlot = this.FindAvailableSlot();
			if (availableSlot < 0)
			{
				return;
			}
			SpecialAttackTypeVO starship = (SpecialAttackTypeVO)button.Tag;
			if (this.starshipSpace + starship.Size > this.starshipSpaceTotal)
			{
				return;
			}
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(starship.SpecialAttackID);
			stringBuilder.Append("|");
			stringBuilder.Append(starship.Uid);
			stringBuilder.Append("|");
			stringBuilder.Append(starship.Lvl);
			this.confirmingTraining = starship;
			if (!PayMeScreen.ShowIfNotEnoughCurrency(starship.Credits, starship.Materials, stringBuilder.ToString(), new OnScreenModalResult(this.OnPayMeForCurrencyResult)))
			{
				this.ConfirmTraining();
			}
		}

		/// <summary>
		/// Consumes the pending ship, starts its contract, then looks up a free slot again and
		/// queues the ship there with its full training time.
		/// </summary>
		private void ConfirmTraining()
		{
			SpecialAttackTypeVO starship = this.confirmingTraining;
			this.confirmingTraining = null;
			Service.Get<SupportController>().StartStarshipMobilization(starship, this.selectedBuilding);
			int slot = this.FindAvailableSlot();
			this.QueueStarship(this.slots[slot], starship, starship.TrainingTime, true);
			this.RefreshView();
		}

		/// <summary>
		/// Training goes ahead only when the soft-currency flow reports success; otherwise the
		/// pending ship is dropped.
		/// </summary>
		private void OnPayMeForCurrencyResult(object result, object cookie)
		{
			if (Service.Get<BuildingController>().HandleSoftCurrencyFlow(result, cookie))
			{
				this.ConfirmTraining();
			}
			else
			{
				this.confirmingTraining = null;
			}
		}

		/// <summary>
		/// Does nothing when no time is left, when space already exceeds capacity, or when the
		/// crystals cannot be afforded. It then empties every slot within capacity and zeroes the
		/// total, which also stops the timers. After the buyout it rebuilds the slots from whatever
		/// contracts the controller still reports.
		/// </summary>
		private void OnFinishButtonClicked(UXButton button)
		{
			if (this.totalSecondsLeft <= 0)
			{
				return;
			}
			if (this.starshipSpace > this.starshipSpaceTotal)
			{
				return;
			}
			int totalCrystals = GameUtils.SecondsToCrystals(this.totalSecondsLeft);
			if (!GameUtils.CanAffordCrystals(totalCrystals))
			{
				return;
			}
			for (int i = 0; i < this.starshipSpaceTotal; i++)
			{
				StarshipMobilizationTag tag = this.slots[i];
				tag.Clear();
				tag.Item.Visible = false;
			}
			this.AdjustTotalSecondsLeft(-this.totalSecondsLeft);
			Service.Get<EventManager>().SendEvent(EventId.InitiatedBuyout, null);
			Service.Get<SupportController>().BuyoutAllTroopTrainContracts(this.selectedBuilding);
			this.InitQueuedSlots();
			this.RefreshView();
		}

		/// <summary>
		/// Reacts only to mobilizations from this screen's building. It sets the flag and then
		/// checks; if the local countdown has not reached zero, removal waits for the tick that
		/// reaches zero.
		/// </summary>
		public override EatResponse OnEvent(EventId id, object cookie)
		{
			if (id == EventId.StarshipMobilized)
			{
				ContractEventData contractEventData = cookie as ContractEventData;
				if (contractEventData.Entity == this.selectedBuilding)
				{
					this.finishedContract = true;
					this.CheckStarshipContract();
				}
			}
			return base.OnEvent(id, cookie);
		}
	}
}
