// Stand-in for the game server: the guild.* (squad) actions, on the squads, members, join requests, notifications, donations and battles it keeps in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;

namespace StandIn
{
    /// <summary>
    /// Squads by id: {"id","name","description","icon","faction","minScore","open","maxSize","created",
    /// "requests":{playerId:message},"notifications":[...]}. A player's standing is kept in its record:
    /// "name", "faction", "score", and in a squad "guildId", "role" (Owner, Officer, Member), "joinDate",
    /// "troopsDonated", "troopsReceived", "squadTroops" (donated troops held by uid), "troopRequest" and "lastTroopRequest";
    /// squad events meant for it wait in "messages" for its next reply. The acting player is the
    /// batch's caller; accept, reject, promote, demote and eject name their target in "playerId".
    /// Troop sizes and squad building storage come from the game's static data.
    /// </summary>
    public class Guilds
    {
        public const uint AlreadyInGuild = 20000, NameTaken = 20001, Full = 20002, NotOpen = 20003, ScoreTooLow = 20004, WrongFaction = 20005;
        public const uint NotInGuild = 20006, NotInSameGuild = 20015, NegativeAmount = 20016, OnlyTroops = 20018, NoCapacity = 20019;
        public const uint NotAllowed = 3;
        public const int MaxSize = 50;

        /// <summary>The game's GameConstants.SQUAD_TROOP_REQUEST_THROTTLE_MINUTES.</summary>
        public const int TroopRequestThrottleMinutes = 20;
        private static readonly string[] Roles = { "Member", "Officer", "Owner" };

        private readonly GameServer server;
        private readonly Dictionary<string, JsonObject> troops = new Dictionary<string, JsonObject>();
        private readonly Dictionary<string, int> squadStorage = new Dictionary<string, int>();
        private readonly Dictionary<string, JsonObject> squadBuildings = new Dictionary<string, JsonObject>();
        private int lastId;

        public Guilds(GameServer server)
        {
            this.server = server;
            string data = Path.Combine(AppContext.BaseDirectory, "Resources", "staticdata");
            foreach (JsonNode row in JsonNode.Parse(File.ReadAllText(Path.Combine(data, "troops.json"))).AsArray())
            {
                this.troops[(string)row["uid"]] = row.AsObject();
            }
            foreach (JsonNode row in JsonNode.Parse(File.ReadAllText(Path.Combine(data, "buildings.json"))).AsArray())
            {
                if ((string)row["type"] == "Squad")
                {
                    this.squadStorage[(string)row["upgradeGroup"] + (int)row["lvl"]] = (int)row["storage"];
                    this.squadBuildings[(string)row["uid"]] = row.AsObject();
                }
            }
            Dictionary<string, Func<JsonObject, JsonObject, JsonNode>> actions = new Dictionary<string, Func<JsonObject, JsonObject, JsonNode>>
            {
                ["guild.create"] = this.Create,
                ["guild.edit"] = this.Edit,
                ["guild.get"] = (me, args) => this.Details(this.OwnSquad(me)),
                ["guild.get.public"] = (me, args) => this.Details(this.Find(GameServer.Text(args, "guildId"))),
                ["guild.join"] = this.Join,
                ["guild.join.request"] = this.Apply,
                ["guild.join.accept"] = this.Accept,
                ["guild.join.reject"] = this.Reject,
                ["guild.promote"] = (me, args) => this.ChangeRole(me, args, "Member", "Officer", "promotion", "Promoted"),
                ["guild.demote"] = (me, args) => this.ChangeRole(me, args, "Officer", "Member", "demotion", "Demoted"),
                ["guild.eject"] = this.Eject,
                ["guild.leave"] = this.Leave,
                ["guild.list.open"] = (me, args) => this.Clans(this.Squads.Values.Where(s => (bool)s["open"] && (string)s["faction"] == (string)me["faction"])),
                ["guild.search.byName"] = (me, args) => this.Clans(this.Squads.Values.Where(s => ((string)s["name"]).Contains(GameServer.Text(args, "searchTerm"), StringComparison.OrdinalIgnoreCase))),
                ["guild.notifications.get"] = (me, args) => new JsonArray(this.OwnSquad(me)["notifications"].AsArray().Where(n => (long)n["date"] > GameServer.Number(args, "since", 0)).Select(n => n.DeepClone()).ToArray()),
                ["guild.battle.share"] = this.ShareBattle,
                ["guild.troops.request"] = this.RequestTroops,
                ["guild.troops.donate"] = this.Donate
            };
            foreach (KeyValuePair<string, Func<JsonObject, JsonObject, JsonNode>> action in actions)
            {
                server.Actions[action.Key] = (player, args) => action.Value(server.Caller, args);
            }
        }

        public Dictionary<string, JsonObject> Squads { get; } = new Dictionary<string, JsonObject>();

        /// <summary>Fought battles by id: {"attackerId","defenderId","stars","damagePercent"}.</summary>
        public Dictionary<string, JsonObject> Battles { get; } = new Dictionary<string, JsonObject>();

        public JsonObject Squad(JsonObject player)
        {
            JsonObject squad;
            return player["guildId"] != null && this.Squads.TryGetValue((string)player["guildId"], out squad) ? squad : null;
        }

        public IEnumerable<JsonObject> Members(JsonObject squad)
        {
            return this.server.Players.Values.Where(p => (string)p["guildId"] == (string)squad["id"]);
        }

        public int Score(JsonObject squad)
        {
            return this.Members(squad).Sum(Points);
        }

        /// <summary>The squads from the best score down.</summary>
        public List<JsonObject> Ranked()
        {
            return this.Squads.Values.OrderByDescending(this.Score).ToList();
        }

        /// <summary>The levels of the squad buildings among a player file's buildings, by upgrade group, as a record's "buildings" holds them.</summary>
        public JsonObject Levels(JsonArray buildings)
        {
            JsonObject levels = new JsonObject();
            foreach (JsonNode building in buildings)
            {
                JsonObject row;
                if (this.squadBuildings.TryGetValue((string)building["uid"], out row))
                {
                    levels[(string)row["upgradeGroup"]] = (int)row["lvl"];
                }
            }
            return levels;
        }

        public static int Points(JsonObject player)
        {
            return (int?)player["score"] ?? 0;
        }

        public static string Name(JsonObject player)
        {
            return (string)player["name"] ?? (string)player["playerId"];
        }

        public static JsonObject Restrictions(JsonObject squad)
        {
            return new JsonObject { ["maxSize"] = (int)squad["maxSize"], ["minScoreAtEnrollment"] = (int)squad["minScore"], ["faction"] = (string)squad["faction"], ["openEnrollment"] = (bool)squad["open"] };
        }

        private static long Now
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }

        private JsonObject Find(string id)
        {
            JsonObject squad;
            if (!this.Squads.TryGetValue(id, out squad))
            {
                throw new Failure(GameServer.BadArgument);
            }
            return squad;
        }

        private JsonObject OwnSquad(JsonObject player)
        {
            JsonObject squad = this.Squad(player);
            if (squad == null)
            {
                throw new Failure(NotInGuild);
            }
            return squad;
        }

        /// <summary>The member named by the arguments, in the caller's squad.</summary>
        private JsonObject Target(JsonObject squad, JsonObject args, string key)
        {
            JsonObject target;
            if (!this.server.Players.TryGetValue(GameServer.Text(args, key), out target) || this.Squad(target) != squad)
            {
                throw new Failure(NotInSameGuild);
            }
            return target;
        }

        private static int Rank(JsonObject player)
        {
            return Array.IndexOf(Roles, (string)player["role"]);
        }

        /// <summary>Fails unless the player holds at least the role.</summary>
        private static void Require(JsonObject player, string role)
        {
            if (Rank(player) < Array.IndexOf(Roles, role))
            {
                throw new Failure(NotAllowed);
            }
        }

        private void CanEnter(JsonObject player, JsonObject squad)
        {
            if (this.Squad(player) != null)
            {
                throw new Failure(AlreadyInGuild);
            }
            if ((string)squad["faction"] != (string)player["faction"])
            {
                throw new Failure(WrongFaction);
            }
            if (this.Members(squad).Count() >= (int)squad["maxSize"])
            {
                throw new Failure(Full);
            }
            if (Points(player) < (int)squad["minScore"])
            {
                throw new Failure(ScoreTooLow);
            }
        }

        private void Enter(JsonObject player, JsonObject squad, string role)
        {
            foreach (JsonObject other in this.Squads.Values)
            {
                other["requests"].AsObject().Remove((string)player["playerId"]);
            }
            player["guildId"] = (string)squad["id"];
            player["role"] = role;
            player["joinDate"] = Now;
            player["troopsDonated"] = 0;
            player["troopsReceived"] = 0;
        }

        private static void Quit(JsonObject player)
        {
            foreach (string key in new[] { "guildId", "role", "joinDate", "troopsDonated", "troopsReceived", "troopRequest" })
            {
                player.Remove(key);
            }
        }

        /// <summary>Adds to the squad's feed; dates only go up, so a poll since the last one misses none.</summary>
        private void Notify(JsonObject squad, JsonObject player, string type, string message, JsonObject data, string id = null)
        {
            long date = Math.Max(Now, ((long?)squad["lastDate"] ?? 0) + 1);
            squad["lastDate"] = date;
            squad["notifications"].AsArray().Add(new JsonObject
            {
                ["id"] = id ?? "notif" + ++this.lastId,
                ["playerId"] = (string)player["playerId"],
                ["name"] = Name(player),
                ["message"] = message,
                ["type"] = type,
                ["date"] = date,
                ["data"] = data
            });
        }

        /// <summary>Leaves a squad event for the player's next reply.</summary>
        private static void Tell(JsonObject player, string eventId, JsonObject squad)
        {
            if (player["messages"] == null)
            {
                player["messages"] = new JsonArray();
            }
            player["messages"].AsArray().Add(new JsonObject { ["eventId"] = eventId, ["guildId"] = (string)squad["id"], ["guildName"] = (string)squad["name"] });
        }

        private static string Unescape(JsonObject args, string key)
        {
            return WebUtility.UrlDecode((string)args[key] ?? string.Empty);
        }

        private JsonNode Details(JsonObject squad)
        {
            JsonArray members = new JsonArray();
            foreach (JsonObject player in this.Members(squad))
            {
                members.Add(Member(player));
            }
            return new JsonObject
            {
                ["id"] = (string)squad["id"],
                ["name"] = WebUtility.UrlEncode((string)squad["name"]),
                ["description"] = WebUtility.UrlEncode((string)squad["description"]),
                ["icon"] = (string)squad["icon"],
                ["rank"] = this.Ranked().IndexOf(squad) + 1,
                ["score"] = this.Score(squad),
                ["memberCount"] = members.Count,
                ["membershipRestrictions"] = Restrictions(squad),
                ["members"] = members
            };
        }

        private static JsonObject Member(JsonObject player)
        {
            return new JsonObject
            {
                ["playerId"] = (string)player["playerId"],
                ["name"] = Name(player),
                ["isOwner"] = (string)player["role"] == "Owner",
                ["isOfficer"] = (string)player["role"] == "Officer",
                ["score"] = Points(player),
                ["joinDate"] = (long)player["joinDate"],
                ["troopsDonated"] = (int)player["troopsDonated"],
                ["troopsReceived"] = (int)player["troopsReceived"]
            };
        }

        /// <summary>Squads as the open list and the search give them: an object of clans by id.</summary>
        private JsonNode Clans(IEnumerable<JsonObject> squads)
        {
            JsonObject clans = new JsonObject();
            List<JsonObject> ranked = this.Ranked();
            foreach (JsonObject squad in squads.OrderBy(ranked.IndexOf))
            {
                clans[(string)squad["id"]] = new JsonObject
                {
                    ["_id"] = (string)squad["id"],
                    ["faction"] = (string)squad["faction"],
                    ["name"] = WebUtility.UrlEncode((string)squad["name"]),
                    ["created"] = (long)squad["created"],
                    ["icon"] = (string)squad["icon"],
                    ["minScore"] = (int)squad["minScore"],
                    ["score"] = this.Score(squad),
                    ["rank"] = ranked.IndexOf(squad) + 1,
                    ["openEnrollment"] = (bool)squad["open"],
                    ["members"] = this.Members(squad).Count()
                };
            }
            return clans;
        }

        private static void Restrict(JsonObject squad, JsonObject me, JsonObject args)
        {
            squad["description"] = Unescape(args, "description");
            squad["icon"] = (string)args["icon"];
            squad["minScore"] = GameServer.Number(args, "minScoreAtEnrollment", 0);
            squad["open"] = (bool?)args["openEnrollment"] ?? false;
            if ((int)squad["minScore"] > Points(me))
            {
                throw new Failure(ScoreTooLow);
            }
        }

        private JsonNode Create(JsonObject me, JsonObject args)
        {
            string name = GameServer.Text(args, "name");
            if (this.Squad(me) != null)
            {
                throw new Failure(AlreadyInGuild);
            }
            if (this.Squads.Values.Any(s => string.Equals((string)s["name"], name, StringComparison.OrdinalIgnoreCase)))
            {
                throw new Failure(NameTaken);
            }
            JsonObject squad = new JsonObject
            {
                ["id"] = "squad" + ++this.lastId,
                ["name"] = name,
                ["faction"] = (string)me["faction"],
                ["maxSize"] = MaxSize,
                ["created"] = Now,
                ["requests"] = new JsonObject(),
                ["notifications"] = new JsonArray()
            };
            Restrict(squad, me, args);
            this.Squads[(string)squad["id"]] = squad;
            this.Enter(me, squad, "Owner");
            return this.Details(squad);
        }

        private JsonNode Edit(JsonObject me, JsonObject args)
        {
            JsonObject squad = this.OwnSquad(me);
            Require(me, "Officer");
            JsonObject edited = squad.DeepClone().AsObject();
            Restrict(edited, me, args);
            foreach (string key in new[] { "description", "icon", "minScore", "open" })
            {
                squad[key] = edited[key].DeepClone();
            }
            return null;
        }

        private JsonNode Join(JsonObject me, JsonObject args)
        {
            JsonObject squad = this.Find(GameServer.Text(args, "guildId"));
            this.CanEnter(me, squad);
            if (!(bool)squad["open"])
            {
                throw new Failure(NotOpen);
            }
            this.Enter(me, squad, "Member");
            this.Notify(squad, me, "join", null, null);
            return this.Details(squad);
        }

        private JsonNode Apply(JsonObject me, JsonObject args)
        {
            JsonObject squad = this.Find(GameServer.Text(args, "guildId"));
            this.CanEnter(me, squad);
            string message = Unescape(args, "message");
            squad["requests"][(string)me["playerId"]] = message;
            this.Notify(squad, me, "joinRequest", message, null);
            return null;
        }

        /// <summary>The applicant named in the arguments, with a request to the caller's squad.</summary>
        private JsonObject Applicant(JsonObject squad, JsonObject me, JsonObject args)
        {
            Require(me, "Officer");
            JsonObject applicant;
            if (!squad["requests"].AsObject().ContainsKey(GameServer.Text(args, "playerId")) || !this.server.Players.TryGetValue((string)args["playerId"], out applicant))
            {
                throw new Failure(GameServer.BadArgument);
            }
            squad["requests"].AsObject().Remove((string)args["playerId"]);
            return applicant;
        }

        private JsonNode Accept(JsonObject me, JsonObject args)
        {
            JsonObject squad = this.OwnSquad(me);
            JsonObject applicant = this.Applicant(squad, me, args);
            this.CanEnter(applicant, squad);
            this.Enter(applicant, squad, "Member");
            this.Notify(squad, applicant, "joinRequestAccepted", null, null);
            Tell(applicant, "JoinRequestAccepted", squad);
            return Member(applicant);
        }

        private JsonNode Reject(JsonObject me, JsonObject args)
        {
            JsonObject squad = this.OwnSquad(me);
            JsonObject applicant = this.Applicant(squad, me, args);
            this.Notify(squad, applicant, "joinRequestRejected", null, null);
            Tell(applicant, "JoinRequestRejected", squad);
            return null;
        }

        private JsonNode ChangeRole(JsonObject me, JsonObject args, string from, string to, string type, string eventId)
        {
            JsonObject squad = this.OwnSquad(me);
            Require(me, "Owner");
            JsonObject target = this.Target(squad, args, "playerId");
            if ((string)target["role"] != from)
            {
                throw new Failure(GameServer.BadArgument);
            }
            target["role"] = to;
            this.Notify(squad, target, type, null, new JsonObject { ["toRank"] = to });
            Tell(target, eventId, squad);
            return null;
        }

        private JsonNode Eject(JsonObject me, JsonObject args)
        {
            JsonObject squad = this.OwnSquad(me);
            Require(me, "Officer");
            JsonObject target = this.Target(squad, args, "playerId");
            if (Rank(target) >= Rank(me))
            {
                throw new Failure(NotAllowed);
            }
            Quit(target);
            this.Notify(squad, target, "ejected", null, null);
            Tell(target, "Ejected", squad);
            return null;
        }

        /// <summary>An owner who leaves hands the squad to its best officer, else its best member; the last one out closes it.</summary>
        private JsonNode Leave(JsonObject me, JsonObject args)
        {
            JsonObject squad = this.OwnSquad(me);
            bool owner = (string)me["role"] == "Owner";
            Quit(me);
            this.Notify(squad, me, "leave", null, null);
            JsonObject heir = this.Members(squad).OrderByDescending(Rank).ThenByDescending(Points).FirstOrDefault();
            if (heir == null)
            {
                this.Squads.Remove((string)squad["id"]);
            }
            else if (owner)
            {
                heir["role"] = "Owner";
            }
            return null;
        }

        private JsonNode ShareBattle(JsonObject me, JsonObject args)
        {
            JsonObject squad = this.OwnSquad(me);
            JsonObject battle;
            string id = GameServer.Text(args, "battleId");
            if (!this.Battles.TryGetValue(id, out battle) || ((string)battle["attackerId"] != (string)me["playerId"] && (string)battle["defenderId"] != (string)me["playerId"]))
            {
                throw new Failure(GameServer.BadArgument);
            }
            bool attack = (string)battle["attackerId"] == (string)me["playerId"];
            JsonObject opponent;
            this.server.Players.TryGetValue((string)battle[attack ? "defenderId" : "attackerId"], out opponent);
            this.Notify(squad, me, "shareBattle", Unescape(args, "message"), new JsonObject
            {
                ["battleId"] = id,
                ["type"] = attack ? "attack" : "defense",
                ["stars"] = (int)battle["stars"],
                ["damagePercent"] = (int)battle["damagePercent"],
                ["opponentId"] = (string)battle[attack ? "defenderId" : "attackerId"],
                ["opponentName"] = opponent == null ? null : Name(opponent),
                ["opponentFaction"] = opponent == null ? null : (string)opponent["faction"],
                ["faction"] = (string)me["faction"]
            });
            return null;
        }

        /// <summary>The storage of the player's squad building (from its "buildings" levels).</summary>
        private int Capacity(JsonObject player)
        {
            int storage;
            return player["buildings"] == null ? 0 : player["buildings"].AsObject().Sum(b => this.squadStorage.TryGetValue(b.Key + (int)b.Value, out storage) ? storage : 0);
        }

        /// <summary>The housing space of the donated troops the player holds.</summary>
        private int Held(JsonObject player)
        {
            return player["squadTroops"] == null ? 0 : player["squadTroops"].AsObject().Sum(t => (int)t.Value * (int)this.troops[t.Key]["size"]);
        }

        /// <summary>
        /// A newer request replaces the player's open one. Inside the throttle after the last one, a
        /// request fails unless it pays to skip the time left, in crystals as the game counts them
        /// (GameUtils.SecondsToCrystals: a crystal a started minute).
        /// </summary>
        private JsonNode RequestTroops(JsonObject me, JsonObject args)
        {
            JsonObject squad = this.OwnSquad(me);
            int capacity = this.Capacity(me);
            int held = this.Held(me);
            if (held >= capacity)
            {
                throw new Failure(NoCapacity);
            }
            long left = ((long?)me["lastTroopRequest"] ?? 0) + TroopRequestThrottleMinutes * 60 - Now;
            if (left > 0)
            {
                JsonNode crystals = me["inventory"]["storage"]["crystals"];
                int cost = (int)(left + 59) / 60;
                if (!((bool?)args["payToSkip"] ?? false) || (int)crystals["amount"] < cost)
                {
                    throw new Failure(NotAllowed);
                }
                crystals["amount"] = (int)crystals["amount"] - cost;
            }
            me["lastTroopRequest"] = Now;
            string id = "request" + ++this.lastId;
            me["troopRequest"] = id;
            this.Notify(squad, me, "troopRequest", Unescape(args, "message"), new JsonObject { ["amount"] = held, ["totalCapacity"] = capacity, ["amountRemaining"] = capacity - held }, id);
            return null;
        }

        /// <summary>
        /// Moves troops from the donor to the recipient's open request. A donation may not leave the
        /// donor a negative count, gives only troops (no heroes), and must fit the space left.
        /// </summary>
        private JsonNode Donate(JsonObject me, JsonObject args)
        {
            JsonObject squad = this.OwnSquad(me);
            JsonObject recipient = this.Target(squad, args, "recipientId");
            JsonObject donated = args["troopsDonated"] as JsonObject;
            if (recipient == me || recipient["troopRequest"] == null || donated == null)
            {
                throw new Failure(GameServer.BadArgument);
            }
            int count = 0;
            int space = 0;
            foreach (KeyValuePair<string, JsonNode> troop in donated)
            {
                JsonObject row;
                if (!this.troops.TryGetValue(troop.Key, out row) || (string)row["type"] == "Hero")
                {
                    throw new Failure(OnlyTroops);
                }
                int amount = (int)troop.Value;
                if (amount < 0 || me["troops"]?[troop.Key] == null || (int)me["troops"][troop.Key] < amount)
                {
                    throw new Failure(NegativeAmount);
                }
                count += amount;
                space += amount * (int)row["size"];
            }
            int capacity = this.Capacity(recipient);
            if (space > capacity - this.Held(recipient))
            {
                throw new Failure(NoCapacity);
            }
            if (recipient["squadTroops"] == null)
            {
                recipient["squadTroops"] = new JsonObject();
            }
            foreach (KeyValuePair<string, JsonNode> troop in donated)
            {
                me["troops"][troop.Key] = (int)me["troops"][troop.Key] - (int)troop.Value;
                recipient["squadTroops"][troop.Key] = ((int?)recipient["squadTroops"][troop.Key] ?? 0) + (int)troop.Value;
            }
            me["troopsDonated"] = (int)me["troopsDonated"] + count;
            recipient["troopsReceived"] = (int)recipient["troopsReceived"] + count;
            int remaining = capacity - this.Held(recipient);
            // One notification a donor and request, its amount the donor's running total.
            string id = (string)recipient["troopRequest"] + ":" + (string)me["playerId"];
            JsonArray notifications = squad["notifications"].AsArray();
            JsonNode earlier = notifications.FirstOrDefault(n => (string)n["id"] == id);
            int total = count + (earlier == null ? 0 : (int)earlier["data"]["amount"]);
            notifications.Remove(earlier);
            this.Notify(squad, me, "troopDonation", null, new JsonObject
            {
                ["recipientId"] = (string)recipient["playerId"],
                ["requestId"] = (string)recipient["troopRequest"],
                ["amount"] = total,
                ["totalCapacity"] = capacity,
                ["amountRemaining"] = remaining
            }, id);
            if (remaining <= 0)
            {
                recipient.Remove("troopRequest");
            }
            Tell(recipient, "TroopsDonated", squad);
            return null;
        }
    }
}
