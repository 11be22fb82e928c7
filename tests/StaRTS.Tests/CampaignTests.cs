/*
 * Drives the campaign screen through the running game. Each test retimes the cup, raid or convoy
 * events relative to the server clock, opens the screen, and reads labels, sprites and visibility
 * by element name, tapping buttons to reach the store, tier and intro screens. Timed writes into
 * the value object the data controller hands back, and the tests reuse that same object, so a
 * later Timed call on a uid changes what an earlier reference sees. StartWithCupPoints calls
 * Game.Start itself. Countdown accepts a one-second slack either side because the clock can be
 * reset after a label was drawn.
 */
using StaRTS.Externals.Manimal;
using StaRTS.Main.Controllers;
using StaRTS.Main.Models;
using StaRTS.Main.Models.Commands.Cheats;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.Squad;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Utils;
using StaRTS.Main.Utils.Events;
using StaRTS.Main.Views.Cameras;
using StaRTS.Main.Views.UX.Controls;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Main.Views.UX.Screens;
using StaRTS.Utils.Core;
using UnityEngine;
using Xunit;
using System.Collections.Generic;
using System.Linq;

namespace StaRTS.Tests
{
    public class CampaignTests
    {
        /// <summary>
        /// Uids of the three timed events in the loaded static data that the tests retime; the cup
        /// is read as a TournamentVO and the other two as CampaignVO.
        /// </summary>
        private const string CUP = "tournamentSpringCup";
        private const string RAID = "campaignOutpostRaid";
        private const string CONVOY = "campaignDesertConvoy";

        /// <summary>Moves an event of the static data to start, end and close its store these many seconds from now.</summary>
        private static T Timed<T>(string uid, int start, int end, int storeEnd) where T : TimedEventVO
        {
            T vo = Service.Get<IDataController>().Get<T>(uid);
            // The clock is truncated to whole seconds and all three offsets are signed. With the
            // clock at 10000, Timed(uid, -3600, 3600, 7200) gives Start 6400, End 13600 and
            // StoreEnd 17200: live for an hour already, ending in an hour, store open an hour
            // after that.
            int now = (int)ServerTime.Time;
            vo.Start = now + start;
            vo.End = now + end;
            vo.StoreEnd = now + storeEnd;
            return vo;
        }

        /// <summary>Starts the game, and gives the player and then rivals these tournament points on the server.</summary>
        private static void StartWithCupPoints(params int[] points)
        {
            // The cheats are synced to this server, so the test cannot run without it.
            Assert.NotNull(Game.Server);
            Game.Start();
            int answered = 0;
            for (int i = 0; i < points.Length; i++)
            {
                CheatTournamentPointsCommand cheat = new CheatTournamentPointsCommand(new CheatPointsRequest(CUP, points[i]));
                // The first entry keeps the current player's id; each later entry goes to a rival
                // id made by appending "-cup-rival" and its index, so points[2] lands on the id
                // ending "-cup-rival2".
                cheat.RequestArgs.PlayerId += (i == 0) ? string.Empty : "-cup-rival" + i;
                // Each success reply bumps the counter, and the wait below lasts until every cheat
                // has been answered.
                cheat.AddSuccessCallback((response, cookie) => answered++);
                Service.Get<ServerAPI>().Sync(cheat);
            }
            Game.RunUntil(() => answered == points.Length);
            // Past the squad manager's first reply, which sets the server clock again.
            Game.Run(1.1f);
            // Also waits until the squad manager reports its featured squad details as in.
            Game.RunUntil(() => ((SquadManager)Service.Get<ISquadManager>()).FeaturedSquadDetailsIn);
        }

        private static CampaignScreen Open()
        {
            // The screen is added to the controller and given one frame to build its elements
            // before any label is read.
            CampaignScreen screen = new CampaignScreen();
            Service.Get<ScreenController>().AddScreen(screen);
            Game.Run(Game.Frame);
            return screen;
        }

        private static T Tap<T>(UXFactory layout, string name) where T : ScreenBase
        {
            // Sends the click through UICamera to the element's root object and runs one frame.
            // The assertion then fails unless the highest screen is of type T, so a tap that opens
            // the wrong screen or none fails here.
            UICamera.Notify(layout.GetElement<UXElement>(name).Root, "OnClick");
            Game.Run(Game.Frame);
            return Assert.IsType<T>(Service.Get<ScreenController>().GetHighestLevelScreen<ScreenBase>());
        }

        private static string Text(UXFactory layout, string name)
        {
            return layout.GetElement<UXLabel>(name).Text;
        }

        private static bool Shown(UXFactory layout, string name)
        {
            // activeInHierarchy is false when the element or any parent is inactive, so a hidden
            // container also hides everything in it.
            return layout.GetElement<UXElement>(name).Root.activeInHierarchy;
        }

        /// <summary>Runs until the label changes and gives its new text.</summary>
        /// <summary>The countdown label to a time; a server reply may have set the clock by a second since it was drawn.</summary>
        private static IEnumerable<string> Countdown(string prefix, int time)
        {
            // Seconds left are taken at call time. With the time 1060 and the clock at 1000, left
            // is 60 and the accepted texts are the prefix with 59, 60 and 61 seconds formatted.
            int left = time - (int)ServerTime.Time;
            return new[] { left - 1, left, left + 1 }.Select(seconds => prefix + LangUtils.FormatTime(seconds));
        }

        private static string Tick(UXFactory layout, string name)
        {
            // Holds the current text and waits for the screen's own refresh to change it, so the
            // assertion reads the updated value rather than what was drawn on opening.
            string before = Text(layout, name);
            Game.RunUntil(() => Text(layout, name) != before);
            return Text(layout, name);
        }

        [Fact]
        public void ALiveTournamentShowsItsRankCountdownAndRewardsAndOpensItsStoreAndTiers()
        {
            // Four players: the player's 250 is second among 250, 400, 100 and 50.
            StartWithCupPoints(250, 400, 100, 50);
            // Live for an hour, ending in an hour, store closing in two hours.
            TournamentVO cup = Timed<TournamentVO>(CUP, -3600, 3600, 7200);
            Game.Run(1.1f);
            CampaignScreen screen = Open();
            Assert.Equal("Spring Cup", Text(screen, "LabelTournamentDetails"));
            // The tier starts as a loading text and changes only once the rank arrives, which Tick
            // waits for.
            Assert.Equal("Loading tier...", Text(screen, "LabelCurrentTierTitle"));
            Assert.Equal("Captain (top 50%)", Tick(screen, "LabelCurrentTierTitle"));
            Assert.Equal("tierTop50_rebel", screen.GetElement<UXSprite>("SpriteCurrentTierIcon").SpriteName);
            Assert.True(Shown(screen, "BtnViewTiers") && screen.GetElement<UXTexture>("TexturePvp").Enabled);
            // Two successive changes of the store countdown must each match the time to the cup's
            // end within a second.
            for (int tick = 0; tick < 2; tick++)
            {
                Assert.Contains(Tick(screen, "LabelStoreTimeCount"), Countdown("Ends in ", cup.End));
            }
            Assert.Equal("500 points", Text(screen, "LabelTournamentRewardCost1"));
            Assert.Equal("icoCrystals", screen.GetElement<UXSprite>("SpriteTournamentRewardImageItem1").SpriteName);
            UXSprite hero = screen.GetElement<UXSprite>("SpriteTournamentRewardImageItem3");
            Assert.IsType<GeometryControl>(hero.Tag);
            Assert.Equal("hero_rebel_captain_1", hero.Root.transform.GetChild(0).gameObject.name);
            // The second reward slot has no cost text.
            Assert.Null(Text(screen, "LabelTournamentRewardCost2"));
            CampaignStoreScreen store = Tap<CampaignStoreScreen>(screen, "BtnTournamentViewRewards");
            Assert.Equal("Spring Cup", Text(store, "LabelTitle"));
            // The store shows the player's own 250 points, not a rival's.
            Assert.Equal("250 points", Text(store, "LabelPoints"));
            Assert.Equal(2, store.GetElement<UXGrid>("GridStore").Count);
            // Closing the store brings back the same campaign screen instance.
            Assert.Same(screen, Tap<CampaignScreen>(store, "BtnClose"));
            TournamentTiersScreen tiers = Tap<TournamentTiersScreen>(screen, "BtnViewTiers");
            Assert.Equal("Captain (top 50%)", Text(tiers, "LabelPlayerTier"));
            Assert.Equal(4, tiers.GetElement<UXGrid>("GridTiers").Count);
        }

        [Fact]
        public void ALiveSpecOpShowsItsPanelAndItsButtonPlaysThePendingIntroWithTheScreenHidden()
        {
            Game.Start();
            // The cup and convoy started three seconds ago, ended two seconds ago, and their
            // stores closed one second ago, leaving the raid the only live event.
            Timed<TournamentVO>(CUP, -3, -2, -1);
            Timed<CampaignVO>(CONVOY, -3, -2, -1);
            Timed<CampaignVO>(RAID, -10, 3600, 7200);
            Game.Run(1.1f);
            CampaignScreen screen = Open();
            Assert.Equal("Outpost Raid", Text(screen, "LabelCampaignTitle"));
            Assert.Equal("120 points", Text(screen, "LabelCampaignProgress"));
            Assert.Equal("Begin", Text(screen, "LabelBtnEliteOpsAction"));
            Assert.True(Shown(screen, "ContainerJewelEliteOps"));
            Assert.Equal("300 points", Text(screen, "LabelRewardCost1"));
            Assert.Equal("900 points", Text(screen, "LabelRewardCost2"));
            Assert.IsType<GeometryControl>(screen.GetElement<UXSprite>("SpriteRewardImageItem2").Tag);
            // Tapping the action button leaves the campaign screen on top but hides it while the
            // intro plays.
            Assert.Same(screen, Tap<CampaignScreen>(screen, "BtnEliteOpsAction"));
            Assert.False(screen.Visible);
            Assert.Equal("Outpost Raid", Text(screen, "LabelSelectedCampaignTitle"));
            // The intro text is read from the instruction label found by path under the UX
            // camera's main anchor.
            GameObject line = Service.Get<CameraManager>().UXCamera.Camera.transform.Find("UXMainAnchor/LabelPlayerInstructions").gameObject;
            // After 3.2 seconds the intro line is showing and the screen is still hidden; after
            // three more seconds the screen is back.
            Game.Run(3.2f);
            Assert.Equal("Raid it before its walls are finished.", line.GetComponent<UILabel>().text);
            Assert.False(screen.Visible);
            Game.Run(3f);
            Assert.True(screen.Visible);
            CampaignController campaigns = Service.Get<CampaignController>();
            // Once the intro has played, the raid is marked as seen, the pending intro is cleared
            // and the new-mission flag is off.
            Assert.True(Service.Get<CurrentPlayer>().CampaignProgress.HasSeenIntro(RAID));
            Assert.Null(campaigns.PendingSpecOpIntro);
            Assert.False(campaigns.HasNewSpecOpMission);
        }

        [Fact]
        public void TheFeaturedPanelFollowsStateChangesCountsDownToAStartAndShowsComingSoonWithoutEvents()
        {
            Game.Start();
            Timed<TournamentVO>(CUP, -3, -2, -1);
            // The raid is live for two more seconds, with its store closing at the same moment;
            // the convoy begins four seconds from now.
            Timed<CampaignVO>(RAID, -10, 2, 2);
            CampaignVO convoy = Timed<CampaignVO>(CONVOY, 4, 3600, 7200);
            CampaignScreen screen = Open();
            Assert.Equal("300 points", Text(screen, "LabelRewardCost1"));
            // Waits for the title to change as the raid ends and the upcoming convoy becomes
            // featured.
            Assert.Equal("Desert Convoy", Tick(screen, "LabelCampaignTitle"));
            Assert.Contains(Text(screen, "LabelTimeCount"), Countdown("Begins in ", convoy.Start));
            // While the convoy is only upcoming, its action button stays hidden; the wait below
            // ends once the convoy starts.
            Assert.False(Shown(screen, "BtnEliteOpsAction"));
            Game.RunUntil(() => Shown(screen, "BtnEliteOpsAction"));
            Assert.Contains(Text(screen, "LabelTimeCount"), Countdown("Ends in ", convoy.End));
            Assert.Equal("450 points", Text(screen, "LabelRewardCost1"));
            // The convoy is moved into the past while the screen is open, so the screen falls back
            // to its placeholder with every event panel hidden.
            Timed<CampaignVO>(CONVOY, -3, -2, -1);
            Assert.Equal("Elite Ops", Tick(screen, "LabelCampaignTitle"));
            Assert.Equal("Coming soon", Text(screen, "LabelCampaignProgress"));
            Assert.False(Shown(screen, "BtnEliteOpsAction") || Shown(screen, "TournamentSelection") || Shown(screen, "LimitedTimeReward"));
        }

        [Fact]
        public void AClosingTournamentShowsThePointsThatRedeemingRecalculates()
        {
            StartWithCupPoints(250);
            // Ended ten seconds ago with its store open for another hour, so the cup is closing
            // rather than live.
            TournamentVO cup = Timed<TournamentVO>(CUP, -7200, -10, 3600);
            Game.Run(1.1f);
            CampaignScreen screen = Open();
            Assert.Equal("40 points", Text(screen, "LabelCampaignPointsRewarded"));
            Assert.Contains(Text(screen, "LabelStoreTimeCount"), Countdown("Store closes in ", cup.StoreEnd));
            // The redeem events are sent directly. Redeeming switches the points label to a
            // placeholder, and redeemed shows the player's 250 points and clears the ended-notice
            // flag.
            Service.Get<EventManager>().SendEvent(EventId.TournamentRedeeming, null);
            Assert.Equal("Calculating...", Text(screen, "LabelCampaignPointsRewarded"));
            TournamentController tournaments = Service.Get<TournamentController>();
            Game.RunUntil(() => tournaments.NeedNotifyTournamentEnded);
            Service.Get<EventManager>().SendEvent(EventId.TournamentRedeemed, null);
            Assert.Equal("250 points", Text(screen, "LabelCampaignPointsRewarded"));
            Assert.False(tournaments.NeedNotifyTournamentEnded);
            Assert.IsType<CampaignStoreScreen>(Tap<CampaignStoreScreen>(screen, "BtnShop"));
        }

        [Fact]
        public void TimedEventStatesFollowTheServerClockAndTheFeaturedEventIsLiveThenClosingThenUpcoming()
        {
            Game.Start();
            // Starts in 5, ends in 10, store closes in 20. Upcoming counts its remaining seconds
            // to the start, so the count is 5.
            CampaignVO raid = Timed<CampaignVO>(RAID, 5, 10, 20);
            Assert.Equal(TimedEventState.Upcoming, TimedEventUtils.GetState(raid));
            Assert.Equal(5, TimedEventUtils.GetSecondsRemaining(raid));
            // Once started, remaining seconds count to End (10) and store seconds to StoreEnd
            // (20).
            Timed<CampaignVO>(RAID, 0, 10, 20);
            Assert.Equal(TimedEventState.Live, TimedEventUtils.GetState(raid));
            Assert.Equal(10, TimedEventUtils.GetSecondsRemaining(raid));
            Assert.Equal(20, TimedEventUtils.GetStoreSecondsRemaining(raid));
            // With End equal to now, the event is already closing while its store is open; once
            // StoreEnd reaches now it is hidden.
            Timed<CampaignVO>(RAID, -10, 0, 20);
            Assert.Equal(TimedEventState.Closing, TimedEventUtils.GetState(raid));
            Timed<CampaignVO>(RAID, -20, -10, 0);
            Assert.Equal(TimedEventState.Hidden, TimedEventUtils.GetState(raid));
            Assert.Equal(TimedEventState.Invalid, TimedEventUtils.GetState(null));
            // All three events ended with their stores closed, so nothing is active.
            Timed<CampaignVO>(CONVOY, -20, -10, 0);
            Timed<TournamentVO>(CUP, -20, -10, 0);
            Assert.Null(TimedEventUtils.GetActiveTimedEvent());
            Timed<CampaignVO>(CONVOY, 5, 10, 20);
            // The upcoming convoy loses to the closing raid; the live cup then beats the closing
            // raid. With the cup and convoy both live, the convoy is returned; it ends at 50
            // seconds against the cup's 100.
            Assert.Same(Timed<CampaignVO>(RAID, -10, -5, 20), TimedEventUtils.GetActiveTimedEvent());
            Assert.Same(Timed<TournamentVO>(CUP, -5, 100, 200), TimedEventUtils.GetActiveTimedEvent());
            Assert.Same(Timed<CampaignVO>(CONVOY, -5, 50, 60), TimedEventUtils.GetActiveTimedEvent());
        }
    }
}
