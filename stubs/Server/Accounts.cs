// Stand-in for the game server: the links of saved games to sign-in provider accounts, and logging in to a saved game.
using System;
using System.Text.Json.Nodes;

namespace StandIn
{
    public static class Accounts
    {
        public const uint AccountConflict = 1900;

        public static void Register(GameServer server)
        {
            server.Actions["player.account.external.register"] = (p, a) => Link(server, p, GameServer.Text(a, "providerId"), GameServer.Text(a, "externalAccountId"), (bool?)a["overrideExistingAccountRegistration"] == true);
            server.Actions["player.login"] = Login;
        }

        /// <summary>
        /// Links the provider's account to the player's record ("accounts": {provider: id}). When
        /// another record holds it, that game is the answer of an AccountConflict failure, unless
        /// override is set: then the link moves.
        /// </summary>
        private static JsonNode Link(GameServer server, JsonObject player, string provider, string accountId, bool overrideLink)
        {
            foreach (JsonObject other in server.Players.Values)
            {
                if (other != player && (string)other["accounts"]?[provider] == accountId)
                {
                    if (!overrideLink)
                    {
                        other["secret"] = (string)other["secret"] ?? Guid.NewGuid().ToString("N");
                        throw new Failure(AccountConflict, new JsonObject { ["playerId"] = other["playerId"].DeepClone(), ["secret"] = other["secret"].DeepClone(), ["name"] = other["name"]?.DeepClone(), ["scalars"] = other["scalars"]?.DeepClone(), ["playerModel"] = other.DeepClone() });
                    }
                    other["accounts"].AsObject().Remove(provider);
                }
            }
            if (player["accounts"] == null)
            {
                player["accounts"] = new JsonObject();
            }
            player["accounts"][provider] = accountId;
            return null;
        }

        /// <summary>The record of the player, if the secret is its own.</summary>
        private static JsonNode Login(JsonObject player, JsonObject args)
        {
            if (player["secret"] == null || (string)player["secret"] != GameServer.Text(args, "secret"))
            {
                throw new Failure(GameServer.BadArgument);
            }
            return new JsonObject { ["playerModel"] = player.DeepClone() };
        }
    }
}
