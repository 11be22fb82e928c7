/*
 * Shows a campaign mission's result in the gui_mission_result layout. The title holds the mission
 * failure message and the goal label holds the mission's goal. Once the screen has loaded, the
 * continue button is wired and added to the input inhibitor's allow list. Clicking it closes the
 * screen, then runs the optional callback given at construction.
 */
using StaRTS.Main.Controllers;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Utils;
using StaRTS.Main.Views.UserInput;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Utils.Core;
using System;

namespace StaRTS.Main.Views.UX.Screens
{
    public class MissionResultScreen : ScreenBase
    {
        private const string RESULT_LABEL = "LabelResultTitle";

        private const string GOAL_LABEL = "LabelResultGoal";

        private const string PRIMARY_ACTION_BUTTON = "ButtonContinue";

        private UXButton primaryActionButton;

        private CampaignMissionVO mission;

        private Action closeCallback;

        public MissionResultScreen(CampaignMissionVO mission, Action callback) : base("gui_mission_result")
        {
            this.closeCallback = callback;
            this.mission = mission;
        }

        protected override void OnScreenLoaded()
        {
            this.InitButtons();
            this.InitLabels();
        }

        private void InitButtons()
        {
            this.primaryActionButton = base.GetElement<UXButton>("ButtonContinue");
            this.primaryActionButton.OnClicked = new UXButtonClickedDelegate(this.OnPrimaryActionButtonClicked);
            Service.Get<UserInputInhibitor>().AddToAllow(this.primaryActionButton);
        }

        private void OnPrimaryActionButtonClicked(UXButton button)
        {
            // The screen is closed before the callback runs, so the callback always sees it
            // already closing; a null callback is simply skipped.
            this.Close(true);
            if (this.closeCallback != null)
            {
                this.closeCallback();
            }
        }

        private void InitLabels()
        {
            base.GetElement<UXLabel>("LabelResultTitle").Text = LangUtils.GetMissionFailureMessage(this.mission);
            base.GetElement<UXLabel>("LabelResultGoal").Text = LangUtils.GetMissionGoal(this.mission);
        }
    }
}
