/*
 * Tests the squad commands and the squad manager's own bookkeeping against a running game server.
 * Reset rebuilds the server's guild and player tables from 'id:faction:score' specs. As posts a
 * command to the server as any player, and NewSquad uses it to create a squad for an owner. Play
 * starts the game and can create the player's squad Wolves. Send runs one SquadCommandHandler call
 * until its success or failure callback fires, then removes those callbacks, and Fails also checks
 * the alert text that ShowAlertByType puts up. The last tests feed hand-built JSON to responses
 * and notifications to check parsing, tallies and defaults without a server round trip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using StandIn;
using StaRTS.Chat;
using StaRTS.Chat.Consts;
using StaRTS.Externals.Manimal;
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Controllers;
using StaRTS.Main.Models;
using StaRTS.Main.Models.Commands.Squad;
using StaRTS.Main.Models.Commands.Squad.Requests;
using StaRTS.Main.Models.Commands.Squad.Responses;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.Player.Misc;
using StaRTS.Main.Models.Squad;
using StaRTS.Main.Models.Squad.SquadEntities;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Main.Views.UX.Screens;
using StaRTS.Utils;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;
using Xunit;
using static StaRTS.Main.Models.Commands.Squad.CommandType;
using static StaRTS.Main.Models.Commands.Squad.SquadCommandHandler;
using Fail = StaRTS.Main.Models.Commands.Squad.SquadCommandHandler.OnFailureCallback;
using Ok = StaRTS.Main.Models.Commands.Squad.SquadCommandHandler.OnSuccessCallback;

namespace StaRTS.Tests
{
    public class SquadTests
    {
        internal static GameServer Server => Game.Server;

        internal static CurrentPlayer Me => Service.Get<CurrentPlayer>();

        /// <summary>
        /// The service is registered as ISquadManager; the tests use it as the concrete
        /// SquadManager.
        /// </summary>
        internal static SquadManager Manager => (SquadManager)Service.Get<ISquadManager>();

        private static List<SquadNotificationEntity> Notifs => Manager.NotificationList;

        /// <summary>
        /// A spec such as 'a:Rebel:300' gives player a the faction Rebel, a score of 300 and a
        /// level-1 rebelSquadCenter. player-1 is made again on every call, with no spec.
        /// </summary>
        internal static void Reset(params string[] players)
        {
            // The lock on the players table keeps the clearing and refilling from interleaving
            // with other code that locks the same table.
            lock (Server.Players)
            {
                Server.Guilds.Squads.Clear();
                Server.Guilds.Battles.Clear();
                Server.Players.Clear();
                Server.Player("player-1");
                foreach (string player in players)
                {
                    string[] p = player.Split(':');
                    JsonObject record = Server.Player(p[0]);
                    record["faction"] = p[1];
                    // A score that is not a whole number makes int.Parse throw.
                    record["score"] = int.Parse(p[2]);
                    record["buildings"] = new JsonObject { ["rebelSquadCenter"] = 1 };
                }
            }
        }

        private static void Play(bool ownSquad = true)
        {
            Game.Start();
            Game.Run(1.1f);
            if (ownSquad)
            {
                // Creates the open squad Wolves with minimum score '0', symbol 'i' and an empty
                // description, then waits for the reply.
                Send(Create, (o, f) => CreateSquad(o, f, true, "0", "i", "Wolves", ""));
            }
        }

        /// <summary>
        /// Lets JSON be written with single quotes inside C# strings: each ' becomes ".
        /// </summary>
        internal static string Q(string json) => json.Replace('\'', '"');

        internal static uint As(string id, string action, string args = "{}")
        {
            JsonObject arguments = JsonNode.Parse(Q(args)).AsObject();
            // A playerId already given in the arguments is kept, as when guild.join.accept names
            // the accepted player; otherwise the sender's ID is used.
            arguments["playerId"] = (string)arguments["playerId"] ?? id;
            // A batch of one command with requestId 1, posted to the address in STARTS_SERVER_URL
            // with "batch" appended.
            JsonObject batch = new JsonObject { ["playerId"] = id, ["commands"] = new JsonArray(new JsonObject { ["action"] = action, ["requestId"] = 1, ["args"] = arguments }) };
            using (HttpClient http = new HttpClient())
            {
                // Blocks on the HTTP call, so the server's state has already changed when As
                // returns.
                string reply = http.PostAsync(Environment.GetEnvironmentVariable("STARTS_SERVER_URL") + "batch", new StringContent(batch.ToJsonString())).Result.Content.ReadAsStringAsync().Result;
                // Only the status of the first reply entry is returned; 0 means success.
                return (uint)JsonNode.Parse(reply)["data"][0]["status"];
            }
        }

        /// <summary>Three open squads (two rebel, one empire) and a closed one, then the game with its featured squads in.</summary>
        internal static void StartWithFeaturedSquads()
        {
            Reset("a:Rebel:300", "b:Rebel:100", "c:Rebel:0", "e:Empire:900");
            NewSquad("a", "Alpha", true);
            NewSquad("b", "Bravo", true);
            NewSquad("c", "Closed", false);
            NewSquad("e", "Delta", true);
            Game.Start();
            Game.RunUntil(() => Manager.FeaturedSquadDetailsIn);
        }

        internal static string NewSquad(string owner, string name, bool open)
        {
            // The minimum score at enrollment is 0, and the create must succeed.
            Assert.Equal(0u, As(owner, "guild.create", "{'name':'" + name + "','minScoreAtEnrollment':0,'openEnrollment':" + (open ? "true}" : "false}")));
            // The new squad's ID is read back through the server's record of its owner.
            return (string)Server.Guilds.Squad(Server.Players[owner])["id"];
        }

        /// <summary>
        /// Returns the response object on success or the uint status on failure. The failure path
        /// also shows the alert for type, which Fails then reads.
        /// </summary>
        private static object Send(CommandType type, Action<Ok, Fail> send)
        {
            object result = null;
            Ok ok = (response, cookie) => result = response;
            Fail fail = (status, cookie) =>
            {
                result = status;
                ShowAlertByType(status, type);
            };
            send(ok, fail);
            // RunUntil waits until either callback has set result.
            Game.RunUntil(() => result != null);
            RemoveDelegates(ok, fail, type);
            return result;
        }

        private static string Alert()
        {
            // One frame lets the alert screen open before its body text is read.
            Game.Run(Game.Frame);
            return Service.Get<ScreenController>().GetHighestLevelScreen<AlertScreen>().GetElement<UXLabel>("LabelBody").Text;
        }

        private static void Fails(uint status, string key, CommandType type, Action<Ok, Fail> send)
        {
            Assert.Equal(status, Send(type, send));
            // The alert must show the localized text for key.
            Assert.Equal(Service.Get<Lang>().Get(key), Alert());
        }

        private static void Poll(Func<bool> until)
        {
            // Asks the manager for notifications since time 0, then runs frames until the
            // condition holds.
            Manager.GetSquadNotification(0u, null);
            Game.RunUntil(until);
        }

        /// <summary>
        /// Parses with the game's own JsonParser, which gives the objects its FromObject methods
        /// take.
        /// </summary>
        private static object Parse(string json) => new JsonParser(Q(json)).Parse();

        private static SquadNotificationEntity Notif(string id, string player, string type, uint date, string data = "null")
        {
            return (SquadNotificationEntity)new SquadNotificationEntity().FromObject(Parse("{'id':'" + id + "','playerId':'" + player + "','type':'" + type + "','date':" + date + ",'data':" + data + "}"));
        }

        private static List<TroopDonateVO> Troops(params object[] uidsAndAmounts)
        {
            List<TroopDonateVO> troops = new List<TroopDonateVO>();
            // Arguments alternate troop ID and amount, so ("troopA", 3, "troopB", 1) gives two
            // entries; an odd count reads past the end and throws.
            for (int i = 0; i < uidsAndAmounts.Length; i += 2)
            {
                troops.Add(new TroopDonateVO { TroopID = (string)uidsAndAmounts[i], Amount = (int)uidsAndAmounts[i + 1] });
            }
            return troops;
        }

        /// <summary>
        /// Defers the donation so that Send and Fails can pass in their own callbacks.
        /// </summary>
        private static Action<Ok, Fail> Donate(string to, params object[] troops) => (o, f) => TroopDonate(o, f, Troops(troops), to);

        [Fact]
        public void CreateAndEditAlertOnATakenNameOrTooHighAScoreAndPulledDetailsAreReused()
        {
            Reset("rival:Rebel:0");
            // Rogues is created before the player starts, so its name is already taken.
            string rivals = NewSquad("rival", "Rogues", false);
            Play(false);
            // 'rogues' clashes with 'Rogues', so names are compared without regard to case.
            Fails(Guilds.NameTaken, "GUILD_NAME_ALREADY_TAKEN", Create, (o, f) => CreateSquad(o, f, true, "0", "i", "rogues", ""));
            // A minimum score of 2000 is refused as too high.
            Fails(Guilds.ScoreTooLow, "GUILD_SCORE_REQUIREMENT_NOT_MET", Create, (o, f) => CreateSquad(o, f, true, "2000", "i", "Wolves", ""));
            Send(Create, (o, f) => CreateSquad(o, f, true, "100", "i", "Wolves & co", "Our words"));
            SquadEntity own = Me.Squad;
            // From the arguments: open gives InviteType 1 and '100' gives RequiredTrophies 100;
            // the creator is the owner and the only member.
            Assert.Equal(new object[] { "Wolves & co", "Our words", SquadRole.Owner, 1, 100, 1 }, new object[] { own.SquadName, own.Description, own.CurrentPlayerRole, own.InviteType, own.RequiredTrophies, own.UserList.Count });
            // Editing applies the same score check as creating.
            Fails(Guilds.ScoreTooLow, "GUILD_SCORE_REQUIREMENT_NOT_MET", Edit, (o, f) => EditSquad(o, f, false, "2000", "i2", "x"));
            Send(Edit, (o, f) => EditSquad(o, f, false, "200", "i2", "New words"));
            Send(Details, (o, f) => GetSquadDetails(o, f));
            // Pulling the details after the edit updates the same SquadEntity. Editing to closed
            // gives InviteType 0.
            Assert.Equal(new object[] { own, "New words", "i2", 200, 0 }, new object[] { Me.Squad, own.Description, own.Symbol, own.RequiredTrophies, own.InviteType });
            // Public details of another squad come back as a separate SquadEntity, with its owner
            // as the first member.
            SquadEntity rogues = ((SquadDetailsResponse)Send(PublicDetails, (o, f) => Manager.PullSquadDetails(o, f, rivals, false))).SquadEnt;
            Assert.Equal("Rogues:rival", rogues.SquadName + ":" + rogues.UserList[0].MemberID);
            List<SquadEntity> heard = new List<SquadEntity>();
            // Details that have already been pulled are answered without running any frames: both
            // callbacks are heard at once and hand back the same entities as before.
            Manager.PullSquadDetails((response, cookie) => heard.Add(((SquadDetailsResponse)response).SquadEnt), null, rivals, false);
            Manager.PullSquadDetails((response, cookie) => heard.Add(((SquadDetailsResponse)response).SquadEnt), null, own.SquadID, true);
            Assert.Equal(new[] { rogues, own }, heard);
        }

        [Fact]
        public void FeaturedSquadsArriveOncePerPullAndSearchFindsByName()
        {
            StartWithFeaturedSquads();
            Assert.Equal(new[] { "Alpha", "Bravo" }, Manager.FeaturedSquadList.ConvertAll(s => s.SquadName));
            int ready = 0;
            // Counts FeaturedDetailsDelegate calls; each pull must raise it exactly once.
            Manager.FeaturedDetailsDelegate += () => ready++;
            for (int i = 1; i <= 2; i++)
            {
                Manager.PullFeaturedSquadsDetails();
                // Waits for at least i calls, then the assertion rules out more.
                Game.RunUntil(() => ready >= i);
                Assert.Equal(i, ready);
            }
            // 'LTA' finds Delta, so search matches part of a name regardless of case.
            Send(Search, (o, f) => SearchSquadByName(o, f, "LTA"));
            Assert.Equal("Delta", Assert.Single(Manager.SearchedSquadList).SquadName);
        }

        [Fact]
        public void LeaderboardsFillTheListsAndRefreshAfterAJoin()
        {
            Reset("a:Rebel:300", "b:Empire:2000", "c:Rebel:50");
            string alpha = NewSquad("a", "Alpha", true);
            NewSquad("b", "Bravo", true);
            // c's 40 tournament points make it the only entry on the tournament board.
            As("c", "cheats.setTournamentPoints", "{'tournamentUid':'t1','points':40}");
            Play(false);
            LeaderboardController boards = Service.Get<LeaderboardController>();
            PlayerIdRequest me = new PlayerIdRequest { PlayerId = Me.PlayerId };
            ServerAPI api = Service.Get<ServerAPI>();
            // Each leaderboard command is sent with Sync and fills its own list on the
            // LeaderboardController.
            api.Sync(new GetLeaderboardSquadsCommand(me));
            api.Sync(new GetLeaderboardPlayersCommand(me));
            api.Sync(new GetTournamentLeaderboardPlayersCommand(me));
            // Friends are passed as a comma-separated list of IDs; the player also appears on the
            // friends board.
            api.Sync(new GetLeaderboardFriendsCommand(new FriendLBIDRequest { PlayerId = Me.PlayerId, FriendIDs = "c,b" }));
            Game.RunUntil(() => boards.Squads.List.Count == 2 && boards.Leaders.List.Count == 4 && boards.Friends.List.Count == 3 && boards.TournamentLeaders.List.Count == 1);
            Assert.Equal(new[] { "Bravo", "Alpha" }, boards.Squads.List.ConvertAll(s => s.SquadName));
            // Expected order: leaders b, player-1, a, c; friends b, player-1, c; tournament c
            // alone. The three boards are joined with '|'.
            Assert.Equal("b player-1 a c|b player-1 c|c", string.Join("|", new[] { boards.Leaders, boards.Friends, boards.TournamentLeaders }.Select(b => string.Join(" ", b.List.ConvertAll(p => p.PlayerID)))));
            // Joining Alpha must make the leaders and friends boards refresh with the player's new
            // squad ID.
            Send(Join, (o, f) => JoinSquad(o, f, alpha));
            Game.RunUntil(() => boards.Leaders.List.Exists(p => p.PlayerID == Me.PlayerId && p.SquadID == alpha) && boards.Friends.List.Count == 3);
            Assert.Equal(alpha, boards.Friends.List.Find(p => p.PlayerID == Me.PlayerId).SquadID);
        }

        [Fact]
        public void JoinFailuresAlertAndAnAcceptedApplicationBringsTheSquad()
        {
            Reset("boss:Rebel:0", "boss2:Rebel:0", "emp:Empire:0");
            string closed = NewSquad("boss", "Bosses", false);
            string empire = NewSquad("emp", "Empire", true);
            string open = NewSquad("boss2", "Open", true);
            Play(false);
            // Bosses is closed, so joining it is refused.
            Fails(Guilds.NotOpen, "GUILD_IS_NOT_OPEN_ENROLLMENT", Join, (o, f) => JoinSquad(o, f, closed));
            // Empire belongs to the empire faction, and joining it is refused as the wrong
            // faction.
            Fails(Guilds.WrongFaction, "IN_WRONG_FACTION", Join, (o, f) => JoinSquad(o, f, empire));
            // Applying stores the message under player-1 in the closed squad's requests.
            Send(Apply, (o, f) => ApplyToSquad(o, f, new SquadEntity { SquadID = closed }, "let me in", null));
            Assert.Equal("let me in", (string)Server.Guilds.Squads[closed]["requests"]["player-1"]);
            // The owner accepts on the server; the client only sees the squad after the pull
            // below, and the wait also needs its details.
            Assert.Equal(0u, As("boss", "guild.join.accept", "{'playerId':'player-1'}"));
            Manager.PullFeaturedSquadsDetails();
            Game.RunUntil(() => Me.Squad != null && Me.Squad.DetailsPulled);
            // The join alert names the squad.
            Assert.Equal("You have joined Bosses!", Alert());
            Assert.Equal("boss", Me.Squad.UserList.Find(m => m.Role == SquadRole.Owner).MemberID);
            // Once in Bosses, joining another squad is refused.
            Fails(Guilds.AlreadyInGuild, "ALREADY_IN_A_GUILD", Join, (o, f) => JoinSquad(o, f, open));
        }

        [Fact]
        public void TheLeaderAcceptsRejectsPromotesDemotesAndEjectsThenLeaves()
        {
            Reset("ann:Rebel:0", "bob:Rebel:0");
            Play();
            As("ann", "guild.join.request", "{'guildId':'" + Me.Squad.SquadID + "'}");
            As("bob", "guild.join.request", "{'guildId':'" + Me.Squad.SquadID + "'}");
            // Accepting returns the new member, the same object the squad now holds for ann.
            Assert.Same(Send(AcceptRequest, (o, f) => AcceptSquadRequest(o, f, "ann")), Me.Squad.GetSquadMemberByID("ann"));
            Send(RejectRequest, (o, f) => RejectSquadRequest(o, f, "bob"));
            // Bob's rejection arrives as a message on his server record.
            Assert.Equal("JoinRequestRejected", (string)Server.Players["bob"]["messages"][0]["eventId"]);
            // ann's server record is kept so each role change can be checked as it happens.
            JsonObject ann = Server.Players["ann"];
            Send(Promote, (o, f) => PromoteSquadMember(o, f, "ann"));
            Assert.Equal("Officer", (string)ann["role"]);
            Send(Demote, (o, f) => DemoteSquadMember(o, f, "ann"));
            Assert.Equal("Member", (string)ann["role"]);
            Send(Remove, (o, f) => RemoveSquadMember(o, f, "ann"));
            // Removing ann clears her squad ID on the server.
            Assert.Null(ann["guildId"]);
            Send(Leave, (o, f) => LeaveSquad(o, f));
            // The player was the last member, so leaving removes the squad from the server.
            Assert.Empty(Server.Guilds.Squads);
            // Leaving again without a squad is refused.
            Fails(Guilds.NotInGuild, "NOT_IN_GUILD", Leave, (o, f) => LeaveSquad(o, f));
        }

        [Fact]
        public void NotificationsArriveEvery40sOr20sAndANewerTroopRequestReplacesTheOlder()
        {
            Reset("ann:Rebel:0");
            Play();
            As("ann", "guild.join", "{'guildId':'" + Me.Squad.SquadID + "'}");
            // With false the polls come 40 seconds apart; with true, below, they come 20 seconds
            // apart.
            Manager.UpdateSquadNotificationDelay(false);
            Game.RunUntil(() => Notifs.Count == 1);
            // The crystals let ann's second request pay to skip the throttle.
            As("ann", "cheats.setMyCrystals", "{'amount':100}");
            As("ann", "guild.troops.request", "{'message':'first'}");
            As("ann", "guild.troops.request", "{'message':'second','payToSkip':true}");
            // Thirty seconds is short of the 40-second interval, so nothing new has arrived yet.
            Game.Run(30f);
            Assert.Single(Notifs);
            Game.Run(10f);
            // By 40 seconds the poll brings only the second request, which has replaced the first.
            Game.RunUntil(() => Notifs.Count == 2);
            Assert.Equal("second", Notifs[1].Message);
            // Chat also holds just one troop request element, with the newer message.
            Assert.Equal("second", Assert.Single(Service.Get<ChatServicesManager>().ChatElements, e => e.Layout == MessageType.TroopRequest).Message);
            As("ann", "guild.troops.request", "{'message':'third','payToSkip':true}");
            Manager.UpdateSquadNotificationDelay(true);
            // With the faster interval, the third request replaces the second in place at index 1.
            Game.RunUntil(() => Notifs[1].Message == "third");
            As("ann", "guild.leave");
            // Fifteen seconds after ann leaves is short of the 20-second interval; the leave
            // notice arrives after five more.
            Game.Run(15f);
            Assert.Equal(2, Notifs.Count);
            Game.Run(5f);
            Game.RunUntil(() => Notifs.Count == 3);
            Assert.Equal(MessageType.Leave, Notifs[2].Type);
        }

        [Fact]
        public void TroopRequestsWaitOutTheThrottleWhoseRestCostsCrystals()
        {
            Reset();
            Play();
            List<bool> canRequest = new List<bool>();
            // Throttle length in seconds.
            int throttle = GameConstants.SQUAD_TROOP_REQUEST_THROTTLE_MINUTES * 60;
            // A request made a minute ago leaves the throttle minus 60 seconds, with one second of
            // slack for timing.
            Me.LastTroopRequestTime = Service.Get<ServerAPI>().ServerTime - 60u;
            TroopRequestCostUpdate update = (id, cookie) => canRequest.Add((bool)cookie);
            Manager.RegisterTroopRequestUpdateEvent(update);
            Assert.InRange(Manager.GetTimeLeftForNextRequest(), throttle - 61, throttle - 60);
            // After one minute the speed-up price is the throttle in minutes less one.
            Assert.Equal(throttle / 60 - 1, Manager.GetCrystalCostOnSpeedUp());
            // Time 0 puts the last request far in the past, so the throttle ends within the 10.1
            // seconds run below and the price falls to 0.
            Me.LastTroopRequestTime = 0u;
            Game.Run(10.1f);
            Assert.Equal(0, Manager.GetCrystalCostOnSpeedUp());
            Me.LastTroopRequestTime = Service.Get<ServerAPI>().ServerTime;
            // Registering null adds no listener, but the listener already registered still hears
            // that requests are blocked again.
            Manager.RegisterTroopRequestUpdateEvent(null);
            Me.LastTroopRequestTime = 0u;
            Game.Run(10.1f);
            // A listener that leaves while the throttle runs and comes back still hears its end.
            Me.LastTroopRequestTime = Service.Get<ServerAPI>().ServerTime;
            Manager.RegisterTroopRequestUpdateEvent(null);
            Manager.UnRegisterTroopRequestUpdateEvent(update);
            Manager.RegisterTroopRequestUpdateEvent(update);
            Me.LastTroopRequestTime = 0u;
            Game.Run(10.1f);
            // In order: first registration (blocked), end, null registration, end, null
            // registration, re-registration (blocked), end.
            Assert.Equal(new[] { false, true, false, true, false, false, true }, canRequest);
            Send(TroopRequest, (o, f) => TroopRequestSquad(o, f, "need troops", false, 10));
            // A second request made straight after the first is refused as not allowed, with the
            // generic squad alert.
            Fails(Guilds.NotAllowed, "GENERIC_SQUAD_ISSUE", TroopRequest, (o, f) => TroopRequestSquad(o, f, "again", false, 10));
            Poll(() => Notifs.Count == 1);
            // Message, total capacity and amount remaining: all 10 of 10 places are still open.
            Assert.Equal("need troops:10:10", Notifs[0].Message + ":" + Notifs[0].TotalCapacity + ":" + Notifs[0].AmountRemaining);
        }

        [Fact]
        public void DonationsStopAtThePerPlayerLimitAndRefusalsAlert()
        {
            Reset("ann:Rebel:0", "out:Rebel:0", "bob:Rebel:0");
            Play();
            As("ann", "guild.join", "{'guildId':'" + Me.Squad.SquadID + "'}");
            As("ann", "guild.troops.request", "{'message':'please'}");
            foreach (string troop in new[] { "troopRebelScout1", "troopRebelTank1", "heroRebelCaptain1" })
            {
                // The player gets six of each troop to donate.
                As(Me.PlayerId, "cheats.addTroops", "{'troopUid':'" + troop + "','quantity':6}");
            }
            Poll(() => Notifs.Exists(n => n.Type == MessageType.TroopRequest));
            SquadNotificationEntity request = Notifs.Find(n => n.Type == MessageType.TroopRequest);
            // The game tallies each troop it sends; a poll then brings the donor's running total for the request.
            void GiveTwo(int total)
            {
                Assert.True(Manager.CanSendTroopsToUser("ann"));
                Send(CommandType.TroopDonate, Donate("ann", "troopRebelScout1", 2));
                Manager.TroopSentToUser(request.NotifID);
                Manager.TroopSentToUser(request.NotifID);
                Poll(() => request.Amount == total);
                // What is left of the per-player limit follows the polled total.
                Assert.Equal(GameConstants.MAX_PER_USER_TROOP_DONATION - total, Manager.GetRemainingPerUserTroopDonations(request.NotifID));
            }
            GiveTwo(2);
            // bob's join adds an unrelated notification between the two rounds of donations.
            As("bob", "guild.join", "{'guildId':'" + Me.Squad.SquadID + "'}");
            Poll(() => Notifs.Exists(n => n.PlayerID == "bob"));
            GiveTwo(4);
            // One more scout with no local tally; the polled total of 5 alone stops further
            // sending.
            Send(CommandType.TroopDonate, Donate("ann", "troopRebelScout1", 1));
            Poll(() => request.Amount == 5);
            Assert.False(Manager.CanSendTroopsToUser("ann"));
            // Heroes cannot be donated.
            Fails(Guilds.OnlyTroops, "CAN_ONLY_DONATE_TROOPS", CommandType.TroopDonate, Donate("ann", "heroRebelCaptain1", 1));
            // Seven tanks is one more than the six the player was given.
            Fails(Guilds.NegativeAmount, "CANNOT_DEDUCT_NEGATIVE_AMOUNTS", CommandType.TroopDonate, Donate("ann", "troopRebelScout1", 2, "troopRebelTank1", 7));
            // The request has too few places left for two tanks.
            Fails(Guilds.NoCapacity, "NOT_ENOUGH_GUILD_TROOP_CAPACITY", CommandType.TroopDonate, Donate("ann", "troopRebelTank1", 2));
            // out is in no squad, so the donation is refused.
            Fails(Guilds.NotInSameGuild, "NOT_IN_SAME_GUILD", CommandType.TroopDonate, Donate("out", "troopRebelScout1", 1));
            // None of the refused donations reached ann, who still holds five scouts.
            Assert.Equal(5, (int)Server.Players["ann"]["squadTroops"]["troopRebelScout1"]);
            BuildingTypeVO center = Service.Get<IDataController>().Get<BuildingTypeVO>("rebelSquadCenter1");
            Manager.SquadTroops = Troops("troopRebelScout1", 5, "troopRebelTank1", 1);
            // Five scouts with one tank fill the center while nine scouts alone do not, so the
            // check does not count troops by head.
            Assert.True(Manager.SquadTroopCapacityFull(center));
            Manager.SquadTroops = Troops("troopRebelScout1", 9);
            Assert.False(Manager.SquadTroopCapacityFull(center));
        }

        [Fact]
        public void ASharedReplayReachesTheSquadAndIsLoggedAsAttackOrDefense()
        {
            Reset("ann:Rebel:0");
            // In b1 the player attacked ann; in b2 ann attacked the player.
            Server.Guilds.Battles["b1"] = new JsonObject { ["attackerId"] = "player-1", ["defenderId"] = "ann", ["stars"] = 2, ["damagePercent"] = 80 };
            Server.Guilds.Battles["b2"] = new JsonObject { ["attackerId"] = "ann", ["defenderId"] = "player-1", ["stars"] = 0, ["damagePercent"] = 30 };
            Play();
            StringWriter log = new StringWriter();
            TextWriter console = Console.Out;
            // Console output is captured to read the BI share_replay lines written when a replay
            // is shared.
            Console.SetOut(log);
            Send(Replay, (o, f) => ShareBattleReplay(o, f, "look", new BattleEntry { RecordID = "b1", DefenderID = "ann" }));
            Send(Replay, (o, f) => ShareBattleReplay(o, f, "ouch", new BattleEntry { RecordID = "b2", DefenderID = "player-1" }));
            Console.SetOut(console);
            Assert.Contains("BI share_replay|attack||b1|1", log.ToString());
            Assert.Contains("BI share_replay|defense||b2|1", log.ToString());
            Poll(() => Notifs.Count == 2);
            // Each notice carries its message, whether the player attacked or defended, and ann as
            // the other side.
            Assert.Equal(new[] { "look:attack:ann", "ouch:defense:ann" }, Notifs.ConvertAll(n => n.Message + ":" + n.NotifBattleType + ":" + n.OpponentName));
            // An unknown record b9 is a bad argument and brings the generic squad alert.
            Fails(GameServer.BadArgument, "GENERIC_SQUAD_ISSUE", Replay, (o, f) => ShareBattleReplay(o, f, "?", new BattleEntry { RecordID = "b9" }));
        }

        [Fact]
        public void AlertsTheJobsLeaveUnseenShowTheirTexts()
        {
            // No server call is made; each alert is raised directly.
            Game.Start();
            // Each case is 'status type key', and ShowAlertByType must show key's text. One status
            // can give different texts by type, as 20000 does for Edit, Create and Leave.
            string cases = "20002 Apply GUILD_IS_FULL,20004 Apply GUILD_SCORE_REQUIREMENT_NOT_MET,20001 Join GENERIC_SQUAD_JOIN_ISSUE,20000 Edit GENERIC_SQUAD_EDIT_ISSUE,"
                + "20000 Create ALREADY_IN_A_GUILD,20006 Create GENERIC_SQUAD_CREATE_ISSUE,20000 Leave GENERIC_SQUAD_LEAVE_ISSUE,20006 TroopDonate GENERIC_DONATE_ISSUE";
            foreach (string c in cases.Split(','))
            {
                string[] p = c.Split(' ');
                ShowAlertByType(uint.Parse(p[0]), Enum.Parse<CommandType>(p[1]));
                Assert.Equal(Service.Get<Lang>().Get(p[2]), Alert());
            }
        }

        [Fact]
        public void DonationsTallyOnceAndUpdateOnlyEarlierRequests()
        {
            Game.Start();
            // Troops are written as a JSON object mapping troop ID to amount.
            Assert.Equal(Q("{'troopA':3,'troopB':1}"), ConvertTroopsToString(Troops("troopA", 3, "troopB", 1)));
            string need = "{'totalCapacity':10,'amount':0,'amountRemaining':10}";
            // Three notices from ann: requests r1 at 100 and r2 at 102, with a chat message c1
            // between them.
            Manager.AddSquadNotificationEntity(Notif("r1", "ann", "troopRequest", 100u, need), true);
            Manager.AddSquadNotificationEntity(Notif("c1", "ann", "chat", 101u), true);
            Manager.AddSquadNotificationEntity(Notif("r2", "ann", "troopRequest", 102u, need), true);
            // r1 is dropped for ann's newer r2, both in the notification list and in chat.
            Assert.Equal("c1 r2|c1 r2", string.Join(" ", Notifs.ConvertAll(n => n.NotifID)) + "|" + string.Join(" ", Service.Get<ChatServicesManager>().ChatElements.ConvertAll(e => e.ChatID)));
            Assert.True(Manager.CanSendTroopsToUser("ann"));
            // One troop tallied locally leaves max - 1.
            Manager.TroopSentToUser("r2");
            int max = GameConstants.MAX_PER_USER_TROOP_DONATION;
            Assert.Equal(max - 1, Manager.GetRemainingPerUserTroopDonations("r2"));
            string mine = "{'id':'d1','playerId':'player-1','type':'troopDonation','date':104,'data':{'requestId':'r2','recipientId':'ann','amount':2,'amountRemaining':6}}";
            // d1 is listed twice, and d2 is bob's donation dated 101, before r2 at 102.
            new SquadNotificationsResponse(false).FromObject(Parse("[" + mine + "," + mine + "," + mine.Replace("d1", "d2").Replace("player-1", "bob").Replace("104", "101").Replace("6}", "2}") + "]"));
            SquadNotificationEntity request = Notifs[1];
            // d1 counts only once, leaving the player max - 2. r2's amount of 4 is its capacity of
            // 10 less d1's amountRemaining of 6; bob's earlier d2, with 2 remaining, did not
            // apply.
            Assert.Equal(new[] { max - 2, 4, 6 }, new[] { Manager.GetRemainingPerUserTroopDonations("r2"), request.Amount, request.AmountRemaining });
            // Adding max - 2 more through d3 uses up the player's allowance for ann.
            Manager.UpdateTroopRequestDict(Notif("d3", "player-1", "troopDonation", 105u, "{'requestId':'r2','amount':" + (max - 2) + ",'amountRemaining':0}"));
            Assert.False(Manager.CanSendTroopsToUser("ann"));
            // A donation that leaves nothing remaining takes r2 out of chat, while the request
            // stays flagged as created this session.
            Manager.UpdateNotificationDetails(Notif("d3", "player-1", "troopDonation", 105u, "{'recipientId':'ann','amount':3,'amountRemaining':0}"));
            Assert.True(request.CreatedThisSession);
            Assert.DoesNotContain(Service.Get<ChatServicesManager>().ChatElements, e => e.ChatID == "r2");
            // An unknown request ID reports 0 left.
            Assert.Equal(0, Manager.GetRemainingPerUserTroopDonations("unknown"));
        }

        [Fact]
        public void ResponsesSkipOrDefaultWhatTheirEntriesLack()
        {
            Game.Start();
            // The second entry has no _id or name and stays on the board with a null ID. The first
            // takes its name from account.manimal.data.name.
            new LeaderboardSquadsResponse().FromObject(Parse("[{'_id':'s1','value':5,'account':{'manimal':{'data':{'name':'One'}}}},{'value':3,'account':{}}]"));
            Assert.Equal("One:5", Manager.GetSquadByID("s1").SquadName + ":" + Manager.GetSquadByID("s1").BattleScore);
            Assert.Equal(new[] { "s1", null }, Service.Get<LeaderboardController>().Squads.List.ConvertAll(s => s.SquadID));
            // f2 lacks members and openEnrollment and is left off the featured list, yet it is
            // still known by ID with 0 members. %20 in a name is decoded to a space.
            new FeaturedSquadsResponse(SquadListType.Featured).FromObject(Parse("{'a':{'_id':'f1','name':'Full%20House','members':3,'openEnrollment':true},'b':{'_id':'f2','name':'Empty'}}"));
            Assert.Equal("Full House", Assert.Single(Manager.FeaturedSquadList).SquadName);
            // openEnrollment true gives InviteType 1.
            Assert.Equal(new[] { 1, 0 }, new[] { Manager.GetSquadByID("f1").InviteType, Manager.GetSquadByID("f2").MemberCount });
            SquadDetailsResponse details = new SquadDetailsResponse(false);
            // A score given as the string '7' is still read, while a member with only a playerId
            // is not listed.
            details.FromObject(Parse("{'id':'d1','name':'Odd','score':'7','members':[{'playerId':'x'}]}"));
            Assert.Equal("Odd:7:0", details.SquadEnt.SquadName + ":" + details.SquadEnt.BattleScore + ":" + details.SquadEnt.UserList.Count);
            // Only p1 is kept: entry 2 has no _id, and entry 3 has no value and a rank that is not
            // a number.
            new LeaderboardPlayersResponse(SquadListType.Leaders).FromObject(Parse("{'1':{'_id':'p1','value':9,'faction':'Empire'},'2':{'name':'nobody'},'3':{'_id':'p3','rank':'first'}}"));
            Assert.Equal("p1:9:Empire", string.Join(" ", Service.Get<LeaderboardController>().Leaders.List.ConvertAll(p => p.PlayerID + ":" + p.BattleScore + ":" + p.Faction)));
            // An unknown type becomes NotifUpdate, and the missing id and recipient both take the
            // playerId. The data amount 5 is read as AmountRemaining, giving Amount 15 from
            // capacity 20 - 5. Lower-case 'empire' gives FactionType.Empire.
            SquadNotificationEntity notif = (SquadNotificationEntity)new SquadNotificationEntity().FromObject(Parse("{'playerId':'ann','type':'mystery','data':{'amount':5,'totalCapacity':20,'faction':'empire'}}"));
            Assert.Equal(new object[] { MessageType.NotifUpdate, "ann", "ann", 5, 15, FactionType.Empire }, new object[] { notif.Type, notif.NotifID, notif.RecipientId, notif.AmountRemaining, notif.Amount, notif.PlayerFaction });
        }
    }
}
