/*
 * Exercises squad chat through the running game and a local test server. Start puts the player in
 * a squad with a fresh id, so each test gets its own channel. Tests subscribe through
 * ChatServicesManager and then check what another player would read by long-polling that channel
 * with a session PollAs signs, or by reading the server's report list. InRealTime sleeps between
 * frames so game time and wall time advance together, which the post-pacing and fetch-delay
 * timings need. Captured redirects console output so a test can wait on log lines and count them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using StandIn;
using StaRTS.Chat;
using StaRTS.Chat.Consts;
using StaRTS.Chat.Responses;
using StaRTS.Chat.Utils;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.Squad.SquadEntities;
using StaRTS.Utils.Core;
using UnityEngine;
using Xunit;

namespace StaRTS.Tests
{
    public class ChatTests
    {
        [Fact]
        public void SubscribeOpensASignedSessionThenSendsTheQueuedPostsInOrderOnePerTick()
        {
            string squad = Start();
            float opened = -1f;
            List<float> posted = new List<float>();
            // The first callback records when the session opened and the second records each post,
            // both in game time.
            Chat.Subscribe(www => opened = Time.time, () => posted.Add(Time.time));
            // All three posts are queued before the session is open.
            foreach (string message in new[] { "one", "two", "three" })
            {
                Chat.PublishChatMessage(message);
            }
            // Right after the queued posts, the session is still being opened, not yet subscribed.
            Assert.True(External.Subscribing());
            InRealTime(() => posted.Count == 3, 10f);
            Assert.True(External.Subscribed());
            for (int i = 0; i < 3; i++)
            {
                // Post i lands between 2i and 2i+1.5 seconds after the session opened, so the
                // third (i = 2) falls in 4 to 5.5 seconds, one post roughly every two seconds.
                Assert.InRange(posted[i] - opened, 2f * i, 2f * i + 1.5f);
            }
            // The rival reads all three in order, each sent under the player's id.
            List<SubscribeResponseText> received = PollAs("rival", squad);
            Assert.Equal(new[] { "one", "two", "three" }, received.Select(chat => chat.Message));
            Assert.All(received, chat => Assert.Equal("player-1", chat.UserId));
        }

        [Fact]
        public void APublishedMessageReachesASecondPlayerAndThePlayersOwnChatElements()
        {
            string squad = Start();
            bool posted = false;
            Chat.Subscribe(null, () => posted = true);
            // The plus, ampersand, percent and hash must come through encoding unchanged, as the
            // exact comparison below requires.
            Chat.PublishChatMessage("2+2 is 4 & 50% #1");
            Game.RunUntil(() => posted);
            SubscribeResponseText received = Assert.Single(PollAs("rival", squad));
            Assert.Equal(new[] { "2+2 is 4 & 50% #1", "player-1", "Commander" }, new[] { received.Message, received.UserId, received.UserName });
            Game.RunUntil(() => Chat.ChatElements.Count > 0);
            SubscribeResponseText element = Assert.Single(Chat.ChatElements);
            // The player's own chat list gets an element carrying the same ChatID the server gave
            // the message, laid out as a normal chat line.
            Assert.Equal(new[] { "2+2 is 4 & 50% #1", "Commander", received.ChatID }, new[] { element.Message, element.UserName, element.ChatID });
            Assert.Equal(MessageType.Chat, element.Layout);
        }

        [Fact]
        public void ASquadNoticeBecomesAChatElementSayingWhatHappenedToTheMember()
        {
            Start();
            // A join notice with the member's name becomes a single element that states the join.
            Chat.AddNotification(new SquadNotificationEntity { NotifID = "n1", PlayerName = "Juno", Type = MessageType.Join });
            Assert.Equal("Juno joined the squad.", Assert.Single(Chat.ChatElements).Message);
        }

        [Fact]
        public void AReportReachesTheChatServerWithTheReportedId()
        {
            Start();
            // A fresh id keeps reports left by other tests on the same server from matching.
            string reported = "player-" + Guid.NewGuid();
            Chat.Subscribe(null, null);
            External.ReportUserMessage("bad words", reported);
            // Reports arrive at the server asynchronously, so the test polls until one with this
            // id appears.
            Game.RunUntil(() => Reports(reported).Any());
            Assert.Equal("bad words", (string)Assert.Single(Reports(reported))["message"]);
        }

        [Fact]
        public void FetchesWaitTheDelayWhichUpdateLongPullDelayChangesAndCloseStopsThem()
        {
            Start();
            List<float> fetched = new List<float>();
            ChatExternalUtils.LongPullCallBack record = www => fetched.Add(Time.time);
            Chat.Subscribe(null, null);
            // Recording is attached after subscribing, so only fetches from this session are
            // timed.
            External.LongPullDelegate += record;
            InRealTime(() => fetched.Count == 2, 10f);
            // Before any change, consecutive fetches come five to six seconds apart.
            Assert.InRange(fetched[1] - fetched[0], 5f, 6f);
            Game.Run(1f);
            float changed = Time.time;
            // After the delay is set to 1, the next fetch comes within a second of the change and
            // the following one one to two seconds later.
            External.UpdateLongPullDelay(1);
            InRealTime(() => fetched.Count == 4, 5f);
            Assert.InRange(fetched[2] - changed, 0f, 1f);
            Assert.InRange(fetched[3] - fetched[2], 1f, 2f);
            External.CloseCurrentChannel();
            // Recording is attached again after closing, so any further fetch would be counted;
            // none may come in three seconds.
            External.LongPullDelegate += record;
            InRealTime(() => fetched.Count > 4, 3f);
            Assert.Equal(4, fetched.Count);
        }

        [Fact]
        public void ASystemNoticeIsPostedAsU2UAndReceivedReachesCreateNotifObjects()
        {
            string squad = Start();
            string log = Captured(output =>
            {
                Chat.Subscribe(null, null);
                // Posting a system notice goes out as a U2U message: the log line shows the vector
                // as 1x2x3, and the server text carries a system.u2u__ prefix followed by JSON.
                Service.Get<U2UNotificationHandler>().SendSystemNotif(string.Empty, "Commander", new Vector3(1f, 2f, 3f), "7");
                Game.RunUntil(() => output.ToString().Contains("Create Notif"));
            });
            Assert.Matches(@"Create Notif : ball : Commander : 1x2x3 : \d+ : 7", log);
            Assert.Equal("system.u2u__{\"ok\":\"ball\",\"loc\":\"1x2x3\",\"us\":\"Commander\",\"ty\":7}", Assert.Single(PollAs("rival", squad)).Message);
            // The notice reaches the server but adds nothing to the player's chat list.
            Assert.Empty(Chat.ChatElements);
        }

        [Fact]
        public void AFailedSessionIsRetriedUntilTheServerAnswersAndOnceRetriesRunOutAPostOpensItAgain()
        {
            Start();
            // The real server URL is kept so it can be restored once failures have been seen.
            string server = Environment.GetEnvironmentVariable("STARTS_SERVER_URL");
            // Binding to port 0 gets a free loopback port; stopping the listener leaves nothing
            // there, so every session start against this URL fails.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string closed = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            Environment.SetEnvironmentVariable("STARTS_SERVER_URL", closed);
            probe.Stop();
            string log = Captured(output =>
            {
                Chat.Subscribe(null, null);
                // Waits for the first failure, then restores the real URL so a later retry can
                // succeed.
                Game.RunUntil(() => output.ToString().Contains("cannot start session"));
                Environment.SetEnvironmentVariable("STARTS_SERVER_URL", server);
                Game.RunUntil(() => External.Subscribed());
            });
            Assert.True(External.Subscribed());
            // Splitting on the log text gives three parts, meaning exactly two failed starts were
            // logged before the session opened.
            Assert.Equal(3, log.Split("Chat: cannot start session").Length);
            External.CloseCurrentChannel();
            Environment.SetEnvironmentVariable("STARTS_SERVER_URL", closed);
            Chat.Subscribe(null, null);
            // With the URL pointing at the closed port again, the test waits until the client
            // stops trying. Only after that does it restore the URL and post, which must open the
            // session anew.
            Game.RunUntil(() => !External.Subscribing());
            Environment.SetEnvironmentVariable("STARTS_SERVER_URL", server);
            Assert.False(External.Subscribing());
            Chat.PublishChatMessage("back");
            Game.RunUntil(() => External.Subscribed());
            Assert.True(External.Subscribed());
        }

        [Fact]
        public void ParseServerChatsSplitsBackToBackObjectsAndANullTextGivesNoChat()
        {
            Assert.NotNull(Game.Server);
            // Two JSON objects come back to back with no separator; the first has a null text and
            // the second has its chat as an escaped JSON string.
            Game.Server.Routes["/chat-test/backToBack"] = (request, body) => "{\"id\":1,\"text\":null}{\"id\":2,\"text\":\"{\\\"message\\\":\\\"hi\\\",\\\"userId\\\":\\\"p2\\\",\\\"name\\\":\\\"Rex\\\",\\\"timestamp\\\":9}\"}";
            Game.Server.Routes["/chat-test/empty"] = (request, body) => string.Empty;
            List<SubscribeResponse> responses = ChatParseUtils.ParseServerChats(Fetch("https://chat.example/chat-test/backToBack"));
            // Ids come out as strings even though the server wrote them as numbers.
            Assert.Equal(new[] { "1", "2" }, responses.Select(response => response.Id));
            Assert.Null(ChatParseUtils.ParseServerTextChat(responses[0]));
            SubscribeResponseText chat = ChatParseUtils.ParseServerTextChat(responses[1]);
            // The timestamp is read as an unsigned 9, and the chat id comes from the outer
            // object's id.
            Assert.Equal(new object[] { "hi", "p2", "Rex", 9u, "2" }, new object[] { chat.Message, chat.UserId, chat.UserName, chat.TimeSent, chat.ChatID });
            // An empty body parses to an empty list, not null.
            Assert.Empty(ChatParseUtils.ParseServerChats(Fetch("https://chat.example/chat-test/empty")));
        }

        private static ChatServicesManager Chat
        {
            // Each access looks the service up again, so a replaced service is picked up.
            get { return Service.Get<ChatServicesManager>(); }
        }

        private static ChatExternalUtils External
        {
            get { return Service.Get<ChatExternalUtils>(); }
        }

        /// <summary>Starts the game for a player in a fresh squad; gives the squad id.</summary>
        private static string Start()
        {
            Assert.NotNull(Game.Server);
            Game.Start();
            string squad = "squad-" + Guid.NewGuid();
            Service.Get<CurrentPlayer>().Squad = new SquadEntity { SquadID = squad };
            return squad;
        }

        /// <summary>One long poll of the squad channel by another player, parsed as the game parses it.</summary>
        internal static List<SubscribeResponseText> PollAs(string playerId, string squad)
        {
            // The session is for the alliance channel of the given squad and expires 60 seconds
            // after the current Unix time.
            SignedChatSession session = new SignedChatSession(playerId, squad, "en", "Rival", (ChatTimeConversionUtils.ConvertToUnixTimestamp() + 60u).ToString(), ChatType.Alliance);
            // The session string is signed with ChatTokenMaker and passed as the session query
            // parameter of a long-pull fetch.
            WWW www = Fetch("https://chat.example" + ChatServer.Path + "longPull?session=" + ChatTokenMaker.GetSessionString(session.ToString(), "<chat-session-secret>"));
            // Entries are null where a response has no text, as the parse test shows for a null
            // text.
            return ChatParseUtils.ParseServerChats(www).Select(response => ChatParseUtils.ParseServerTextChat(response)).ToList();
        }

        /// <summary>Runs frames at the pace of real time until done gives true, for at most the given seconds.</summary>
        private static void InRealTime(Func<bool> done, float seconds)
        {
            // done is checked before each frame, so a condition already true costs no frame;
            // otherwise at most seconds divided by Game.Frame frames run.
            for (float t = 0f; t < seconds && !done(); t += Game.Frame)
            {
                Thread.Sleep((int)(Game.Frame * 1000f));
                PlayerLoop.RunFrame(Game.Frame);
            }
        }

        private static WWW Fetch(string url)
        {
            WWW www = new WWW(url);
            // Runs frames until the request completes, then fails the test on any transport error.
            Game.RunUntil(() => www.isDone);
            Assert.Null(www.error);
            return www;
        }

        private static IEnumerable<System.Text.Json.Nodes.JsonObject> Reports(string reported)
        {
            // The server's report list is shared with the server side, so the filter is copied
            // with ToList inside the lock rather than evaluated lazily after the lock is released.
            lock (Game.Server.Chat.Reports)
            {
                return Game.Server.Chat.Reports.Where(report => (string)report["reportedUserId"] == reported).ToList();
            }
        }

        private static string Captured(Action<StringWriter> run)
        {
            // The writer is handed to the action so it can poll output while running. The original
            // console is restored in finally even if the action throws.
            TextWriter original = Console.Out;
            StringWriter writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                run(writer);
            }
            finally
            {
                Console.SetOut(original);
            }
            return writer.ToString();
        }
    }
}
