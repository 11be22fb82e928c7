/*
 * Drives the squad screens through their UI. Helpers open a screen, tap elements by sending
 * OnClick and running a frame, and read the squad grid's rows by their name labels. Each test
 * first sets up the server with the SquadTests helpers Reset, NewSquad and As, then starts the
 * game. It then taps through one flow: featured squads and search, squad info and joining,
 * applying, squad chat and leaderboards, the squad building, troop requests or friends. Checks
 * cover what the screens show, which sounds play, and what the server's player and guild records
 * hold afterwards. Game.RunUntil waits wherever a server reply has to arrive first.
 */
using System.Collections.Generic;
using Net.RichardLord.Ash.Core;
using StaRTS.Audio;
using StaRTS.Main.Controllers;
using StaRTS.Main.Models.Commands.Squad;
using StaRTS.Main.Models.Squad;
using StaRTS.Main.Models.Squad.SquadEntities;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Main.Views.UX.Screens;
using StaRTS.Utils;
using StaRTS.Utils.Core;
using UnityEngine;
using Xunit;
using static StaRTS.Tests.SquadTests;

namespace StaRTS.Tests
{
    public class SquadScreensTests
    {
        private static T Top<T>() where T : ScreenBase
        {
            // Two frames give a screen that was just opened time to load before it is looked up.
            Game.Run(Game.Frame * 2);
            return Service.Get<ScreenController>().GetHighestLevelScreen<T>();
        }

        private static void Tap(UXElement element)
        {
            // Sends OnClick to the element's root as a click would, then runs one frame so the
            // handler's effects can be seen.
            UICamera.Notify(element.Root, "OnClick");
            Game.Run(Game.Frame);
        }

        /// <summary>
        /// Looks the element up by name in the given screen or layout before tapping it.
        /// </summary>
        private static void Tap(UXFactory layout, string name) => Tap(layout.GetElement<UXElement>(name));

        private static UXGrid Grid(UXFactory screen) => screen.GetElement<UXGrid>("SquadGrid");

        /// <summary>The names on the rows of the list, the Facebook row left out.</summary>
        private static List<string> Rows(UXFactory screen)
        {
            List<string> names = new List<string>();
            UXGrid grid = Grid(screen);
            // Rows without a LabelName label are skipped, so the result can be shorter than
            // grid.Count.
            for (int i = 0; i < grid.Count; i++)
            {
                UXLabel name = grid.GetSubElement<UXLabel>(grid.GetItem(i).Root.name, "LabelName");
                if (name != null)
                {
                    names.Add(name.Text);
                }
            }
            return names;
        }

        /// <summary>
        /// Returns the root name of the first row whose name label reads name, or null if none
        /// does; Tap and GetSubElement take that root name to reach the row.
        /// </summary>
        private static string Row(UXFactory screen, string name)
        {
            UXGrid grid = Grid(screen);
            for (int i = 0; i < grid.Count; i++)
            {
                UXLabel label = grid.GetSubElement<UXLabel>(grid.GetItem(i).Root.name, "LabelName");
                if (label != null && label.Text == name)
                {
                    return grid.GetItem(i).Root.name;
                }
            }
            return null;
        }

        /// <summary>
        /// Checks whether the named sound is playing in the effect category.
        /// </summary>
        private static bool Playing(string sound) => Service.Get<IAudioManager>().IsPlaying(AudioCategory.Effect, sound);

        [Fact]
        public void WithoutASquadThePanelListsFeaturedSquadsSearchesAndFiltersByFaction()
        {
            StartWithFeaturedSquads();
            Manager.OpenSquadPanel();
            SquadJoinScreen screen = Top<SquadJoinScreen>();
            // Of the four squads StartWithFeaturedSquads makes, only Alpha and Bravo, which are
            // both open and rebel, are featured.
            Assert.Equal(new[] { "Alpha", "Bravo" }, Rows(screen));
            Tap(screen, "TabSearch");
            Assert.True(Playing("sfx_button_squad_select"));
            // 'l' matches Delta, Alpha and Closed but not Bravo; the expected order below follows
            // their owners' scores of 900, 300 and 0.
            screen.GetElement<UXInput>("InputSearch").Text = "l";
            Tap(screen, "BtnSearch");
            Game.RunUntil(() => Rows(screen).Count == 3);
            Assert.Equal(new[] { "Delta", "Alpha", "Closed" }, Rows(screen));
            Tap(screen, "BtnRebel");
            // The rebel toggle hides Delta, the one empire squad.
            Assert.Equal(new[] { "Alpha", "Closed" }, Rows(screen));
        }

        /// <summary>
        /// Opens the panel, searches for the term on the search tab and waits until the reply fills
        /// at least one row.
        /// </summary>
        private static SquadJoinScreen Searched(string term)
        {
            Manager.OpenSquadPanel();
            SquadJoinScreen screen = Top<SquadJoinScreen>();
            Tap(screen, "TabSearch");
            screen.GetElement<UXInput>("InputSearch").Text = term;
            Tap(screen, "BtnSearch");
            Game.RunUntil(() => Rows(screen).Count > 0);
            return screen;
        }

        [Fact]
        public void ASquadsInfoShowsItsMembersAndJoinJoinsAnOpenSquad()
        {
            Reset("a:Rebel:300", "b:Rebel:100");
            string alpha = NewSquad("a", "Alpha", true);
            // b joins Alpha straight through the server before the game starts, so Alpha already
            // has two members.
            As("b", "guild.join", "{'guildId':'" + alpha + "'}");
            Game.Start();
            Game.Run(1.1f);
            SquadJoinScreen screen = Searched("Alpha");
            string row = Row(screen, "Alpha");
            UXGrid grid = Grid(screen);
            // The row's primary button stays hidden until the row is tapped.
            Assert.False(grid.GetSubElement<UXButton>(row, "BtnPrimary").Visible);
            Tap(screen, row);
            Assert.True(Playing("sfx_button_more_info"));
            // The secondary button opens the squad info pane, which then loads the member list
            // from the server.
            Tap(grid.GetSubElement<UXButton>(row, "BtnSecondary"));
            Assert.True(screen.GetElement<UXElement>("ContainerSquadInfo").Visible);
            UXGrid members = screen.GetElement<UXGrid>("SquadInfoGrid");
            Game.RunUntil(() => members.Count == 2);
            Assert.Equal("Alpha", screen.GetElement<UXLabel>("LabelSquadNameTop").Text);
            // b joined after the owner, so b is the second member row.
            Assert.Equal("b", members.GetSubElement<UXLabel>("member_2", "LabelSquadInfoMemberName").Text);
            Tap(screen, "BtnJoinSquad");
            Game.RunUntil(() => Me.Squad != null);
            // One more frame lets the panel close after the join has been recorded.
            Game.Run(Game.Frame);
            Assert.Equal(alpha, Me.Squad.SquadID);
            // No screen is left open once the join has succeeded.
            Assert.Null(Service.Get<ScreenController>().GetHighestLevelScreen<ScreenBase>());
        }
    
        [Fact]
        public void AFailedJoinCanBeTriedAgainAndAClosedSquadTakesAnApplication()
        {
            Reset("a:Rebel:300", "c:Rebel:0");
            string alpha = NewSquad("a", "Alpha", true);
            string closed = NewSquad("c", "Closed", false);
            Game.Start();
            Game.Run(1.1f);
            SquadJoinScreen screen = Searched("l");
            UXGrid grid = Grid(screen);
            // Alpha is closed on the server after the search showed it as open, so the client
            // still offers Join and the server refuses it.
            Server.Guilds.Squads[alpha]["open"] = false;
            Tap(screen, Row(screen, "Alpha"));
            UXButton join = grid.GetSubElement<UXButton>(Row(screen, "Alpha"), "BtnPrimary");
            Tap(join);
            Assert.True(Playing("sfx_button_next"));
            Game.RunUntil(() => Service.Get<ScreenController>().GetHighestLevelScreen<AlertScreen>() != null);
            Assert.Equal(Service.Get<Lang>().Get("GUILD_IS_NOT_OPEN_ENROLLMENT"), Top<AlertScreen>().GetElement<UXLabel>("LabelBody").Text);
            // The join button is enabled again after the refusal, so the join can be tried again.
            Assert.True(join.Enabled);
            Tap(screen, Row(screen, "Closed"));
            // For a closed squad the primary button opens the application screen instead of
            // joining.
            Tap(grid.GetSubElement<UXButton>(Row(screen, "Closed"), "BtnPrimary"));
            SquadJoinRequestScreen request = Top<SquadJoinRequestScreen>();
            request.GetElement<UXInput>("InputRequest").Text = "let me in";
            Tap(request, "BtnSend");
            // The request screen unloads once the server has answered.
            Game.RunUntil(() => !request.IsLoaded());
            // The message is stored under player-1, the started game's player, in the closed
            // squad's requests.
            Assert.Equal("let me in", (string)Server.Guilds.Squads[closed]["requests"]["player-1"]);
        }
    
        [Fact]
        public void InASquadThePanelOpensOnTheChatWhosePostsReachTheOthersAndTheLeaderboardTabsList()
        {
            Reset("ann:Rebel:900", "emp:Empire:100");
            // emp's squad gives the squads tab a second entry.
            NewSquad("emp", "Empire", true);
            Game.Start();
            Game.Run(1.1f);
            // The squad is created with no callbacks, so the test waits on Me.Squad instead.
            SquadCommandHandler.CreateSquad(null, null, true, "0", "i", "Wolves", "");
            Game.RunUntil(() => Me.Squad != null);
            // ann joins after the squad is made, so her join is the first chat entry and the
            // player's post is the second.
            As("ann", "guild.join", "{'guildId':'" + Me.Squad.SquadID + "'}");
            Manager.OpenSquadPanel();
            SquadScreen screen = Top<SquadScreen>();
            // When the player is in a squad, the panel opens as SquadScreen with the chat tab
            // selected.
            Assert.True(screen.GetElement<UXCheckbox>("TabChat").Selected);
            screen.GetElement<UXInput>("InputChat").Text = "hello squad";
            Tap(screen, "BtnSend");
            Assert.True(Playing("sfx_button_squad_chat"));
            UXGrid chat = screen.GetElement<UXGrid>("ChatGrid");
            Game.RunUntil(() => chat.Count == 2);
            Assert.Equal(new[] { "ann", "Commander" }, new[] { chat.GetSubElement<UXLabel>("chat_0", "LabelChatName").Text, chat.GetSubElement<UXLabel>("chat_1", "LabelChatName").Text });
            Assert.Equal("hello squad", chat.GetSubElement<UXLabel>("chat_1", "LabelChatMessage").Text);
            // The post must also be among what ChatTests.PollAs returns for ann and the squad ID.
            Assert.Contains(ChatTests.PollAs("ann", Me.Squad.SquadID), c => c.Message == "hello squad");
            Tap(screen, "TabSquads");
            Game.RunUntil(() => Rows(screen).Count == 2);
            // The squads tab lists both squads, with Wolves first.
            Assert.Equal(new[] { "Wolves", "Empire" }, Rows(screen));
            Tap(screen, "TabLeaders");
            Game.RunUntil(() => Rows(screen).Count == 3);
            // The leaders tab lists all three players; the friends tab below shows only the
            // player's own row.
            Assert.Equal(new[] { "Commander", "ann", "emp" }, Rows(screen));
            Tap(screen, "TabLBFriends");
            Game.RunUntil(() => Rows(screen).Count == 1);
            Assert.Equal(new[] { "Commander" }, Rows(screen));
        }
    
        [Fact]
        public void TheFirstSquadBuildingVisitWithoutASquadShowsTheIntroOnceThenTheBuildingLeadsToTheSquads()
        {
            // No other players and no squad, which is what makes the intro appear on the first
            // visit.
            Reset();
            Game.Start();
            Game.Run(1.1f);
            Entity center = BuildingUpgradeTests.Building("rebelSquadCenter1");
            Manager.OpenSquadBuildingInfoScreen(center);
            SquadIntroScreen intro = Top<SquadIntroScreen>();
            Assert.Equal("Squads", intro.GetElement<UXLabel>("LabelTitle").Text);
            // Opening the intro writes SquadIntroViewed to the player's prefs on the server, and
            // the second visit depends on it.
            Game.RunUntil(() => Server.Players["player-1"]["prefs"] != null);
            Assert.Equal("1", (string)Server.Players["player-1"]["prefs"]["SquadIntroViewed"]);
            Tap(intro, "BtnClose");
            // The second visit skips the intro and opens the building screen.
            Manager.OpenSquadBuildingInfoScreen(center);
            SquadBuildingScreen screen = Top<SquadBuildingScreen>();
            Assert.Equal("Squad Center (Level 1)", screen.GetElement<UXLabel>("LabelSquadBuildingHeader").Text);
            // No troops have been donated, so 0 of the center's 10 places are used.
            Assert.Equal("0/10", screen.GetElement<UXLabel>("LabelpBar2Current").Text);
            // Without a squad the request button is hidden.
            Assert.False(screen.GetElement<UXButton>("BtnRequestTroops").Visible);
            Tap(screen, "BtnJoinSquad");
            Assert.IsType<SquadJoinScreen>(Top<ScreenBase>());
        }

        [Fact]
        public void RequestTroopsReachesTheSquadRestartsTheThrottleAndThenCostsCrystals()
        {
            Reset("ann:Rebel:0");
            Game.Start();
            Game.Run(1.1f);
            SquadCommandHandler.CreateSquad(null, null, true, "0", "i", "Wolves", "");
            Game.RunUntil(() => Me.Squad != null);
            // Three scouts are set on the manager directly, with no server donation, for the
            // screen to show.
            Manager.SquadTroops = new List<TroopDonateVO> { new TroopDonateVO { TroopID = "troopRebelScout1", Amount = 3 } };
            Manager.OpenSquadBuildingInfoScreen(BuildingUpgradeTests.Building("rebelSquadCenter1"));
            SquadBuildingScreen screen = Top<SquadBuildingScreen>();
            Assert.Equal("3/10", screen.GetElement<UXLabel>("LabelpBar2Current").Text);
            Assert.Equal("x3", screen.GetElement<UXGrid>("SquadDonationsGrid").GetSubElement<UXLabel>("troops_troopRebelScout1", "LabelSquadItemCount").Text);
            // No cost is shown while a request is still free.
            Assert.False(screen.GetElement<UXElement>("Cost").Visible);
            Tap(screen, "BtnRequestTroops");
            SquadTroopRequestScreen request = Top<SquadTroopRequestScreen>();
            request.GetElement<UXInput>("InputRequest").Text = "need troops";
            Tap(request, "BtnSend");
            Game.RunUntil(() => !request.IsLoaded());
            // The first request reaches the server record and appears as the newest notification,
            // with its message.
            Assert.NotNull(Server.Players["player-1"]["troopRequest"]);
            Assert.Equal("need troops", Manager.NotificationList[Manager.NotificationList.Count - 1].Message);
            // Sending restarts the throttle, so a further request now shows a cost.
            Assert.False(Manager.CanSendTroopRequest());
            Assert.True(screen.GetElement<UXElement>("Cost").Visible);
            int crystals = Me.CurrentCrystalsAmount;
            Tap(screen, "BtnRequestTroops");
            request = Top<SquadTroopRequestScreen>();
            // While the throttle runs, the request screen asks 20 crystals to send at once.
            Assert.Equal("20", request.GetElement<UXLabel>("CostLabel").Text);
            Tap(request, "BtnSend");
            Assert.True(Playing("sfx_button_usecredits"));
            Game.RunUntil(() => !request.IsLoaded());
            // The local crystal amount and the server's stored crystals both drop by those 20.
            Assert.Equal(crystals - 20, Me.CurrentCrystalsAmount);
            Assert.Equal(crystals - 20, (int)Server.Players["player-1"]["inventory"]["storage"]["crystals"]["amount"]);
        }
    
        /// <summary>
        /// Builds a squad whose ID and name are both name, with the given score and faction.
        /// </summary>
        private static SquadEntity Squad(string name, int score, FactionType faction) => new SquadEntity { SquadID = name, SquadName = name, BattleScore = score, Faction = faction };

        [Fact]
        public void EachTabShowsItsListTheFactionTogglesFilterAndTheBest100AreKept()
        {
            Reset();
            Game.Start();
            // Waits for the featured squads the game pulls on start, so that pull does not
            // overwrite the lists set below.
            Game.RunUntil(() => Manager.FeaturedSquadDetailsIn);
            List<SquadEntity> featured = new List<SquadEntity>();
            // 130 rebel squads, f130 down to f1, scored 130 down to 1.
            for (int i = 130; i > 0; i--)
            {
                featured.Add(Squad("f" + i, i, FactionType.Rebel));
            }
            Manager.FeaturedSquadList = featured;
            Manager.SearchedSquadList = new List<SquadEntity> { Squad("e", 5, FactionType.Empire), Squad("r", 3, FactionType.Rebel), Squad("n", 1, FactionType.Neutral) };
            Manager.OpenSquadPanel();
            SquadJoinScreen screen = Top<SquadJoinScreen>();
            List<string> rows = Rows(screen);
            // Opening the panel cuts the same list object to its 100 best, still led by f130,
            // while the grid shows 99 named rows.
            Assert.Equal(new object[] { 99, "f130", 100, "f130" }, new object[] { rows.Count, rows[0], featured.Count, featured[0].SquadName });
            Tap(screen, "TabSearch");
            // Search results appear in the order given and are unfiltered at first.
            Assert.Equal(new[] { "e", "r", "n" }, Rows(screen));
            Tap(screen, "BtnEmpire");
            Assert.Equal(new[] { "e" }, Rows(screen));
            Tap(screen, "BtnRebel");
            Assert.Equal(new[] { "r" }, Rows(screen));
            // Only Both brings back n, which is neither empire nor rebel.
            Tap(screen, "BtnBoth");
            Assert.Equal(3, Rows(screen).Count);
            Tap(screen, "TabFriends");
            // The friends tab has one named row, the player's own.
            Game.RunUntil(() => Rows(screen).Count == 1);
            string me = Row(screen, "Commander");
            // The player's own row labels its primary button with the info text instead of join.
            Assert.Equal(Service.Get<Lang>().Get("context_Info"), Grid(screen).GetSubElement<UXLabel>(me, "LabelBtnPrimary").Text);
            Tap(screen, me);
            // Tapping the row reveals that button.
            Assert.True(Grid(screen).GetSubElement<UXButton>(me, "BtnPrimary").Visible);
        }
    
        [Fact]
        public void ConnectingToFacebookDropsTheConnectRowAndListsTheFriends()
        {
            Reset("ann:Rebel:700", "bob:Rebel:900");
            Game.Start();
            Game.RunUntil(() => Manager.FeaturedSquadDetailsIn);
            Manager.OpenSquadPanel();
            SquadJoinScreen screen = Top<SquadJoinScreen>();
            Tap(screen, "TabFriends");
            // Before connecting there is one named row, the player's own; the connect row has no
            // name label.
            Game.RunUntil(() => Rows(screen).Count == 1);
            FB.SetDeviceAccount("fb-1", "ann");
            try
            {
                // squad_1 is the row that holds the connect button.
                Tap(Grid(screen).GetSubElement<UXButton>("squad_1", "BtnConnect"));
                Assert.True(Playing("sfx_button_facebook"));
                Game.RunUntil(() => Rows(screen).Count == 2);
                // After connecting, ann is listed and the grid count equals the named rows, so the
                // connect row is gone; bob is not among them.
                Assert.Equal(new[] { "Commander", "ann" }, Rows(screen));
                Assert.Equal(2, Grid(screen).Count);
            }
            finally
            {
                FB.SetDeviceAccount(null);
            }
        }
    }
}
