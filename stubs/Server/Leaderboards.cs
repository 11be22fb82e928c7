// Stand-in for the game server: the guild.leaderboard.* and player.leaderboard.* actions, ranking the squads and players it keeps.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace StandIn
{
    /// <summary>
    /// Squads rank by the sum of their members' "score", players by their "score", tournament
    /// leaders by the tournament points they hold; each board gives its best Size entries. A
    /// player's wins are counted from the battles the server keeps.
    /// </summary>
    public static class Leaderboards
    {
        public const int Size = 50;

        public static void Register(GameServer server)
        {
            Guilds guilds = server.Guilds;
            server.Actions["guild.leaderboard.getLeaders"] = (p, a) => new JsonArray(guilds.Ranked().Take(Size).Select(s => SquadEntry(guilds, s)).ToArray());
            server.Actions["player.leaderboard.getLeaders"] = (p, a) => new JsonArray(Ranked(server).Take(Size).Select(q => PlayerEntry(server, q)).ToArray());
            server.Actions["player.leaderboard.tournament.getLeaders"] = (p, a) => new JsonArray(server.Players.Values.Where(q => TournamentPoints(q) > 0).OrderByDescending(TournamentPoints).Take(Size).Select(q => PlayerEntry(server, q, TournamentPoints(q))).ToArray());
            server.Actions["player.leaderboard.getForFriends"] = (p, a) =>
            {
                HashSet<string> ids = new HashSet<string>(((string)a["friendIds"] ?? string.Empty).Split(','));
                ids.Add((string)p["playerId"]);
                return new JsonArray(Ranked(server).Where(q => ids.Contains((string)q["playerId"])).Select(q => PlayerEntry(server, q)).ToArray());
            };
        }

        private static List<JsonObject> Ranked(GameServer server)
        {
            return server.Players.Values.OrderByDescending(Guilds.Points).ToList();
        }

        private static int TournamentPoints(JsonObject player)
        {
            return player["tournamentPoints"] == null ? 0 : player["tournamentPoints"].AsObject().Sum(t => (int)t.Value);
        }

        private static JsonNode SquadEntry(Guilds guilds, JsonObject squad)
        {
            List<JsonObject> ranked = guilds.Ranked();
            int rank = ranked.IndexOf(squad) + 1;
            JsonObject data = new JsonObject
            {
                ["name"] = (string)squad["name"],
                ["icon"] = (string)squad["icon"],
                ["memberCount"] = guilds.Members(squad).Count(),
                ["membershipRestrictions"] = Guilds.Restrictions(squad)
            };
            return new JsonObject
            {
                ["_id"] = (string)squad["id"],
                ["rank"] = rank,
                ["percentile"] = rank * 100 / ranked.Count,
                ["value"] = guilds.Score(squad),
                ["account"] = new JsonObject { ["manimal"] = new JsonObject { ["data"] = data } }
            };
        }

        private static JsonNode PlayerEntry(GameServer server, JsonObject player, int? value = null)
        {
            string id = (string)player["playerId"];
            JsonObject squad = server.Guilds.Squad(player);
            IEnumerable<JsonObject> battles = server.Guilds.Battles.Values;
            return new JsonObject
            {
                ["_id"] = id,
                ["name"] = Guilds.Name(player),
                ["faction"] = (string)player["faction"],
                ["rank"] = Ranked(server).IndexOf(player) + 1,
                ["value"] = value ?? Guilds.Points(player),
                ["guildId"] = squad == null ? null : (string)squad["id"],
                ["guildName"] = squad == null ? null : (string)squad["name"],
                ["icon"] = squad == null ? null : (string)squad["icon"],
                ["attacksWon"] = battles.Count(b => (string)b["attackerId"] == id && (int)b["stars"] > 0),
                ["defensesWon"] = battles.Count(b => (string)b["defenderId"] == id && (int)b["stars"] == 0)
            };
        }
    }
}
