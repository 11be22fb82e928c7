// Stand-in for the game server: the tournament rank action, computed from the tournament points the players hold.
using System;
using System.Text.Json.Nodes;

namespace StandIn
{
    public static class Tournaments
    {
        public static void Register(GameServer server)
        {
            server.Actions["player.tournament.getRank"] = (p, a) => Rank(server, p, GameServer.Text(a, "tournamentUid"));
        }

        /// <summary>
        /// The player's points in the tournament and the share of its players (those holding points
        /// there, and the player) ranked at or above the player, in whole percent rounded up.
        /// </summary>
        private static JsonNode Rank(GameServer server, JsonObject player, string tournamentUid)
        {
            int points = Points(player, tournamentUid);
            int above = 0;
            int players = 1;
            foreach (JsonObject other in server.Players.Values)
            {
                if (other != player && other["tournamentPoints"]?[tournamentUid] != null)
                {
                    players++;
                    above += Points(other, tournamentUid) > points ? 1 : 0;
                }
            }
            return new JsonObject { ["percentile"] = (int)Math.Ceiling((above + 1) * 100.0 / players), ["points"] = points };
        }

        private static int Points(JsonObject player, string tournamentUid)
        {
            return (int?)player["tournamentPoints"]?[tournamentUid] ?? 0;
        }
    }
}
