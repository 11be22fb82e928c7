/*
 * Builds the upgrade dialog for a selected building, comparing its current level with the next
 * level from BuildingUpgradeCatalog. On load it reads both levels, then fills the labels, the
 * upgrade button and the preview image, and finally the stat bars through the virtual OnLoaded,
 * which subclasses can override. Pressing upgrade checks currency first and free droids second.
 * Either check may open a PayMeScreen whose callback resumes the flow. Every path that gets
 * through ends in ConfirmUpgrade, which starts the upgrade and closes the screen.
 */
using Net.RichardLord.Ash.Core;
using StaRTS.Main.Controllers;
using StaRTS.Main.Models;
using StaRTS.Main.Models.Entities;
using StaRTS.Main.Models.Entities.Components;
using StaRTS.Main.Models.Static;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Utils;
using StaRTS.Main.Views.UX.Controls;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Utils;
using StaRTS.Utils.Core;
using System;
using System.Text;

namespace StaRTS.Main.Views.UX.Screens
{
	public class BuildingUpgradeScreen : SelectedBuildingScreen
	{
		private const string LABEL_TITLE = "DialogBldgUpgradeTitle";

		private const string BUTTON_UPGRADE = "ButtonPrimaryAction";

		private const string CONTEXT_COST_GROUP = "Cost";

		private const string SLIDER_GROUP = "pBar{0}";

		private const string LABEL_X = "LabelpBar{0}";

		private const string LABEL_X_CURRENT = "LabelpBar{0}Current";

		private const string LABEL_X_NEXT = "LabelpBar{0}Next";

		private const string SLIDER_OVER = "pBarCurrent{0}";

		private const string SLIDER_UNDER = "pBarNext{0}";

		private const string INFO_GROUP = "ItemInfo";

		private const string UNLOCK_GROUP = "UnlockItems";

		private const string UNLOCKS_LABEL = "LabelUnlock";

		private const string REDUCED_LOOT_LABEL = "LabelUnlockDescription";

		private const string REQUIREMENT_LABEL = "LabelUpgradeHQ";

		private const string UPGRADE_TIME_LABEL = "LabelUpgradeTime";

		private const string IMAGE_FRAME = "BldgImageFrame";

		private const string LABEL_ROW_LEFT = "LabelLeftColumn";

		private const string LABEL_ROW_RIGHT = "LabelRightColumn";

		private const int SLIDER_MAX = 3;

		private const int INFO_SLIDER_HITPOINTS = 0;

		private const int INFO_SLIDER_COUNT = 1;

		private const int TABLE_ROW_COUNT = 4;

		protected const int RANGE_IDX = 0;

		protected const int DAMAGE_IDX = 1;

		protected const int TARGET_IDX = 2;

		protected const int FAVORITE_IDX = 3;

		/// <summary>
		/// These stat bar arrays run from index 0 to SLIDER_MAX - 1, while the layout names use the
		/// index plus one.
		/// </summary>
		protected UXLabel[] sliderLabels;

		protected UXLabel[] currentLabels;

		protected UXLabel[] nextLabels;

		protected UXSlider[] overSliders;

		protected UXSlider[] underSliders;

		protected UXLabel[] infoValueLabels;

		protected UXElement infoGroup;

		protected UXElement unlockGroup;

		protected UXLabel unlockLabel;

		protected UXLabel reducedLootLabel;

		protected UXLabel requirementLabel;

		protected UXButton upgradeButton;

		/// <summary>
		/// curBuildingInfo is the building's present level and nextBuildingInfo the level the
		/// upgrade reaches. The title, time, cost and image all come from the next level.
		/// </summary>
		protected BuildingTypeVO curBuildingInfo;

		protected BuildingTypeVO nextBuildingInfo;

		protected GeometryControl geometry;

		public BuildingUpgradeScreen(Entity selectedBuilding) : base("gui_upgrade_building", selectedBuilding)
		{
			this.geometry = null;
		}

		protected override void OnScreenLoaded()
		{
			// Without a building there is nothing to show, so the screen is destroyed before any
			// element is looked up.
			if (this.selectedBuilding == null)
			{
				this.DestroyScreen();
				return;
			}
			BuildingComponent buildingComponent = this.selectedBuilding.Get<BuildingComponent>();
			// Both levels must be set before the Init calls, because they read nextBuildingInfo.
			this.curBuildingInfo = buildingComponent.BuildingType;
			this.nextBuildingInfo = Service.Get<BuildingUpgradeCatalog>().GetNextLevel(this.curBuildingInfo);
			this.InitLabels();
			this.InitButtons();
			this.InitImages();
			this.OnLoaded();
		}

		/// <summary>
		/// By default one bar is visible, showing hitpoints, and both the info and unlock groups
		/// are hidden because InitControls gets null.
		/// </summary>
		protected virtual void OnLoaded()
		{
			this.InitControls(INFO_SLIDER_COUNT, null);
			this.UpdateHitpoints(INFO_SLIDER_HITPOINTS);
		}

		public override void OnDestroyElement()
		{
			// Releases the preview geometry made in InitImages before the base teardown; setting
			// it to null keeps a second call from destroying it again.
			if (this.geometry != null)
			{
				this.geometry.DestroyGeometry();
				this.geometry = null;
			}
			base.OnDestroyElement();
		}

		private void InitLabels()
		{
			string buildingDisplayName = LangUtils.GetBuildingDisplayName(this.nextBuildingInfo);
			UXLabel titleLabel = base.GetElement<UXLabel>("DialogBldgUpgradeTitle");
			titleLabel.Text = this.lang.Get("BUILDING_UPGRADE", new object[]
			{
				buildingDisplayName,
				this.nextBuildingInfo.Lvl
			});
			UXLabel upgradeTimeLabel = base.GetElement<UXLabel>("LabelUpgradeTime");
			upgradeTimeLabel.Text = this.lang.Get("LABEL_UPGRADE_TIME", new object[]
			{
				GameUtils.GetTimeLabelFromSeconds(this.nextBuildingInfo.UpgradeTime)
			});
			this.infoGroup = base.GetElement<UXElement>("ItemInfo");
			this.unlockGroup = base.GetElement<UXElement>("UnlockItems");
			this.unlockLabel = base.GetElement<UXLabel>("LabelUnlock");
			this.unlockLabel.Text = string.Empty;
			this.reducedLootLabel = base.GetElement<UXLabel>("LabelUnlockDescription");
			this.reducedLootLabel.Text = string.Empty;
			this.requirementLabel = base.GetElement<UXLabel>("LabelUpgradeHQ");
			// The cost elements show the next level's credit and material price.
			UXUtils.SetupCostElements(this, "Cost", null, this.nextBuildingInfo.UpgradeCredits, this.nextBuildingInfo.UpgradeMaterials, 0, null);
			// infoValueLabels holds LabelRightColumn1 to LabelRightColumn4 at indexes 0 to 3, and
			// each starts out empty.
			this.infoValueLabels = new UXLabel[TABLE_ROW_COUNT];
			for (int i = 0; i < TABLE_ROW_COUNT; i++)
			{
				UXLabel valueLabel = base.GetElement<UXLabel>("LabelRightColumn" + (i + 1));
				valueLabel.Text = string.Empty;
				this.infoValueLabels[i] = valueLabel;
			}
		}

		protected override void InitButtons()
		{
			base.InitButtons();
			this.upgradeButton = base.GetElement<UXButton>("ButtonPrimaryAction");
			this.upgradeButton.OnClicked = new UXButtonClickedDelegate(this.OnUpgradeButtonClicked);
		}

		private void InitImages()
		{
			// The preview shows the next level's asset, not the current one.
			this.geometry = new GeometryControl(base.GetElement<UXSprite>("BldgImageFrame"));
			this.geometry.SetAsset(this.nextBuildingInfo.AssetName);
		}

		protected void InitControls(int slidersUsed, UXElement group)
		{
			this.sliderLabels = new UXLabel[SLIDER_MAX];
			this.currentLabels = new UXLabel[SLIDER_MAX];
			this.nextLabels = new UXLabel[SLIDER_MAX];
			this.overSliders = new UXSlider[SLIDER_MAX];
			this.underSliders = new UXSlider[SLIDER_MAX];
			int i = 0;
			int suffix = 1;
			// i is the array index and suffix the 1-based number in the layout names; bars at or
			// beyond slidersUsed are hidden but still looked up.
			while (i < SLIDER_MAX)
			{
				UXElement sliderGroup = base.GetElement<UXElement>(string.Format("pBar{0}", suffix));
				sliderGroup.Visible = (i < slidersUsed);
				UXLabel sliderLabel = base.GetElement<UXLabel>(string.Format("LabelpBar{0}", suffix));
				this.sliderLabels[i] = sliderLabel;
				UXLabel currentLabel = base.GetElement<UXLabel>(string.Format("LabelpBar{0}Current", suffix));
				this.currentLabels[i] = currentLabel;
				UXLabel nextLabel = base.GetElement<UXLabel>(string.Format("LabelpBar{0}Next", suffix));
				this.nextLabels[i] = nextLabel;
				UXSlider overSlider = base.GetElement<UXSlider>(string.Format("pBarCurrent{0}", suffix));
				this.overSliders[i] = overSlider;
				UXSlider underSlider = base.GetElement<UXSlider>(string.Format("pBarNext{0}", suffix));
				this.underSliders[i] = underSlider;
				i++;
				suffix++;
			}
			// Passing null hides both groups, while passing infoGroup or unlockGroup shows only
			// that group.
			this.infoGroup.Visible = (group == this.infoGroup);
			this.unlockGroup.Visible = (group == this.unlockGroup);
			BuildingTypeVO requirement = null;
			// When the next level is locked, requirement is set to the building required, which the
			// label names; otherwise the label is empty and the upgrade is allowed.
			bool unlocked = UnlockUtils.IsUnlocked(this.nextBuildingInfo, 1, ref requirement);
			this.requirementLabel.Text = ((!unlocked) ? this.lang.Get("BUILDING_REQUIREMENT", new object[]
			{
				requirement.Lvl,
				LangUtils.GetBuildingDisplayName(requirement)
			}) : string.Empty);
			this.upgradeButton.Enabled = unlocked;
		}

		protected void UpdateHitpoints(int sliderIndex)
		{
			BuildingUpgradeCatalog buildingUpgradeCatalog = Service.Get<BuildingUpgradeCatalog>();
			// Example: health 1000, next level 1500 and max level 3000 give the PLUS text for 500,
			// the over bar at about 0.33 and the under bar at 0.5, both scaled against the max
			// level.
			int health = this.curBuildingInfo.Health;
			int nextHealth = buildingUpgradeCatalog.GetNextLevel(this.curBuildingInfo).Health;
			int maxHealth = buildingUpgradeCatalog.GetMaxLevel(this.curBuildingInfo.UpgradeGroup).Health;
			this.sliderLabels[sliderIndex].Text = this.lang.Get("UPGRADE_FIELD_HITPOINTS");
			this.currentLabels[sliderIndex].Text = this.lang.ThousandsSeparated(health);
			this.nextLabels[sliderIndex].Text = this.lang.Get("PLUS", new object[]
			{
				this.lang.ThousandsSeparated(nextHealth - health)
			});
			UXSlider overSlider = this.overSliders[sliderIndex];
			// If the max level's health is zero, both bars are set to 0 instead of dividing by
			// zero.
			overSlider.Value = ((maxHealth == 0) ? 0f : (((float)health) / (float)maxHealth));
			UXSlider underSlider = this.underSliders[sliderIndex];
			underSlider.Value = ((maxHealth == 0) ? 0f : (((float)nextHealth) / (float)maxHealth));
		}

		private void OnPayMeForCurrencyResult(object result, object cookie)
		{
			// The flow goes on only when HandleSoftCurrencyFlow returns true, and the droid check
			// must still pass, just as in OnUpgradeButtonClicked.
			if (Service.Get<BuildingController>().HandleSoftCurrencyFlow(result, cookie))
			{
				if (PayMeScreen.ShowIfNoFreeDroids(new OnScreenModalResult(this.OnPayMeForDroidResult), null))
				{
					return;
				}
				this.ConfirmUpgrade();
			}
		}

		private void OnPayMeForDroidResult(object result, object cookie)
		{
			// A null result ends the flow without upgrading.
			if (result != null)
			{
				this.ConfirmUpgrade();
			}
		}

		private void ConfirmUpgrade()
		{
			Service.Get<SupportController>().StartBuildingUpgrade(this.nextBuildingInfo, this.selectedBuilding);
			// The building's context buttons are shown only when the next level's Time is above
			// zero.
			if (this.nextBuildingInfo.Time > 0)
			{
				Service.Get<UXController>().HUD.ShowContextButtons(this.selectedBuilding);
			}
			base.Close(this.selectedBuilding.ID);
		}

		private void OnUpgradeButtonClicked(UXButton button)
		{
			int upgradeCredits = this.nextBuildingInfo.UpgradeCredits;
			int upgradeMaterials = this.nextBuildingInfo.UpgradeMaterials;
			// The tag for ShowIfNotEnoughCurrency joins the type name, Uid and level with "|". For
			// example, a level-3 building gives "<type>|<uid>|3", with the type name in lowercase
			// and separated by underscores.
			string typeName = StringUtils.ToLowerCaseUnderscoreSeperated(this.nextBuildingInfo.Type.ToString());
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(typeName);
			stringBuilder.Append("|");
			stringBuilder.Append(this.nextBuildingInfo.Uid);
			stringBuilder.Append("|");
			stringBuilder.Append(this.nextBuildingInfo.Lvl);
			// Each check returns true when it opens a screen, and the flow then resumes in that
			// screen's callback rather than here. Currency is checked before droids, the same
			// order OnPayMeForCurrencyResult follows.
			if (PayMeScreen.ShowIfNotEnoughCurrency(upgradeCredits, upgradeMaterials, stringBuilder.ToString(), new OnScreenModalResult(this.OnPayMeForCurrencyResult)))
			{
				return;
			}
			if (PayMeScreen.ShowIfNoFreeDroids(new OnScreenModalResult(this.OnPayMeForDroidResult), null))
			{
				return;
			}
			this.ConfirmUpgrade();
		}
	}
}
