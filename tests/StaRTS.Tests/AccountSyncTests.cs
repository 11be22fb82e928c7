/*
 * Tests the account-link conflict flow. StartWithConflict puts a second saved game, linked to a
 * new Facebook id, on Game.Server, then registers that id for the current player, so that the sync
 * screen opens. Each test taps the screen through UICamera click messages and reads its labels. It
 * then checks which server game holds the link. Game.RunUntil waits wherever the outcome depends
 * on a server reply.
 */
using StaRTS.Main.Controllers;
using StaRTS.Main.Models.Commands.Player;
using StaRTS.Main.Models.Commands.Player.Account.External;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Main.Views.UX.Screens;
using StaRTS.Utils;
using StaRTS.Utils.Core;
using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace StaRTS.Tests
{
    public class AccountSyncTests
    {
        /// <summary>
        /// Saves another game on the server, linked to a new Facebook account, starts the game and
        /// registers that account for the player: the server answers with the other game.
        /// </summary>
        private static SocialAccountSyncScreen StartWithConflict(out string accountId)
        {
            accountId = Guid.NewGuid().ToString("N");
            // The other game is a copy of Resources/player.json that overrides only what the
            // assertions compare: id, name, faction, two Empire buildings, ratings, three droids,
            // a squad and the Facebook link.
            JsonObject other = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "player.json"))).AsObject();
            other["playerId"] = "player-2";
            other["name"] = "Night Raider";
            other["faction"] = "Empire";
            other["buildings"] = JsonNode.Parse("[{\"key\": \"bld1\", \"uid\": \"empireHQ2\"}, {\"key\": \"bld4\", \"uid\": \"empireHeroMobilizer1\"}]");
            // These sum to 900 + 100 = 1000, the medal count the screen is expected to show for
            // this game.
            other["scalars"] = new JsonObject { ["attackRating"] = 900, ["defenseRating"] = 100 };
            other["inventory"]["storage"]["droids"]["amount"] = 3;
            other["guildInfo"] = new JsonObject { ["guildId"] = "sq-9", ["guildName"] = "Dune Sharks" };
            other["accounts"] = new JsonObject { ["FACEBOOK"] = accountId };
            // The entry is stored before Game.Start, so it already exists when the registration
            // request reaches the server.
            lock (Game.Server.Players)
            {
                Game.Server.Players["player-2"] = other;
            }
            Game.Start();
            Service.Get<IAccountSyncController>().RegisterExternalAccount(new RegisterExternalAccountRequest(AccountProvider.FACEBOOK, accountId));
            // The screen exists only once the server reply is handled, so frames run until it
            // appears, and one more frame runs before it is returned.
            Game.RunUntil(() => Service.Get<ScreenController>().GetHighestLevelScreen<SocialAccountSyncScreen>() != null);
            Game.Run(Game.Frame);
            return Service.Get<ScreenController>().GetHighestLevelScreen<SocialAccountSyncScreen>();
        }

        private static void Tap(UXFactory layout, string name)
        {
            // Sends OnClick to the element's root GameObject, the message a tap delivers.
            UICamera.Notify(layout.GetElement<UXElement>(name).Root, "OnClick");
        }

        private static string Text(UXFactory layout, string name)
        {
            // Unlike BuildingUpgradeTests.Text, this reads a label even while it is hidden.
            return layout.GetElement<UXLabel>(name).Text;
        }

        private static string LinkOf(string playerId)
        {
            lock (Game.Server.Players)
            {
                // An unlinked game gives null. The null-conditional stops at a missing accounts
                // object, and a null JsonNode casts to a null string.
                return (string)Game.Server.Players[playerId]["accounts"]?["FACEBOOK"];
            }
        }

        [Fact]
        public void AConflictShowsBothGamesAndKeepingThisOneMovesTheLinkHere()
        {
            string accountId;
            SocialAccountSyncScreen screen = StartWithConflict(out accountId);
            // The left column is the game being played, and the right column is the game planted
            // by StartWithConflict.
            Assert.Equal("Another game is saved for this Facebook account. Choose one.", Text(screen, "LabelBody"));
            Assert.Equal("Call sign: Commander", Text(screen, "LabelCallSignLeft"));
            Assert.Equal("Medals: 1440", Text(screen, "LabelBasePtsLeft"));
            Assert.Equal("Faction: Rebel", Text(screen, "LabelFactionLeft"));
            Assert.Equal("No squad", Text(screen, "LabelSquadLeft"));
            Assert.Equal("Call sign: Night Raider", Text(screen, "LabelCallSignRight"));
            Assert.Equal("Medals: 1000", Text(screen, "LabelBasePtsRight"));
            Assert.Equal("Faction: Empire", Text(screen, "LabelFactionRight"));
            Assert.Equal("Squad: Dune Sharks", Text(screen, "LabelSquadRight"));
            Tap(screen, "OptionRight");
            Assert.False(screen.GetElement<UXElement>("AccountSelect").Visible);
            Assert.Equal("Load the game linked to Facebook?", Text(screen, "LabelBodyConfirm"));
            Tap(screen, "ButtonBack");
            Assert.True(screen.GetElement<UXElement>("AccountSelect").Visible);
            Assert.False(screen.GetElement<UXElement>("Confirm").Visible);
            Tap(screen, "OptionLeft");
            Assert.Equal("Link this game to Facebook?", Text(screen, "LabelBodyConfirm"));
            Assert.Equal("Medals: 1440", Text(screen, "LabelBasePtsConfirm"));
            // The screen closes at once, but the link moves only after the server answers, so the
            // test waits for it.
            Tap(screen, "ButtonConfirm");
            Assert.False(screen.IsLoaded());
            Game.RunUntil(() => LinkOf("player-1") == accountId);
            Assert.Equal(accountId, LinkOf("player-1"));
            Assert.Null(LinkOf("player-2"));
        }

        [Fact]
        public void LoadingTheOtherGameSwitchesThePlayer()
        {
            string accountId;
            SocialAccountSyncScreen screen = StartWithConflict(out accountId);
            IDataController data = Service.Get<IDataController>();
            SupportController support = Service.Get<SupportController>();
            // Both jobs are started on player-1 before the switch. The later assertions expect
            // none of that to carry over: the free droids are player-2's three, rebelHQ2 is gone,
            // and no hero arrives.
            support.StartHeroMobilization(data.Get<TroopTypeVO>("heroRebelCaptain1"), BuildingUpgradeTests.Building("rebelHeroMobilizer1"));
            support.StartBuildingUpgrade(data.Get<BuildingTypeVO>("rebelHQ3"), BuildingUpgradeTests.Building("rebelHQ2"));
            Tap(screen, "OptionRight");
            Tap(screen, "ButtonConfirm");
            Game.RunUntil(() => Service.Get<CurrentPlayer>().PlayerId == "player-2");
            Assert.Equal(3, support.FreeDroids);
            CurrentPlayer player = Service.Get<CurrentPlayer>();
            Assert.Equal("player-2", player.PlayerId);
            Assert.Equal("Night Raider", player.PlayerName);
            Assert.Equal(FactionType.Empire, player.Faction);
            Assert.Equal(1000, player.PlayerMedals);
            Assert.False(screen.IsLoaded());
            Assert.Equal(accountId, LinkOf("player-2"));
            Assert.Null(BuildingUpgradeTests.Building("rebelHQ2"));
            // empireHeroMobilizer1 exists only among player-2's buildings, so finding it shows
            // that the base was replaced.
            BuildingUpgradeScreen upgrade = ScreensTests.Open(new BuildingUpgradeScreen(BuildingUpgradeTests.Building("empireHeroMobilizer1")));
            Assert.Equal("Upgrade Hero Mobilizer to level 2", Text(upgrade, "DialogBldgUpgradeTitle"));
            Game.Run(60f);
            Assert.Equal(0, player.Inventory.Hero.GetItemAmount("heroRebelCaptain1"));
        }
    }
}
