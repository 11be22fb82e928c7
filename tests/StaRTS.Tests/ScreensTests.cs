/*
 * Exercises single screens and UI helpers after a fresh game start: alerts, the age gate, mission
 * results, the battle report, the loading indicator, player instructions and the UX grid. Open and
 * Tap are shared with other test classes: Open adds a screen and runs one frame so its layout
 * exists, while Tap only sends OnClick and runs no frame. Tests read elements by name through
 * UXFactory and check texts, visibility and whether a screen is still loaded after its button is
 * tapped, and use Game.Run to advance time where a delay or duration matters.
 */
using StaRTS.Externals.Manimal;
using StaRTS.Main.Controllers;
using StaRTS.Main.Models;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.Player.Misc;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Views.Cameras;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Main.Views.UX.Screens;
using StaRTS.Main.Views.UX.Screens.ScreenHelpers;
using StaRTS.Utils.Core;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace StaRTS.Tests
{
    public class ScreensTests
    {
        internal static T Open<T>(T screen) where T : ScreenBase
        {
            Service.Get<ScreenController>().AddScreen(screen);
            Game.Run(Game.Frame);
            return screen;
        }

        internal static void Tap(UXFactory layout, string name)
        {
            UICamera.Notify(layout.GetElement<UXElement>(name).Root, "OnClick");
        }

        private static string Text(UXFactory layout, string name)
        {
            return layout.GetElement<UXLabel>(name).Text;
        }

        [Fact]
        public void ModalAlertShowsItsTextAndHandsItsResultOnClose()
        {
            Game.Start();
            object result = null;
            object cookie = null;
            // The callback gets the result and the cookie passed in here; a frame is run before
            // reading so the alert's layout exists.
            AlertScreen alert = AlertScreen.ShowModal(false, "Title", "Message", (r, c) => { result = r; cookie = c; }, "cookie");
            Game.Run(Game.Frame);
            Assert.Equal("Title", Text(alert, "LabelTitle"));
            Assert.Equal("Message", Text(alert, "LabelBody"));
            Assert.Equal("OK", Text(alert, "LabelBtnPrimary"));
            Assert.Same(alert, Service.Get<ScreenController>().GetHighestLevelScreen<ScreenBase>());
            Tap(alert, "BtnPrimary");
            // The primary button reports true, hands back the cookie and closes the alert, leaving
            // no screen on top.
            Assert.Equal(true, result);
            Assert.Equal("cookie", cookie);
            Assert.Null(Service.Get<ScreenController>().GetHighestLevelScreen<ScreenBase>());
            Assert.False(alert.IsLoaded());
        }

        [Fact]
        public void AgeGateConfirmsTheAgeTheDragEndsOn()
        {
            Game.Start();
            object age = null;
            AgeGateScreen gate = Open(new AgeGateScreen((r, c) => age = r));
            UXGrid grid = gate.GetElement<UXGrid>("AgeGrid");
            Assert.Equal("Your Age", Text(gate, "LabelTitle"));
            // One card per age from the minimum to the maximum, inclusive, each named by its age.
            Assert.Equal(GameConstants.AGE_GATE_MAX_AGE - GameConstants.AGE_GATE_MIN_AGE + 1, grid.Count);
            Assert.Equal("5", grid.GetSubElement<UXLabel>("5", "LabelAgeCard").Text);
            Assert.False(gate.GetElement<UXButton>("BtnClose").Visible);
            // Before any drag the confirm tap gives no age.
            Tap(gate, "BtnAgePrimary");
            Assert.Null(age);
            UIScrollView scrollView = grid.Root.transform.parent.GetComponent<UIScrollView>();
            // A drag of zero ends on the default age and enables the confirm button.
            scrollView.Drag(Vector3.zero);
            Assert.True(gate.GetElement<UXButton>("BtnAgePrimary").Enabled);
            Tap(gate, "BtnAgePrimary");
            Assert.Equal(GameConstants.AGE_GATE_DEFAULT_AGE, age);
            gate = Open(new AgeGateScreen((r, c) => age = r));
            // Dragging 430 units to the left ends two cards past the default age.
            gate.GetElement<UXGrid>("AgeGrid").Root.transform.parent.GetComponent<UIScrollView>().Drag(new Vector3(-430f, 0f, 0f));
            Tap(gate, "BtnAgePrimary");
            Assert.Equal(GameConstants.AGE_GATE_DEFAULT_AGE + 2, age);
        }

        [Fact]
        public void MissionResultShowsTheMissionTextsAndContinues()
        {
            Game.Start();
            bool continued = false;
            // The mission's strings are localization keys; the screen shows their localized texts.
            CampaignMissionVO mission = new CampaignMissionVO { FailureString = "PVP_ATTACKED_TITLE", GoalString = "AGE_GATE_SCREEN_DESC" };
            MissionResultScreen screen = Open(new MissionResultScreen(mission, () => continued = true));
            Assert.Equal("You were attacked!", Text(screen, "LabelResultTitle"));
            Assert.Equal("Please enter your age.", Text(screen, "LabelResultGoal"));
            Tap(screen, "ButtonContinue");
            Assert.True(continued);
            Assert.False(screen.IsLoaded());
        }

        private static BattleParticipant Side(string name, int attackDelta, int defenseDelta, int tournamentDelta)
        {
            // Every side starts at 100 attack and 50 defence rating, so deltas can be traced into
            // the shown opponent levels.
            return new BattleParticipant { PlayerName = name, AttackRating = 100, DefenseRating = 50, AttackRatingDelta = attackDelta, DefenseRatingDelta = defenseDelta, TournamentRatingDelta = tournamentDelta };
        }

        [Fact]
        public void BattleReportShowsTheNetChangesAndOneRowPerBattleFromThePlayersSide()
        {
            Game.Start();
            string me = Service.Get<CurrentPlayer>().PlayerId;
            uint now = ServerTime.Time;
            // The attack started two hours ago and its tournament is still running; the defence
            // started 90 s ago and has no tournament end time.
            BattleEntry attack = new BattleEntry { AttackerID = me, DefenderID = "rival1", Attacker = Side("Me", 12, 0, 4), Defender = Side("Rival One", 0, -12, 0), StartServerTime = now - 7200u, TournamentEndServerTime = now + 3600u };
            BattleEntry defence = new BattleEntry { AttackerID = "rival2", DefenderID = me, Attacker = Side("Rival Two", 5, 0, 0), Defender = Side("Me", 0, -5, -2), StartServerTime = now - 90u };
            PvpNotificationScreen screen = Open(new PvpNotificationScreen(new List<BattleEntry> { attack, defence }));
            // Medals are the player's side deltas summed: +12 from the attack and -5 from the
            // defence give 7. The tournament rating shows +4, the attack's only; the defence's -2
            // is not counted and its row hides its tournament points.
            Assert.Equal("Medals gained: 7", Text(screen, "LabelMedalResult"));
            Assert.Equal("Tournament rating: +4", Text(screen, "LabelCampaignPointResult"));
            UXGrid grid = screen.GetElement<UXGrid>("GridBattleList");
            Assert.Equal(2, grid.Count);
            // Rows are named by opponent id plus the entry's index, so rival10 and rival21.
            Assert.Equal("Rival One", grid.GetSubElement<UXLabel>("rival10", "LabelOpponentName").Text);
            // The opponent level is the side's two ratings plus its delta: 100 + 50 - 12 = 138 and
            // 100 + 50 + 5 = 155.
            Assert.Equal("138", grid.GetSubElement<UXLabel>("rival10", "LabelOpponentLevel").Text);
            Assert.Equal("+12", grid.GetSubElement<UXLabel>("rival10", "LabelMedalCount").Text);
            Assert.Equal("2h 0m ago", grid.GetSubElement<UXLabel>("rival10", "LabelBattleTime").Text);
            Assert.Equal("+4", grid.GetSubElement<UXLabel>("rival10", "LabelCampaignPoints").Text);
            Assert.Equal("Rival Two", grid.GetSubElement<UXLabel>("rival21", "LabelOpponentName").Text);
            Assert.Equal("155", grid.GetSubElement<UXLabel>("rival21", "LabelOpponentLevel").Text);
            Assert.Equal("-5", grid.GetSubElement<UXLabel>("rival21", "LabelMedalCount").Text);
            Assert.False(grid.GetSubElement<UXElement>("rival21", "CampaignPoints").Visible);
            Tap(screen, "BtnPrimary");
            Assert.False(screen.IsLoaded());
        }

        [Fact]
        public void LoadingIndicatorShowsAndHidesItsSpinner()
        {
            Game.Start();
            UXFactory layout = new UXFactory(Service.Get<CameraManager>().UXCleanCamera);
            layout.Load("gui_loading_anim");
            Game.Run(Game.Frame);
            LoadingIndicator loading = new LoadingIndicator(layout);
            loading.Init();
            UXElement spinner = layout.GetElement<UXElement>("WidgetLoadingSpinner");
            // After Init the spinner is hidden and the label already reads "Loading...".
            Assert.False(spinner.Visible);
            Assert.Equal("Loading...", Text(layout, "LabelLoading"));
            loading.ShowLoader();
            Assert.True(layout.GetElement<UXElement>("LabelLoading").Root.activeInHierarchy);
            loading.HideLoader();
            Assert.False(spinner.Visible);
        }

        [Fact]
        public void PlayerInstructionsShowAfterTheDelayAndHideAfterTheDuration()
        {
            Game.Start();
            // The message waits one second, then shows for five.
            Service.Get<UXController>().MiscElementsManager.ShowPlayerInstructions("Joined", 1f, 5f);
            GameObject label = Service.Get<CameraManager>().UXCamera.Camera.transform.Find("UXMainAnchor/LabelPlayerInstructions").gameObject;
            Game.Run(0.9f);
            Assert.False(label.activeSelf);
            // After 0.9 s it is still hidden, at about 1.1 s it shows, and after 5 s more it is
            // hidden again.
            Game.Run(0.2f);
            Assert.True(label.activeSelf);
            Assert.Equal("Joined", label.GetComponent<UILabel>().text);
            Game.Run(5f);
            Assert.False(label.activeSelf);
        }

        [Fact]
        public void GridClonesItsHiddenTemplateAndMissingNamesGiveNull()
        {
            Game.Start();
            // The alert's layout is used here only for its AgeGrid; a name it lacks gives null
            // instead of throwing.
            AlertScreen alert = AlertScreen.ShowModal(false, "Title", "Message", null, null);
            Game.Run(Game.Frame);
            Assert.Null(alert.GetElement<UXLabel>("NoSuchLabel"));
            UXGrid grid = alert.GetElement<UXGrid>("AgeGrid");
            grid.SetTemplateItem("AgeCard");
            UXElement b = grid.CloneTemplateItem("b");
            UXElement a = grid.CloneTemplateItem("a");
            grid.GetSubElement<UXLabel>("a", "LabelAgeCard").Text = "A";
            grid.GetSubElement<UXLabel>("b", "LabelAgeCard").Text = "B";
            // Items are ordered by the number passed, not by insertion, so a with 1 comes before b
            // with 2.
            grid.AddItem(b, 2);
            grid.AddItem(a, 1);
            Assert.Same(a, grid.GetItem(0));
            Assert.Equal("B", grid.GetSubElement<UXLabel>("b", "LabelAgeCard").Text);
            // Edits on the clones leave the template's own label untouched and the template stays
            // hidden, while each clone is visible.
            Assert.Null(Text(alert, "LabelAgeCard"));
            Assert.False(alert.GetElement<UXElement>("AgeCard").Visible);
            Assert.True(a.Visible);
            // Sub-element lookups give null both for a missing name in an item and for an item
            // that is not in the grid.
            Assert.Null(grid.GetSubElement<UXLabel>("a", "NoSuchLabel"));
            Assert.Null(grid.GetSubElement<UXLabel>("c", "LabelAgeCard"));
            // Clearing removes every item and destroys their objects.
            grid.Clear();
            Assert.Equal(0, grid.Count);
            Assert.True(a.Root.Destroyed);
        }
    }
}
