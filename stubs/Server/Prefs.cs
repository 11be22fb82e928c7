// Stand-in for the game server: player.prefs.set, keeping the player's prefs in its record.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace StandIn
{
    public static class Prefs
    {
        /// <summary>The sent prefs replace the record's "prefs" or, without "replace", are merged into them.</summary>
        public static void Register(GameServer server)
        {
            server.Actions["player.prefs.set"] = (p, a) =>
            {
                JsonObject prefs = a["prefs"] as JsonObject;
                if (prefs == null)
                {
                    throw new Failure(GameServer.BadArgument);
                }
                if ((bool?)a["replace"] == true || p["prefs"] == null)
                {
                    p["prefs"] = new JsonObject();
                }
                foreach (KeyValuePair<string, JsonNode> pref in prefs)
                {
                    p["prefs"][pref.Key] = pref.Value?.DeepClone();
                }
                return null;
            };
        }
    }
}
