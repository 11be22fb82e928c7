// Stand-in for the game server: an HTTP server on loopback keeping player records in memory and answering batches of actions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace StandIn
{
    /// <summary>
    /// POST /batch takes {"playerId","commands":[{"action","requestId","args"}]} and answers
    /// {"serverTime":s,"data":[{"requestId","status","result"}],"messages":[...]}, one entry a
    /// command, status 0 on success, with the squad events left for the batch's player. Actions
    /// and Routes are open for further actions and paths.
    /// </summary>
    public class GameServer : IDisposable
    {
        public const uint UnknownAction = 1;
        public const uint BadArgument = 2;
        public const int StorageCapacity = 10000;

        /// <summary>Runs one action for a player on its arguments; throws Failure to fail.</summary>
        public delegate JsonNode Action(JsonObject player, JsonObject args);

        private readonly HttpListener listener = new HttpListener();

        /// <summary>The game's own player, from the same player file the game reads.</summary>
        private readonly JsonObject game = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "player.json"))).AsObject();

        public GameServer(string url)
        {
            this.Routes["/batch"] = this.RunBatch;
            Cheats.Register(this);
            this.Guilds = new Guilds(this);
            Leaderboards.Register(this);
            Prefs.Register(this);
            Tournaments.Register(this);
            this.Chat = new ChatServer(this);
            Accounts.Register(this);
            this.listener.Prefixes.Add(url);
            this.listener.Start();
            Task.Run(this.Listen);
        }

        public Dictionary<string, Func<HttpListenerRequest, string, string>> Routes { get; } = new Dictionary<string, Func<HttpListenerRequest, string, string>>();

        public Dictionary<string, Action> Actions { get; } = new Dictionary<string, Action>();

        public ChatServer Chat { get; private set; }

        /// <summary>Player records by id, made on first sight.</summary>
        public Dictionary<string, JsonObject> Players { get; } = new Dictionary<string, JsonObject>();

        public Guilds Guilds { get; private set; }

        /// <summary>The record of the player whose batch is running: the batch's "playerId".</summary>
        public JsonObject Caller { get; private set; }

        public void Dispose()
        {
            this.listener.Close();
        }

        private async Task Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await this.listener.GetContextAsync();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException)
                {
                    return;
                }
                _ = Task.Run(() => this.Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            Func<HttpListenerRequest, string, string> route;
            string reply = string.Empty;
            if (this.Routes.TryGetValue(context.Request.Url.AbsolutePath, out route))
            {
                try
                {
                    reply = route(context.Request, body);
                }
                catch (Failure failure)
                {
                    // A route fails with an HTTP status.
                    context.Response.StatusCode = (int)failure.Status;
                }
            }
            else
            {
                context.Response.StatusCode = 404;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private string RunBatch(HttpListenerRequest request, string body)
        {
            JsonArray data = new JsonArray();
            JsonObject reply = new JsonObject { ["serverTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), ["data"] = data };
            lock (this.Players)
            {
                JsonNode batch = JsonNode.Parse(body);
                this.Caller = this.Player(Text(batch.AsObject(), "playerId"));
                foreach (JsonNode command in batch["commands"].AsArray())
                {
                    data.Add(this.Run(command.AsObject()));
                }
                // The squad events left for the caller go back with this reply, once.
                if (this.Caller["messages"] != null)
                {
                    reply["messages"] = this.Caller["messages"].DeepClone();
                    this.Caller.Remove("messages");
                }
            }
            return reply.ToJsonString();
        }

        private JsonObject Run(JsonObject command)
        {
            JsonObject entry = new JsonObject { ["requestId"] = command["requestId"].DeepClone() };
            try
            {
                Action action;
                if (!this.Actions.TryGetValue((string)command["action"], out action))
                {
                    throw new Failure(UnknownAction);
                }
                JsonObject args = command["args"] as JsonObject;
                entry["result"] = action(this.Player(Text(args, "playerId")), args);
                entry["status"] = 0;
            }
            catch (Failure failure)
            {
                entry["status"] = failure.Status;
                entry["result"] = failure.Result;
            }
            return entry;
        }

        /// <summary>The record of the player, made on first sight; the game's own player starts as its player file says.</summary>
        public JsonObject Player(string id)
        {
            JsonObject player;
            if (!this.Players.TryGetValue(id, out player))
            {
                JsonObject storage = new JsonObject();
                foreach (string currency in new[] { "credits", "materials", "contraband" })
                {
                    storage[currency] = new JsonObject { ["amount"] = 0, ["capacity"] = StorageCapacity };
                }
                storage["crystals"] = new JsonObject { ["amount"] = 0 };
                player = new JsonObject { ["playerId"] = id, ["inventory"] = new JsonObject { ["storage"] = storage } };
                if (id == (string)this.game["playerId"])
                {
                    // Medals as the game counts them: attack rating + defense rating.
                    player["name"] = (string)this.game["name"];
                    player["faction"] = (string)this.game["faction"];
                    player["score"] = (int)this.game["scalars"]["attackRating"] + (int)this.game["scalars"]["defenseRating"];
                    player["buildings"] = this.Guilds.Levels(this.game["buildings"].AsArray());
                    foreach (KeyValuePair<string, JsonNode> item in this.game["inventory"]["storage"].AsObject())
                    {
                        (storage[item.Key] ??= new JsonObject())["amount"] = (int)item.Value["amount"];
                    }
                }
                this.Players[id] = player;
            }
            return player;
        }

        /// <summary>The non-empty string under key, or a BadArgument failure.</summary>
        public static string Text(JsonObject args, string key)
        {
            string text = null;
            if (args == null || !(args[key] is JsonValue value && value.TryGetValue(out text)) || string.IsNullOrEmpty(text))
            {
                throw new Failure(BadArgument);
            }
            return text;
        }

        /// <summary>The whole number under key if it is at least min, or a BadArgument failure.</summary>
        public static int Number(JsonObject args, string key, int min)
        {
            int number = 0;
            if (!(args[key] is JsonValue value && value.TryGetValue(out number)) || number < min)
            {
                throw new Failure(BadArgument);
            }
            return number;
        }
    }
}
