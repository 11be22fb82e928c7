/*
 * Drives the game's server commands against a running game server and checks both what each
 * command's callbacks receive and what the server keeps in the player's record. Sync sends one
 * command at once and runs game frames until its success or failure callback fires. It returns 0
 * on success or the failure status. Captured swaps a console writer for a StringWriter around one
 * action. The queue test works on a bare Queue with made-up timestamps, while every other test
 * calls Start first so the game and its services are running. SquadStyleCommand overrides the
 * one-argument OnFailure to show that a failure inside a batch still reaches the right command.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using StandIn;
using StaRTS.Externals.Manimal;
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Main.Models;
using StaRTS.Main.Models.Commands.Cheats;
using StaRTS.Main.Models.Commands.Missions;
using StaRTS.Main.Models.Commands.Player;
using StaRTS.Main.Models.Commands.Pvp;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using Xunit;

namespace StaRTS.Tests
{
    public class ServerCommandTests
    {
        [Fact]
        public void EachCheatChangesThePlayerStoredOnTheServer()
        {
            string me = Start();
            // The GUID suffix gives each run its own rival ID, which is used both to fill the
            // rival's storage and as the revenge target.
            PlayerIdRequest rival = new PlayerIdRequest { PlayerId = "rival-" + Guid.NewGuid() };
            // Kept in a variable so its ResponseResult can be read once the reply has been
            // handled.
            CheatsPvpChooseOpponentCommand revenge = new CheatsPvpChooseOpponentCommand(new PvpRevengeRequest(rival.PlayerId));
            // Each Sync finishes before the next one is sent, so later cheats act on the results
            // of earlier ones. Credits filled to capacity are then set to 5000, and the factory
            // set to level 2 is then upgraded to 3. The rival's storage is filled before the
            // revenge request, so the contraband in the reply can be checked.
            uint[] statuses =
            {
                Sync(new FillCurrencyStorageCommand(new PlayerIdRequest { PlayerId = me })),
                Sync(SetCurrencyCommand.CreateSetCurrencyCommand(CurrencyType.Credits, 5000)),
                Sync(SetCurrencyCommand.CreateSetCurrencyCommand(CurrencyType.Crystals, 70)),
                Sync(SetCurrencyCommand.CreateSetCampaignPointsCommand("camp1", 12)),
                Sync(AddArmyCommand.AddTroops("trooper", 3)),
                Sync(AddArmyCommand.AddSpecialAttacks("strike", 2)),
                Sync(new UnlockEventUnitCommand(new UnlockEventUnitRequest("walker"))),
                Sync(new SetBuildingLevelCommand(new SetBuildingLevelRequest("factory", 2))),
                Sync(new InstantBuildingUpgradeCommand(new InstantBuildingUpgradeRequest("factory"))),
                Sync(new SetDeployableLevelCommad(new SetDeployableLevelRequest("trooper", 4))),
                Sync(new StartMissionCommand(new MissionIdRequest("m1"))),
                Sync(new UnlockAllMissionsCommand(new PlayerIdRequest { PlayerId = me })),
                Sync(new CheatTournamentPointsCommand(new CheatPointsRequest("t1", 300))),
                Sync(new FillCurrencyStorageCommand(rival)),
                Sync(revenge)
            };
            // Sync returns 0 only from the success callback, so every cheat must have succeeded.
            Assert.All(statuses, status => Assert.Equal(0u, status));
            JsonNode player = Game.Server.Players[me];
            Assert.Equal(5000, (int)player["inventory"]["storage"]["credits"]["amount"]);
            Assert.Equal(70, (int)player["inventory"]["storage"]["crystals"]["amount"]);
            // Only the fill touches materials, so they stay at the storage capacity.
            Assert.Equal(GameServer.StorageCapacity, (int)player["inventory"]["storage"]["materials"]["amount"]);
            Assert.Equal(12, (int)player["campaignPoints"]["camp1"]);
            Assert.Equal(2, (int)player["specialAttacks"]["strike"]);
            Assert.Equal(1, (int)player["eventUnits"]["walker"]);
            // Level 2 from SetBuildingLevelCommand plus one from the instant upgrade.
            Assert.Equal(3, (int)player["buildings"]["factory"]);
            Assert.Equal(4, (int)player["deployables"]["trooper"]);
            Assert.True((bool)player["missions"]["m1"] && (bool)player["allMissionsUnlocked"]);
            Assert.Equal(300, (int)player["tournamentPoints"]["t1"]);
            // The revenge reply names the rival and reports the contraband filled into its storage
            // earlier.
            Assert.Equal(rival.PlayerId, revenge.ResponseResult.PlayerId);
            Assert.Equal(GameServer.StorageCapacity, revenge.ResponseResult.AvailableContraband);
        }

        [Fact]
        public void BadArgumentsRunTheFailurePathAndPvpManagerHearsTheRevengeFailure()
        {
            Start();
            string log = Captured(Console.Out, Console.SetOut, () =>
            {
                // Level 0 is refused with BadArgument, which the log below reports as status 2.
                Assert.Equal(GameServer.BadArgument, Sync(new SetBuildingLevelCommand(new SetBuildingLevelRequest("factory", 0))));
                // No player 'nobody' exists on the server, so the revenge request is refused as
                // well.
                Assert.Equal(GameServer.BadArgument, Sync(new CheatsPvpChooseOpponentCommand(new PvpRevengeRequest("nobody"))));
            });
            Assert.Contains("cheats.setBuildingLevel failed with status 2", log);
            // The refused revenge is reported through the pvp manager's own message; the generic
            // chooseOpponent failure line must not appear.
            Assert.Contains("Revenge attack refused by the server, status 2", log);
            Assert.DoesNotContain("chooseOpponent failed", log);
        }

        [Fact]
        public void ACurrencyWithoutACheatActionIsLoggedAndGivesNoCommand()
        {
            Start();
            SetCurrencyCommand command = null;
            // CurrencyType.None has no cheat action, so the factory writes to the error stream and
            // returns null instead of a command.
            string log = Captured(Console.Error, Console.SetError, () => command = SetCurrencyCommand.CreateSetCurrencyCommand(CurrencyType.None, 1));
            Assert.Null(command);
            Assert.Contains("No cheat command to set None!", log);
        }

        [Fact]
        public void EnqueuedCommandsAreSentTogetherOnceTheQueueIsReady()
        {
            Start();
            // Game time of each success callback, so the test can tell whether both replies were
            // handled in the same frame.
            List<float> answered = new List<float>();
            for (int i = 0; i < 2; i++)
            {
                SetCurrencyCommand command = SetCurrencyCommand.CreateSetCurrencyCommand(CurrencyType.Materials, 100 + i);
                command.AddSuccessCallback((response, cookie) => answered.Add(UnityEngine.Time.time));
                // Unlike Sync, Enqueue leaves the command waiting in the queue until the queue is
                // ready.
                Service.Get<ServerAPI>().Enqueue(command);
            }
            // Two seconds is short of the queue's three-second wait after its first command, and
            // two commands are short of five, so nothing has been sent yet.
            Game.Run(2f);
            Assert.Empty(answered);
            Game.RunUntil(() => answered.Count == 2);
            Assert.Equal(2, answered.Count);
            // Equal times mean both replies were handled in one frame, as one batch.
            Assert.Equal(answered[0], answered[1]);
        }

        [Fact]
        public void RefreshPlayerCurrenciesBringsTheLocalInventoryToTheServerAmounts()
        {
            string me = Start();
            Sync(SetCurrencyCommand.CreateSetCurrencyCommand(CurrencyType.Credits, 1234));
            CurrentPlayer player = Service.Get<CurrentPlayer>();
            Assert.Equal(1234, player.CurrentCreditsAmount);
            // Every storage item on the server must match the local inventory, not only the
            // credits that were set.
            foreach (KeyValuePair<string, JsonNode> item in Game.Server.Players[me]["inventory"]["storage"].AsObject())
            {
                Assert.Equal((int)item.Value["amount"], player.Inventory.GetItemAmount(item.Key));
            }
        }

        [Fact]
        public void QueueIsReadyAtFiveCommandsThreeSecondsAfterTheFirstOrWhenMarked()
        {
            // Times are plain numbers in seconds passed to Add and IsReady; no game is started.
            Queue queue = new Queue();
            ICommand command = new FillCurrencyStorageCommand(new PlayerIdRequest());
            // An empty queue is not ready, however late the time.
            Assert.False(queue.IsReady(1000u));
            queue.Add(command, 100u);
            // The first command was added at 100, so the queue becomes ready at 103, three seconds
            // later, and not at 102.
            Assert.False(queue.IsReady(102u));
            Assert.True(queue.IsReady(103u));
            queue.MarkedAsReady = true;
            // MarkedAsReady makes the queue ready even at the first command's own time.
            Assert.True(queue.IsReady(100u));
            Batch batch = queue.ToBatch();
            // The batch is taken before Reset empties the queue for the count check below, and it
            // still holds the one command.
            queue.Reset();
            Assert.Single(batch.Commands);
            // Four commands at the same time are not enough; the fifth makes the queue ready with
            // no time having passed.
            for (int i = 0; i < 5; i++)
            {
                Assert.False(queue.IsReady(200u));
                queue.Add(command, 200u);
            }
            Assert.True(queue.IsReady(200u));
        }

        [Fact]
        public void AFailedEntryInABatchReachesOnlyItsCommandThroughOnFailureOfOneArgument()
        {
            Start();
            // Asks the server to fail this cheat error request with code 20002.
            SquadStyleCommand failing = new SquadStyleCommand(20002);
            SetCurrencyCommand passing = SetCurrencyCommand.CreateSetCurrencyCommand(CurrencyType.Contraband, 7);
            List<string> heard = new List<string>();
            // Only the failing command gets a context, so the failure entry shows that its own
            // cookie is passed back.
            failing.Context = "cookie";
            failing.AddSuccessCallback((response, cookie) => heard.Add("failing ok"));
            failing.AddFailureCallback((status, cookie) => heard.Add(status + " " + cookie));
            passing.AddSuccessCallback((response, cookie) => heard.Add("passing ok"));
            passing.AddFailureCallback((status, cookie) => heard.Add("passing failed"));
            Service.Get<ServerAPI>().Enqueue(failing);
            Service.Get<ServerAPI>().Enqueue(passing);
            Game.RunUntil(() => heard.Count == 2);
            // The failing command hears only its failure, with status and cookie, and the passing
            // one hears only its success, in queue order.
            Assert.Equal(new[] { "20002 cookie", "passing ok" }, heard);
            // Heard shows the override ran; the failure entry above shows that base.OnFailure
            // still passed the status to the callbacks.
            Assert.Equal(20002u, failing.Heard);
        }

        private static string Start()
        {
            // Fails at once if no game server is attached, instead of waiting in RunUntil.
            Assert.NotNull(Game.Server);
            Game.Start();
            // The ID the started game plays as, used to read its record on the server.
            return Service.Get<CurrentPlayer>().PlayerId;
        }

        /// <summary>Sends the command at once and runs frames until its reply is handled; gives the status.</summary>
        private static uint Sync<TRequest, TResponse>(GameCommand<TRequest, TResponse> command) where TRequest : PlayerIdRequest where TResponse : AbstractResponse
        {
            // Null until a callback runs; 0 marks success, and any other value is the failure
            // status.
            uint? answer = null;
            command.Context = "cookie";
            command.AddSuccessCallback((response, cookie) =>
            {
                // The response handed to the success callback must be the command's own
                // ResponseResult object.
                Assert.Same(command.ResponseResult, response);
                Assert.Equal("cookie", cookie);
                answer = 0u;
            });
            command.AddFailureCallback((status, cookie) =>
            {
                Assert.Equal("cookie", cookie);
                answer = status;
            });
            // Sync sends the command without queueing it, so RunUntil only waits for the reply.
            Service.Get<ServerAPI>().Sync(command);
            Game.RunUntil(() => answer.HasValue);
            return answer.Value;
        }

        private static string Captured(TextWriter original, Action<TextWriter> set, Action run)
        {
            StringWriter writer = new StringWriter();
            set(writer);
            // The finally puts the original writer back even when an assertion inside run throws,
            // so later output does not go into this StringWriter.
            try
            {
                run();
            }
            finally
            {
                set(original);
            }
            return writer.ToString();
        }

        /// <summary>Shaped like the squad commands: overrides OnFailure(uint) and hands on to the base.</summary>
        private class SquadStyleCommand : GameCommand<CheatErrorRequest, DefaultResponse>
        {
            /// <summary>
            /// Sends a cheat error request carrying the given code and reads the reply into a
            /// DefaultResponse.
            /// </summary>
            public SquadStyleCommand(int code) : base(CheatErrorCommand.ACTION, new CheatErrorRequest(code), new DefaultResponse())
            {
            }

            public uint Heard { get; private set; }

            /// <summary>
            /// Records the status, then lets the base one-argument OnFailure hand it to the failure
            /// callbacks.
            /// </summary>
            public override OnCompleteAction OnFailure(uint status)
            {
                this.Heard = status;
                base.OnFailure(status);
                return OnCompleteAction.Ok;
            }
        }
    }
}
