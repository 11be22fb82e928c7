/*
 * Runs a building screen where the player picks heroes from a grid, views one hero's stats, and
 * queues hero mobilization into up to three slots. The constructor reads hero storage into a
 * used-space count and a capacity. Loading the screen binds UI elements, builds the slot tags and
 * the hero grid, then fills the slots, first with heroes already stored and then with this
 * building's pending contracts. A one-second clock observer counts down the total time and the
 * front queued slot, and a frame observer smooths that slot's progress bar. A slot is freed only
 * when its countdown has reached zero and the HeroMobilized event for this building has arrived,
 * in either order.
 */
using StaRTS.Main.Utils;
using StaRTS.Utils;
using StaRTS.Utils.Core;
using StaRTS.Utils.Scheduling;
using System;
using System.Collections.Generic;
using System.Text;
using Net.RichardLord.Ash.Core;
using StaRTS.Main.Controllers;
using StaRTS.Main.Models;
using StaRTS.Main.Models.Entities.Components;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.Static;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Views.UX.Controls;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Main.Utils.Events;
using StaRTS.Main.Views.UX.Tags;

namespace StaRTS.Main.Views.UX.Screens
{
    /// <summary>
    /// Registered as a clock and frame time observer only while totalSecondsLeft is above zero;
    /// AdjustTotalSecondsLeft and KillMobilizationTimers manage the registration.
    /// </summary>
    public class HeroMobilizationScreen : SelectedBuildingScreen, IViewClockTimeObserver, IViewFrameTimeObserver
    {
        private const string DETAILS_TITLE_LABEL = "DialogDetailsTitle";
        private const string DETAILS_GROUP = "PanelHeroDetails";
        private const string QUEUE_GROUP = "PanelTrainingQueue";
        private const string SELECT_HERO_GROUP = "SelectHeroText";
        private const string SLOTS_FULL_GROUP = "SlotsFullText";
        private const string FINISH_NOW_GROUP = "FinishNow";
        private const string CAPACITY_LABEL = "LabelCapacityCount";
        private const string TIME_LABEL = "LabelTimeCount";
        private const string FINISH_BUTTON = "BtnFinish";
        private const string FINISH_COST = "FinishCost";
        private const string BACK_BUTTON = "BtnBack";
        private const string PREV_BUTTON = "BtnHeroPrev";
        private const string NEXT_BUTTON = "BtnHeroNext";
        private const string DESC_LABEL = "LabelHeroDescription";
        private const string DAMAGE_SLIDER = "pBar1";
        private const string DAMAGE_SLIDER_LABEL = "LabelpBar1";
        private const string HEALTH_SLIDER = "pBar2";
        private const string HEALTH_SLIDER_LABEL = "LabelpBar2";
        private const string SPEED_SLIDER = "pBar3";
        private const string SPEED_SLIDER_LABEL = "LabelpBar3";
        private const string MOBILIZE_TIME_LABEL = "LabelTrainingTimeCount";
        private const string COST_GROUP = "Cost";
        private const string TARGET_LABEL = "RightColumn1";
        private const string DAMAGE_LABEL = "RightColumn2";
        private const string HERO_DETAILS_SPRITE = "HeroImageFrame";
        private const string HERO_SLOT_GROUP = "HeroSlot{0}";
        /// <summary>
        /// Slot element names take a 1-based slot number in {0}, so slot index 0 looks up
        /// BtnCancel1, LabelpBarTrainTime1, pBarTrainTime1, HeroSlotFrame1 and LabelLocked1.
        /// </summary>
        private const string HERO_SLOT_CANCEL = "BtnCancel{0}";
        private const string HERO_SLOT_LABEL = "LabelpBarTrainTime{0}";
        private const string HERO_SLOT_SLIDER = "pBarTrainTime{0}";
        private const string HERO_SLOT_SPRITE = "HeroSlotFrame{0}";
        private const string HERO_SLOT_REQ = "LabelLocked{0}";
        private const string HERO_ITEM_GRID = "TroopGrid";
        private const string HERO_ITEM_TEMPLATE = "TroopItemTemplate";
        private const string HERO_ITEM_BUTTON = "ButtonTroopItemCard";
        private const string HERO_ITEM_INFO = "BtnInfo";
        private const string HERO_ITEM_ICON = "SpriteTroopItemImage";
        private const string HERO_ITEM_COST = "Cost";
        private const string HERO_ITEM_LOCKED = "SpriteDim";
        private const string HERO_ITEM_LOCKED_LABEL = "LabelLocked";

        /// <summary>
        /// Upper bound for heroSpaceTotal; the constructor clamps storage capacity to this value.
        /// </summary>
        private const int MAX_SLOTS = 3;

        private UXLabel detailsTitleLabel;
        private UXElement detailsGroup;
        private UXElement queueGroup;
        private UXElement selectHeroGroup;
        private UXElement slotsFullGroup;
        private UXElement finishNowGroup;
        private UXLabel capacityLabel;
        private UXLabel timeLabel;
        private UXButton finishButton;
        private UXButton backButton;
        private UXButton prevButton;
        private UXButton nextButton;
        private UXLabel descLabel;
        private UXSlider damageSlider;
        private UXLabel damageSliderLabel;
        private UXSlider healthSlider;
        private UXLabel healthSliderLabel;
        private UXSlider speedSlider;
        private UXLabel speedSliderLabel;
        private UXLabel mobilizeTimeLabel;
        private UXLabel targetLabel;
        private UXLabel damageLabel;
        private UXSprite heroDetailsSprite;
        private GeometryControl geometry;
        private UXGrid heroItemGrid;
        /// <summary>
        /// Slot order is queue order: the first slot that is queued and has a hero is the one
        /// counting down.
        /// </summary>
        private HeroMobilizationTag[] slots;
        private TroopTypeVO selectedHero;
        /// <summary>
        /// Holds the hero between the mobilize click and the payment result, because
        /// ConfirmTraining reads it rather than taking a parameter.
        /// </summary>
        private TroopTypeVO confirmingTraining;
        /// <summary>
        /// Used hero capacity: the stored amount read at construction, plus the size of each hero
        /// queued with a positive time, minus the size of each cancelled one.
        /// </summary>
        private int heroSpace;
        private int heroSpaceTotal;
        /// <summary>
        /// Sum of remaining seconds across all queued slots. It drives timer registration, the
        /// finish-now group and the crystal cost.
        /// </summary>
        private int totalSecondsLeft;
        /// <summary>
        /// Set when this building's HeroMobilized event arrives. It releases the mobilizing slot
        /// only once that slot's countdown is also at zero.
        /// </summary>
        private bool finishedContract;
        private int maxSlots;

        public HeroMobilizationScreen(Entity tacticalCommandBuilding)
            : base("gui_hero_training", tacticalCommandBuilding)
        {
            selectedHero = null;
            geometry = null;

            CurrentPlayer player = Service.Get<CurrentPlayer>();

            // Starts as the heroes already in storage; QueueHero adds queued heroes on top of
            // this.
            heroSpace = player.Inventory.Hero.GetTotalStorageAmount();
            maxSlots = MAX_SLOTS;
            heroSpaceTotal = player.Inventory.Hero.GetTotalStorageCapacity();
            // A capacity of -1 is treated as the full slot count, and larger capacities are
            // capped, so a capacity of 5 becomes 3.
            if (heroSpaceTotal == -1)
            {
                heroSpaceTotal = maxSlots;
            }
            else if (heroSpaceTotal > maxSlots)
            {
                heroSpaceTotal = maxSlots;
            }

            totalSecondsLeft = 0;
            finishedContract = false;
        }

        protected override void OnScreenLoaded()
        {
            // Without a building there is nothing to load contracts for, so the screen closes
            // itself.
            if (selectedBuilding == null)
            {
                DestroyScreen();
                return;
            }
            // Order matters: InitButtons builds the GeometryControl on the sprite that InitLabels
            // fetches, and InitQueuedSlots needs both the slot tags and the hero grid, since
            // HandleContract searches the grid.
            InitLabels();
            InitButtons();
            InitHeroSlotGrid();
            InitHeroItemGrid();
            InitQueuedSlots();

            // The observer is registered after the slots are filled, so a HeroMobilized event
            // always finds populated slots.
            Service.Get<EventManager>().RegisterObserver(this, EventId.HeroMobilized, EventPriority.Default);
        }

        public override void OnDestroyElement()
        {
            // Stops the clock and frame callbacks so the time engine does not keep calling into a
            // destroyed screen.
            KillMobilizationTimers();

            Service.Get<EventManager>().UnregisterObserver(this, EventId.HeroMobilized);
            
            if (geometry != null)
            {
                geometry.DestroyGeometry();
                geometry = null;
            }

            base.OnDestroyElement();
        }

        private void InitLabels()
        {
            detailsTitleLabel = GetElement<UXLabel>(DETAILS_TITLE_LABEL);
            detailsGroup = GetElement<UXElement>(DETAILS_GROUP);
            queueGroup = GetElement<UXElement>(QUEUE_GROUP);
            selectHeroGroup = GetElement<UXElement>(SELECT_HERO_GROUP);
            slotsFullGroup = GetElement<UXElement>(SLOTS_FULL_GROUP);
            finishNowGroup = GetElement<UXElement>(FINISH_NOW_GROUP);
            capacityLabel = GetElement<UXLabel>(CAPACITY_LABEL);
            timeLabel = GetElement<UXLabel>(TIME_LABEL);
            descLabel = GetElement<UXLabel>(DESC_LABEL);
            damageSlider = GetElement<UXSlider>(DAMAGE_SLIDER);
            damageSliderLabel = GetElement<UXLabel>(DAMAGE_SLIDER_LABEL);
            healthSlider = GetElement<UXSlider>(HEALTH_SLIDER);
            healthSliderLabel = GetElement<UXLabel>(HEALTH_SLIDER_LABEL);
            speedSlider = GetElement<UXSlider>(SPEED_SLIDER);
            speedSliderLabel = GetElement<UXLabel>(SPEED_SLIDER_LABEL);
            mobilizeTimeLabel = GetElement<UXLabel>(MOBILIZE_TIME_LABEL);
            targetLabel = GetElement<UXLabel>(TARGET_LABEL);
            damageLabel = GetElement<UXLabel>(DAMAGE_LABEL);
            heroDetailsSprite = GetElement<UXSprite>(HERO_DETAILS_SPRITE);
        }

        protected override void InitButtons()
        {
            base.InitButtons();
            
            backButton = GetElement<UXButton>(BACK_BUTTON);
            backButton.OnClicked = OnBackButtonClicked;
            BackButtons.Add(backButton);
            prevButton = GetElement<UXButton>(PREV_BUTTON);
            prevButton.OnClicked = OnPrevButtonClicked;
            nextButton = GetElement<UXButton>(NEXT_BUTTON);
            nextButton.OnClicked = OnNextButtonClicked;
            finishButton = GetElement<UXButton>(FINISH_BUTTON);
            finishButton.OnClicked = OnFinishButtonClicked;

            // The 3D hero model is drawn into the details sprite. It stays disabled until
            // RefreshView shows the details panel.
            geometry = new GeometryControl(heroDetailsSprite);
            geometry.Enabled = false;
        }

        private void InitHeroSlotGrid()
        {
            slots = new HeroMobilizationTag[maxSlots];
            for (int i = 0; i < maxSlots; i++)
            {
                HeroMobilizationTag tag = new HeroMobilizationTag();
                slots[i] = tag;

                // Element names are 1-based while the slots array is 0-based.
                int slot = i + 1;

                tag.Button = GetElement<UXButton>(string.Format(HERO_SLOT_CANCEL, slot));
                tag.Button.OnClicked = OnCancelButtonClicked;
                // The cancel handler reads this 0-based index back to find the slot.
                tag.Button.Tag = i;

                tag.TimeLeftLabel = GetElement<UXLabel>(string.Format(HERO_SLOT_LABEL, slot));

                tag.TimeLeftSlider = GetElement<UXSlider>(string.Format(HERO_SLOT_SLIDER, slot));

                tag.Sprite = GetElement<UXSprite>(string.Format(HERO_SLOT_SPRITE, slot));

                // This needs to happen after the GetElements or everything breaks
                tag.TimeLeftLabel.Root.transform.parent = tag.TimeLeftSlider.Root.transform.parent;

                // Slots at or beyond capacity show their locked label; with a capacity of 2, slot
                // index 2 (the third slot) is locked.
                bool slotLocked = i >= heroSpaceTotal;

                UXLabel lockedLabel = GetElement<UXLabel>(string.Format(HERO_SLOT_REQ, slot));
                lockedLabel.Visible = slotLocked;
            }
        }

        private void InitHeroItemGrid()
        {
            heroItemGrid = GetElement<UXGrid>(HERO_ITEM_GRID);
            heroItemGrid.SetTemplateItem(HERO_ITEM_TEMPLATE);

            StaticDataController staticData = Service.Get<StaticDataController>();
            CurrentPlayer currentPlayer = Service.Get<CurrentPlayer>();

            List<TroopTypeVO> troops = staticData.GetAll<TroopTypeVO>();
            foreach (TroopTypeVO troop in troops)
            {
                if (!troop.PlayerFacing) continue;

                if (troop.Lvl <= 0 || troop.Size <= 0 || troop.Type != TroopType.Hero)
                {
                    // This hero is never trained, never mind it
                    continue;
                }
                if (troop.Faction != buildingInfo.Faction)
                {
                    // wrong faction
                    continue;
                }
                // Only the entry whose level equals the player's current level for that upgrade
                // group is listed, so each owned hero appears once at its current level.
                if (currentPlayer.Upgrades.Troops.GetLevel(troop.UpgradeGroup) != troop.Lvl)
                {
                    // player doesn't own this hero
                    continue;
                }

                HeroMobilizationTag tag = new HeroMobilizationTag();
                tag.Hero = troop;

                BuildingTypeVO blockingBuilding = null;
                // Heroes whose unlock requirements are not met are still listed, but dimmed,
                // labelled locked and with the mobilize button disabled.
                tag.ReqMet = UnlockUtils.IsUnlocked(troop, 0, ref blockingBuilding);

                string uid = troop.Uid;
                UXElement item = heroItemGrid.CloneTemplateItem(uid);
                // The tag stays on the grid item; HandleContract, RefreshView and the prev/next
                // handlers read it back by casting.
                item.Tag = tag;

                // Cost elements are looked up under the item's uid so each card shows its own
                // credits and materials.
                UXUtils.SetupCostElements(this, HERO_ITEM_COST, uid, troop.Credits, troop.Materials, 0, null);

                UXSprite iconSprite = heroItemGrid.GetSubElement<UXSprite>(uid, HERO_ITEM_ICON);
                iconSprite.SpriteName = "troop_" + troop.TroopID;

                UXSprite dimSprite = heroItemGrid.GetSubElement<UXSprite>(uid, HERO_ITEM_LOCKED);
                dimSprite.Visible = !tag.ReqMet;

                UXLabel lockedLabel = heroItemGrid.GetSubElement<UXLabel>(uid, HERO_ITEM_LOCKED_LABEL);
                lockedLabel.Visible = !tag.ReqMet;
                if (!tag.ReqMet)
                {
                    lockedLabel.Text = lang.Get("s_Locked");
                }

                UXButton infoButton = heroItemGrid.GetSubElement<UXButton>(uid, HERO_ITEM_INFO);
                // The click handlers get the hero from the button's Tag rather than from the grid
                // item.
                infoButton.Tag = troop;
                infoButton.OnClicked = OnHeroInfoButtonClicked;

                UXButton button = heroItemGrid.GetSubElement<UXButton>(uid, HERO_ITEM_BUTTON);
                button.Tag = troop;
                button.OnClicked = OnMobilizeItemButtonClicked;

                tag.Button = button;
                button.Enabled = tag.ReqMet;

                // Grid position follows the troop's Order value, not the static data iteration
                // order.
                heroItemGrid.AddItem(item, troop.Order);
            }

            heroItemGrid.RepositionItems();
        }

        private void InitQueuedSlots()
        {
            // One index is shared across both passes: stored heroes fill slots from the front, and
            // HandleContract continues from where they stopped through the ref parameter.
            int index = 0;

            StaticDataController staticData = Service.Get<StaticDataController>();
            CurrentPlayer currentPlayer = Service.Get<CurrentPlayer>();

            IEnumerable<KeyValuePair<string, Models.Player.Store.InventoryEntry>> currentHeroes = currentPlayer.GetAllHeroes();
            foreach (KeyValuePair<string, Models.Player.Store.InventoryEntry> heroEntry in currentHeroes)
            {
                // Stops once every unlocked slot is filled by stored heroes.
                if (index >= heroSpaceTotal)
                {
                    break;
                }

                if (heroEntry.Value.Amount > 0)
                {
                    TroopTypeVO troop = staticData.GetOptional<TroopTypeVO>(heroEntry.Key);
                    if (troop != null)
                    {
                        // A time of -1 leaves the slot unqueued, so it shows as in camp and adds
                        // nothing to heroSpace, which already counts stored heroes.
                        QueueHero(slots[index++], troop, -1);
                    }
                }
            }

            // Contracts are looked up by the building's key.
            List<Contract> contracts = Service.Get<SupportController>().FindAllTroopContractsForBuilding(selectedBuilding.Get<BuildingComponent>().BuildingTO.Key);
            for (int i = 0; i < contracts.Count; i++)
            {
                string productUid = contracts[i].ProductUid;
                int timeLeft = -1;
                // Only the first contract is counting down, so it uses its real remaining time;
                // later ones have not started and use their full time. With 40 s remaining on the
                // first and a 600 s total on the second, totalSecondsLeft becomes 640.
                if (i == 0)
                {
                    timeLeft = contracts[i].RemainingTime;
                }
                else
                {
                    timeLeft = ContractUtils.GetTroopContractTotalTime(productUid, DeliveryType.Hero);
                }
                HandleContract(ref index, productUid, timeLeft);
            }
        }

        /// <summary>
        /// Matches the contract's product to a grid hero by upgrade group, so the slot holds the
        /// level listed in the grid. If no grid hero matches, the slot index does not advance and
        /// the contract gets no slot.
        /// </summary>
        private void HandleContract(ref int slot, string productUid, int timeLeft)
        {
            // Uses Get rather than GetOptional, unlike InitQueuedSlots, for the contract's product
            // uid.
            TroopTypeVO contractHero = Service.Get<StaticDataController>().Get<TroopTypeVO>(productUid);
            
            // get the instance of hero in the grid
            for (int i = 0, count = heroItemGrid.Count; i < count; i++)
            {
                HeroMobilizationTag tag = (HeroMobilizationTag)heroItemGrid.GetItem(i).Tag;
                TroopTypeVO currentHero = tag.Hero;

                if (currentHero.UpgradeGroup == contractHero.UpgradeGroup)
                {
                    QueueHero(slots[slot++], currentHero, timeLeft);
                    break;
                }
            }
        }

        /// <summary>
        /// Only a positive time marks the slot queued, adds the hero's size to heroSpace, and adds
        /// the time to the total, which also starts the timers. Queued is never cleared here, so
        /// callers reusing a queued slot with -1 must reset it themselves, as CheckHeroContract
        /// does.
        /// </summary>
        private void QueueHero(HeroMobilizationTag tag, TroopTypeVO hero, int timeLeft)
        {
            tag.Hero = hero;
            tag.TimeTotal = hero.TrainingTime;
            tag.TimeLeft = timeLeft;
            tag.TimeLeftFloat = timeLeft;

            if (timeLeft > 0)
            {
                tag.Queued = true;
                heroSpace += tag.Hero.Size;
                AdjustTotalSecondsLeft(timeLeft);
            }
        }

        /// <summary>
        /// Removes slot i by shifting each later slot up one and clearing the last unlocked slot;
        /// for example, [A, B, C] with i = 0 becomes [B, C, empty]. The caller must adjust
        /// heroSpace and totalSecondsLeft.
        /// </summary>
        private void DequeueHero(int i)
        {
            // shift other heroes up
            for (int j = i; j < heroSpaceTotal; j++)
            {
                HeroMobilizationTag tagChanging = slots[j];

                if (j == heroSpaceTotal - 1)
                {
                    tagChanging.Clear();
                }
                else
                {
                    tagChanging.Assign(slots[j + 1]);
                }
            }

            // Drops any pending completion flag so it cannot release whichever slot has shifted
            // into the front.
            finishedContract = false;
        }

        public override void RefreshView()
        {
            if (!IsLoaded())
            {
                return;
            }

            // A selected hero switches the screen from the queue panel to the details panel.
            bool detailsVisible = selectedHero != null;
            detailsGroup.Visible = detailsVisible;
            queueGroup.Visible = !detailsVisible;

            if (detailsVisible)
            {
                detailsTitleLabel.Text = lang.Get("BUILDING_INFO", LangUtils.GetTroopDisplayName(selectedHero), selectedHero.Lvl);

                // The prev/next arrows appear only when there is another hero to cycle to.
                bool arrowsVisible = heroItemGrid.Count > 1;
                prevButton.Visible = arrowsVisible;
                nextButton.Visible = arrowsVisible;

                descLabel.Text = LangUtils.GetTroopDescription(selectedHero);

                TroopTypeVO maxUpgradeVO = Service.Get<TroopUpgradeCatalog>().GetMaxLevel(selectedHero.UpgradeGroup);

                int attackDamage = selectedHero.Damage;
                int maxDamage = maxUpgradeVO.Damage;
                // Each bar is the stat as a fraction of the max-level stat, with a zero max giving
                // 0 instead of dividing by zero; damage 60 against a max of 120 fills half the
                // bar.
                damageSlider.Value = maxDamage == 0 ? 0 : (float)attackDamage / (float)maxDamage;
                damageSliderLabel.Text = lang.Get("DAMAGE_DPS", lang.ThousandsSeparated(attackDamage));

                int health = selectedHero.Health;
                int maxHealth = maxUpgradeVO.Health;
                healthSlider.Value = maxHealth == 0 ? 0 : (float)health / (float)maxHealth;
                healthSliderLabel.Text = lang.Get("HEALTH", lang.ThousandsSeparated(health));

                int moveSpeed = selectedHero.MaxSpeed;
                int maxMoveSpeed = maxUpgradeVO.MaxSpeed;
                speedSlider.Value = maxMoveSpeed == 0 ? 0 : (float)moveSpeed / (float)maxMoveSpeed;
                speedSliderLabel.Text = lang.Get("SPEED", lang.ThousandsSeparated(moveSpeed));

                mobilizeTimeLabel.Text = GameUtils.GetTimeLabelFromSeconds(selectedHero.TrainingTime);
                UXUtils.SetupCostElements(this, COST_GROUP, null, selectedHero.Credits, selectedHero.Materials, 0, null);

                // The label key is "entityType_" followed by the hero's highest target preference.
                targetLabel.Text = lang.Get("entityType_" + TroopTrainingScreen.GetHighestPreference(selectedHero));

                // Any splash radius above zero shows the splash damage type.
                string damageResult = selectedHero.ProjectileType.SplashRadius > 0 ?
                    "DAMAGE_TYPE_SPLASH" :
                    "DAMAGE_TYPE_STANDARD";
                damageLabel.Text = lang.Get(damageResult);
            }
            else
            {
                prevButton.Visible = false;
                nextButton.Visible = false;

                // While anything is counting down the finish-now group shows; otherwise either the
                // pick-a-hero text or the slots-full text shows.
                bool mobilizingVisible = totalSecondsLeft > 0;
                finishNowGroup.Visible = mobilizingVisible;

                // Full means used space equals capacity exactly.
                bool heroSpaceFull = heroSpace == heroSpaceTotal;
                selectHeroGroup.Visible = !mobilizingVisible && !heroSpaceFull;
                slotsFullGroup.Visible = !mobilizingVisible && heroSpaceFull;

                HeroMobilizationTag mobilizingTag = FindCurrentlyMobilizingSlot();
                for (int i = 0; i < maxSlots; i++)
                {
                    HeroMobilizationTag tag = slots[i];
                    // Only queued slots show a cancel button; heroes already in camp cannot be
                    // cancelled here.
                    tag.Button.Visible = tag.Queued;

                    bool mobilizing = tag == mobilizingTag;
                    // The progress bar shows only on the one slot counting down.
                    tag.TimeLeftSlider.Visible = mobilizing;

                    tag.Sprite.SpriteName = tag.Hero == null ? "bkgClear" : "troop_" + tag.Hero.TroopID;
                }

                capacityLabel.Text = lang.Get("FRACTION", heroSpace, heroSpaceTotal);
                UpdateTimeLeft();

                for (int i = 0, count = heroItemGrid.Count; i < count; i++)
                {
                    HeroMobilizationTag tag = heroItemGrid.GetItem(i).Tag as HeroMobilizationTag;
                    // Enabled when the hero is unlocked and FindAvailableSlot finds an empty slot.
                    // Capacity by size is checked later in the click handler.
                    tag.Button.Enabled = tag.ReqMet && FindAvailableSlot(tag.Hero) >= 0;
                }
            }

            // The 3D model is shown only with the details panel; otherwise its asset is cleared
            // with null.
            geometry.Enabled = detailsVisible;
            geometry.SetAsset(detailsVisible ? selectedHero.AssetName : null, false, GeometryControl.TROOP_ROTATION);
        }

        private void UpdateTimeLeft()
        {
            timeLabel.Text = GameUtils.GetTimeLabelFromSeconds(totalSecondsLeft);

            // The crystal price is recomputed from the remaining seconds on every refresh and
            // clock tick.
            int totalCrystals = GameUtils.SecondsToCrystals(totalSecondsLeft);
            UXUtils.SetupCostElements(this, FINISH_COST, null, 0, 0, totalCrystals, null);

            HeroMobilizationTag mobilizingTag = FindCurrentlyMobilizingSlot();
            for (int i = 0; i < maxSlots; i++)
            {
                HeroMobilizationTag tag = slots[i];

                // The countdown slot shows its time, other queued slots show waiting, unqueued
                // heroes show as in camp, and empty slots show nothing.
                if (tag == mobilizingTag)
                {
                    tag.TimeLeftLabel.Text = GameUtils.GetTimeLabelFromSeconds(tag.TimeLeft);
                }
                else if (tag.Queued)
                {
                    tag.TimeLeftLabel.Text = lang.Get("WAITING");
                }
                else if (tag.Hero != null)
                {
                    tag.TimeLeftLabel.Text = lang.Get("IN_YOUR_CAMP");
                }
                else
                {
                    tag.TimeLeftLabel.Text = string.Empty;
                }

                UpdateTimeLeftProgress(tag);
            }
        }

        private void UpdateTimeLeftProgress(HeroMobilizationTag tag)
        {
            // Uses the frame-updated float rather than the whole-second count so the bar moves
            // smoothly; TimeTotal 600 with TimeLeftFloat 150 gives 0.75.
            tag.TimeLeftSlider.Value = 1f - (tag.TimeLeftFloat / tag.TimeTotal);
        }

        private void RefreshDetails(TroopTypeVO hero)
        {
            selectedHero = hero;
            RefreshView();
        }

        /// <summary>
        /// A total at or below zero clamps to zero and stops both timers. Any positive total
        /// requests clock (every second) and frame registration again, which happens on each tick
        /// too.
        /// </summary>
        private void AdjustTotalSecondsLeft(int seconds)
        {
            totalSecondsLeft += seconds;

            if (totalSecondsLeft <= 0)
            {
                totalSecondsLeft = 0;
                KillMobilizationTimers();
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

        public void OnViewClockTime(float dt)
        {
            // Each one-second tick removes one second from the overall total.
            AdjustTotalSecondsLeft(-1);
            
            HeroMobilizationTag mobilizingTag = FindCurrentlyMobilizingSlot();
            // A slot already at zero is not decremented again. It stays the mobilizing slot,
            // holding the queue, until the completion event lets CheckHeroContract release it.
            if (mobilizingTag != null && mobilizingTag.TimeLeft != 0)
            {
                if (--mobilizingTag.TimeLeft == 0)
                {
                    // If this hero has finished upgrading, make sure last-frame progress
                    // message is recieved before removing a slot.
                    CheckHeroContract();
                }
            }
            
            // Refreshes labels, crystal cost and bars even when no slot changed state.
            UpdateTimeLeft();
        }

        /// <summary>
        /// If this method is called before the time ticks to 0, it will not do anything.
        /// Note: this is important because the notification of the contract being complete sometimes arrives 1-2 frames earlier than 
        /// the time ticks down.
        /// </summary>
        private void CheckHeroContract()
        {
            // Whichever comes second, the countdown reaching zero or the HeroMobilized event,
            // completes the slot; the first one alone does nothing.
            HeroMobilizationTag mobilizingTag = FindCurrentlyMobilizingSlot();
            if (mobilizingTag != null)
            {
                if (mobilizingTag.TimeLeft == 0 && finishedContract)
                {
                    finishedContract = false;
                    // -1 rewrites the slot without adding any time or space; no longer queued,
                    // the hero shows as in camp and the next queued slot counts down.
                    QueueHero(mobilizingTag, mobilizingTag.Hero, -1);
                    // heroSpace is left unchanged because the finished hero still occupies
                    // capacity, now in camp.
                    mobilizingTag.Queued = false;
                    // Redraws so the next queued slot becomes the countdown slot and the cancel
                    // button on this one hides.
                    RefreshView();
                }
            }
        }

        public void OnViewFrameTime(float dt)
        {
            HeroMobilizationTag mobilizingTag = FindCurrentlyMobilizingSlot();
            if (mobilizingTag != null)
            {
                // The float is decremented only for the progress bar; the whole-second TimeLeft is
                // changed by the clock tick alone.
                mobilizingTag.TimeLeftFloat -= dt;
                UpdateTimeLeftProgress(mobilizingTag);
            }
        }

        /// <summary>
        /// Returns the front of the queue: the first unlocked slot with a hero and Queued set, or
        /// null.
        /// </summary>
        private HeroMobilizationTag FindCurrentlyMobilizingSlot()
        {
            for (int i = 0; i < heroSpaceTotal; i++)
            {
                HeroMobilizationTag tag = slots[i];
                if (tag.Hero != null && tag.Queued)
                {
                    return tag;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first empty slot, but -1 if the same hero uid is met first or every unlocked
        /// slot is full. With slots [A, empty, empty], A gets -1 and B gets 1.
        /// </summary>
        private int FindAvailableSlot(TroopTypeVO hero)
        {
            for (int i = 0; i < heroSpaceTotal; i++)
            {
                // find a non-hero slot or the index of the hero we're trying to mobilize
                TroopTypeVO currentHero = slots[i].Hero;
                if (currentHero == null)
                {
                    return i;
                }
                else if (currentHero.Uid == hero.Uid)
                {
                    break;
                }
            }
            return -1;
        }

        private void OnCancelButtonClicked(UXButton button)
        {
            // The index was stored on the button by InitHeroSlotGrid.
            int index = (int)button.Tag;
            HeroMobilizationTag tag = slots[index];
            TroopTypeVO hero = tag.Hero;
            if (hero == null)
            {
                return;
            }

            Service.Get<SupportController>().CancelTroopTrainContract(hero.Uid, selectedBuilding);

            // Space is released before the loop, whether or not a matching slot is found below.
            heroSpace -= tag.Hero.Size;
            
            // Scans from the last unlocked slot down to the clicked one and stops at the first
            // slot holding this hero. A match at the clicked slot removes that slot's remaining
            // seconds from the total; a later match removes the clicked slot's full TimeTotal.
            for (int i = heroSpaceTotal - 1; i >= index; i--)
            {
                if (slots[i].Hero != null && slots[i].Hero.Uid == hero.Uid)
                {
                    int timeToAdjust = (i == index) ? tag.TimeLeft : tag.TimeTotal;
                    AdjustTotalSecondsLeft(-timeToAdjust);

                    // Shifts the later slots up over the removed one.
                    DequeueHero(i);
                    break;
                }
            }

            RefreshView();
        }

        private void OnHeroInfoButtonClicked(UXButton button)
        {
            // Opens the details panel, and makes the back button the active back action so it
            // returns to the queue.
            RefreshDetails((TroopTypeVO)button.Tag);

            CurrentBackButton = backButton;
            CurrentBackDelegate = OnBackButtonClicked;

            Service.Get<EventManager>().SendEvent(EventId.InfoButtonClicked, null);
        }

        private void OnBackButtonClicked(UXButton button)
        {
            // Clearing the selected hero returns to the queue panel.
            RefreshDetails(null);

            CurrentBackButton = null;
            CurrentBackDelegate = null;

            Service.Get<EventManager>().SendEvent(EventId.BackButtonClicked, null);
        }

        private void OnPrevButtonClicked(UXButton button)
        {
            int count = heroItemGrid.Count;
            // Starts from the last hero so the first one wraps around. The loop keeps the hero
            // just before the selected one; with [A, B, C], A gives C and C gives B. If none is
            // selected, it ends on C.
            TroopTypeVO hero = ((HeroMobilizationTag)heroItemGrid.GetItem(count - 1).Tag).Hero;
            for (int i = 0; i < count; i++)
            {
                TroopTypeVO thisHero = ((HeroMobilizationTag)heroItemGrid.GetItem(i).Tag).Hero;
                if (thisHero == selectedHero)
                {
                    break;
                }
                hero = thisHero;
            }
            RefreshDetails(hero);
        }

        private void OnNextButtonClicked(UXButton button)
        {
            int count = heroItemGrid.Count;
            // Mirrors the previous handler: it starts from the first hero and walks backwards, so
            // with [A, B, C], C wraps to A and A gives B.
            TroopTypeVO hero = ((HeroMobilizationTag)heroItemGrid.GetItem(0).Tag).Hero;
            for (int i = count - 1; i >= 0; i--)
            {
                TroopTypeVO thisHero = ((HeroMobilizationTag)heroItemGrid.GetItem(i).Tag).Hero;
                if (thisHero == selectedHero)
                {
                    break;
                }
                hero = thisHero;
            }
            RefreshDetails(hero);
        }

        private void OnMobilizeItemButtonClicked(UXButton button)
        {
            TroopTypeVO hero = (TroopTypeVO)button.Tag;
            
            // No empty slot, or this hero is already ahead in the queue.
            int availableSlot = FindAvailableSlot(hero);
            if (availableSlot < 0)
            {
                return;
            }

            // make sure we won't overflow the queue
            if (heroSpace + hero.Size > heroSpaceTotal)
            {
                return;
            }

            // PayMe analytics tag
            StringBuilder tag = new StringBuilder();
            // The tag reads type|uid|level, with the type lowercased and underscore-separated.
            string trainingLabel = StringUtils.ToLowerCaseUnderscoreSeperated(hero.Type.ToString());
            tag.Append(trainingLabel);
            tag.Append("|");
            tag.Append(hero.Uid);
            tag.Append("|");
            tag.Append(hero.Lvl);

            // Stored before the PayMe call because both ConfirmTraining and the payment callback
            // read it.
            confirmingTraining = hero;
            // A false return means no PayMe screen was needed, so training starts at once;
            // otherwise the callback decides.
            if (!PayMeScreen.ShowIfNotEnoughCurrency(hero.Credits, hero.Materials, tag.ToString(), OnPayMeForCurrencyResult))
            {
                ConfirmTraining();
            }
        }

        private void ConfirmTraining()
        {
            TroopTypeVO hero = confirmingTraining;
            confirmingTraining = null;

            Service.Get<SupportController>().StartHeroMobilization(hero, selectedBuilding);

            // The slot is looked up again here because the payment flow may finish after the queue
            // has changed.
            int slot = FindAvailableSlot(hero);
            // Queues with the full training time, which marks the slot queued, adds the hero's
            // size and starts the timers.
            QueueHero(slots[slot], hero, hero.TrainingTime);

            RefreshView();
        }

        private void OnPayMeForCurrencyResult(object result, object cookie)
        {
            // Confirms only when the soft-currency flow succeeds; otherwise the pending hero is
            // dropped.
            if (Service.Get<BuildingController>().HandleSoftCurrencyFlow(result, cookie))
            {
                ConfirmTraining();
            }
            else
            {
                confirmingTraining = null;
            }
        }

        private void OnFinishButtonClicked(UXButton button)
        {
            if (totalSecondsLeft <= 0)
            {
                return;
            }

            if (heroSpace > heroSpaceTotal)
            {
                // this case should never happen, so if it does, just return
                return;
            }

            // Uses the same seconds-to-crystals conversion as the cost shown in UpdateTimeLeft.
            int totalCrystals = GameUtils.SecondsToCrystals(totalSecondsLeft);
            if (!GameUtils.CanAffordCrystals(totalCrystals))
            {
                return;
            }

            for (int i = 0; i < heroSpaceTotal; i++)
            {
                // Empties every unlocked slot, including in-camp heroes, before rebuilding.
                slots[i].Clear();
            }

            // Brings the total to zero, which also stops both timers.
            AdjustTotalSecondsLeft(-totalSecondsLeft);

            Service.Get<EventManager>().SendEvent(EventId.InitiatedBuyout, null);
            Service.Get<SupportController>().BuyoutAllTroopTrainContracts(selectedBuilding);

            // Rebuilds the slots from the index 0, using the inventory and whatever contracts the
            // SupportController reports after the buyout.
            InitQueuedSlots();

            RefreshView();
        }

        public override EatResponse OnEvent(EventId id, object cookie)
        {
            switch (id)
            {
                case EventId.HeroMobilized:
                    // Only completions for this screen's building count. If the countdown is
                    // already at zero the slot is released now; otherwise the clock tick that
                    // reaches zero releases it.
                    if ((cookie as ContractEventData).Entity == selectedBuilding)
                    {
                        finishedContract = true;
                        CheckHeroContract();
                    }
                    break;
            }
            
            // The event is always passed on to the base class.
            return base.OnEvent(id, cookie);
        }
    }
}
