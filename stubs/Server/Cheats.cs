// Stand-in for the game server: the cheats.* actions, each changing the player record and answering with it as {"playerModel":...}.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace StandIn
{
    public static class Cheats
    {
        private static readonly Dictionary<string, string> CurrencyActions = new Dictionary<string, string>
        {
            { "cheats.setMyCredits", "credits" },
            { "cheats.setMyMaterials", "materials" },
            { "cheats.setMyContraband", "contraband" },
            { "cheats.setMyCrystals", "crystals" }
        };

        public static void Register(GameServer server)
        {
            foreach (KeyValuePair<string, string> currency in CurrencyActions)
            {
                server.Actions[currency.Key] = (p, a) => Set(p, Storage(p)[currency.Value].AsObject(), "amount", GameServer.Number(a, "amount", 0));
            }
            server.Actions["cheats.setCampaignPoints"] = (p, a) => Set(p, Map(p, "campaignPoints"), GameServer.Text(a, "campaignUid"), GameServer.Number(a, "amount", 0));
            server.Actions["cheats.addTroops"] = (p, a) => Add(p, "troops", GameServer.Text(a, "troopUid"), GameServer.Number(a, "quantity", 1));
            server.Actions["cheats.addSpecialAttacks"] = (p, a) => Add(p, "specialAttacks", GameServer.Text(a, "troopUid"), GameServer.Number(a, "quantity", 1));
            server.Actions["cheats.unlockEventUnit"] = (p, a) => Add(p, "eventUnits", GameServer.Text(a, "troopUid"), GameServer.Number(a, "quantity", 1));
            server.Actions["cheats.setBuildingLevel"] = (p, a) => Set(p, Map(p, "buildings"), GameServer.Text(a, "buildingType"), GameServer.Number(a, "level", 1));
            server.Actions["cheats.building.upgrade"] = UpgradeBuilding;
            server.Actions["cheats.setDeployableLevel"] = (p, a) => Set(p, Map(p, "deployables"), GameServer.Text(a, "unitTypeId"), GameServer.Number(a, "level", 1));
            server.Actions["cheats.unlockSingleMission"] = (p, a) => Set(p, Map(p, "missions"), GameServer.Text(a, "missionUid"), true);
            server.Actions["cheats.unlockAllMissions"] = (p, a) => Set(p, p, "allMissionsUnlocked", true);
            server.Actions["cheats.setTournamentPoints"] = (p, a) => Set(p, Map(p, "tournamentPoints"), GameServer.Text(a, "tournamentUid"), GameServer.Number(a, "points", 0));
            server.Actions["cheats.fillCurrencyStorage"] = FillStorage;
            server.Actions["cheats.error"] = (p, a) => throw new Failure((uint)GameServer.Number(a, "code", 1));
            server.Actions["cheats.pvp.chooseOpponent"] = (p, a) => ChooseOpponent(server, p, GameServer.Text(a, "opponentId"));
        }

        private static JsonObject Storage(JsonObject player)
        {
            return player["inventory"]["storage"].AsObject();
        }

        /// <summary>The answer to a cheat: the whole player record.</summary>
        private static JsonNode Model(JsonObject player)
        {
            return new JsonObject { ["playerModel"] = player.DeepClone() };
        }

        private static JsonObject Map(JsonObject player, string name)
        {
            if (player[name] == null)
            {
                player[name] = new JsonObject();
            }
            return player[name].AsObject();
        }

        private static JsonNode Set(JsonObject player, JsonObject map, string key, JsonNode value)
        {
            map[key] = value;
            return Model(player);
        }

        private static JsonNode Add(JsonObject player, string map, string key, int quantity)
        {
            JsonObject counts = Map(player, map);
            return Set(player, counts, key, (counts[key] == null ? 0 : (int)counts[key]) + quantity);
        }

        /// <summary>Raises the named building one level; a building the player lacks fails.</summary>
        private static JsonNode UpgradeBuilding(JsonObject player, JsonObject args)
        {
            JsonObject buildings = Map(player, "buildings");
            string id = GameServer.Text(args, "buildingId");
            if (buildings[id] == null)
            {
                throw new Failure(GameServer.BadArgument);
            }
            return Set(player, buildings, id, (int)buildings[id] + 1);
        }

        /// <summary>Fills each currency that has a storage capacity to that capacity.</summary>
        private static JsonNode FillStorage(JsonObject player, JsonObject args)
        {
            foreach (KeyValuePair<string, JsonNode> item in Storage(player))
            {
                if (item.Value["capacity"] != null)
                {
                    item.Value["amount"] = (int)item.Value["capacity"];
                }
            }
            return Model(player);
        }

        /// <summary>Any other known player is a target, with the currencies it holds; else it fails.</summary>
        private static JsonNode ChooseOpponent(GameServer server, JsonObject player, string opponentId)
        {
            JsonObject opponent;
            if (opponentId == (string)player["playerId"] || !server.Players.TryGetValue(opponentId, out opponent))
            {
                throw new Failure(GameServer.BadArgument);
            }
            JsonObject storage = Storage(opponent);
            return new JsonObject
            {
                ["playerId"] = opponentId,
                ["credits"] = (int)storage["credits"]["amount"],
                ["materials"] = (int)storage["materials"]["amount"],
                ["contraband"] = (int)storage["contraband"]["amount"]
            };
        }
    }
}
