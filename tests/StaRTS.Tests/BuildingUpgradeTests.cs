/*
 * Tests the building upgrade screen and the pay-me prompts it raises, against the starting base
 * the game loads. Building finds a base entity by type uid, walking the EntityController's
 * BuildingNode list. Other test classes reuse Building and Text. Screens are opened and tapped
 * through ScreensTests, and Game.Run advances game time so that timed upgrades complete. Amounts
 * are checked against the starting wallet the tests assert: 2500 credits, 2500 materials, 500
 * crystals, and two free droids.
 */
using Net.RichardLord.Ash.Core;
using StaRTS.Main.Controllers;
using StaRTS.Main.Models.Entities.Components;
using StaRTS.Main.Models.Entities.Nodes;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Utils;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Main.Views.UX.Screens;
using StaRTS.Utils.Core;
using Xunit;
using static StaRTS.Tests.ScreensTests;

namespace StaRTS.Tests
{
    public class BuildingUpgradeTests
    {
        public static Entity Building(string uid)
        {
            // Nodes form a linked list from Head through Next. The first match wins, and null
            // means no building of that uid is in the base.
            for (BuildingNode node = Service.Get<EntityController>().GetNodeList<BuildingNode>().Head; node != null; node = node.Next)
            {
                if (node.BuildingComp.BuildingType.Uid == uid)
                {
                    return node.Entity;
                }
            }
            return null;
        }

        public static string Text(UXFactory layout, string name)
        {
            UXLabel label = layout.GetElement<UXLabel>(name);
            // A label whose GameObject is inactive in the hierarchy reads as null, so a hidden
            // label can be told apart from a shown empty one.
            return label.Root.activeInHierarchy ? label.Text : null;
        }

        private static PayMeScreen PayMe()
        {
            // The prompt appears only after a frame has run, so the frame comes before the lookup.
            Game.Run(Game.Frame);
            return Service.Get<ScreenController>().GetHighestLevelScreen<PayMeScreen>();
        }

        private static CurrentPlayer Player
        {
            // Looked up on each use rather than cached, so it follows whatever player the service
            // holds.
            get { return Service.Get<CurrentPlayer>(); }
        }

        [Fact]
        public void ShowsTheNextLevelWithItsCostTimeAndHitpoints()
        {
            Game.Start();
            BuildingUpgradeScreen screen = Open(new BuildingUpgradeScreen(Building("rebelCreditGen1")));
            Assert.Equal("Upgrade Credit Generator to level 2", Text(screen, "DialogBldgUpgradeTitle"));
            Assert.Equal("Upgrade time: 5m 0s", Text(screen, "LabelUpgradeTime"));
            Assert.Equal("600", Text(screen, "LabelMaterials"));
            Assert.Null(Text(screen, "LabelCredits"));
            Assert.Equal("Hit points", Text(screen, "LabelpBar1"));
            Assert.Equal("400", Text(screen, "LabelpBar1Current"));
            Assert.Equal("+100", Text(screen, "LabelpBar1Next"));
            // Both slider values match the hit points as fractions of 1000: 400/1000 = 0.4 now,
            // and (400 + 100)/1000 = 0.5 next.
            Assert.Equal(0.4f, screen.GetElement<UXSlider>("pBarCurrent1").Value);
            Assert.Equal(0.5f, screen.GetElement<UXSlider>("pBarNext1").Value);
            Assert.False(screen.GetElement<UXElement>("pBar2").Visible);
            // Empty rather than null: the requirement label is shown, with no text, when nothing
            // is required.
            Assert.Equal(string.Empty, Text(screen, "LabelUpgradeHQ"));
            // The preview shows the next level's model, not the current one.
            Assert.Equal("bldg_rebel_credit_gen_2", screen.GetElement<UXElement>("BldgImageFrame").Root.transform.GetChild(0).gameObject.name);
        }

        [Fact]
        public void ALockedUpgradeNamesItsRequirementAndCannotStart()
        {
            Game.Start();
            BuildingUpgradeScreen screen = Open(new BuildingUpgradeScreen(Building("rebelCreditGen2")));
            Assert.Equal("Requires level 3 Command Center", Text(screen, "LabelUpgradeHQ"));
            Tap(screen, "ButtonPrimaryAction");
            // Tapping a locked upgrade leaves the screen open and spends nothing.
            Assert.True(screen.IsLoaded());
            Assert.Equal(2500, Player.CurrentMaterialsAmount);
        }

        [Fact]
        public void UpgradeSpendsTheCostTakesADroidAndLevelsTheBuildingWhenDone()
        {
            Game.Start();
            Entity building = Building("rebelCreditGen1");
            BuildingUpgradeScreen screen = Open(new BuildingUpgradeScreen(building));
            Tap(screen, "ButtonPrimaryAction");
            Assert.False(screen.IsLoaded());
            Assert.Null(Service.Get<ScreenController>().GetHighestLevelScreen<ScreenBase>());
            // 2500 - 600 = 1900, the cost shown on the screen in the first test. One of the two
            // droids is now busy.
            Assert.Equal(1900, Player.CurrentMaterialsAmount);
            Assert.Equal(1, Service.Get<SupportController>().FreeDroids);
            Assert.Equal("Credit Generator (Level 1)", Text(Service.Get<UXController>().HUD, "LabelContextTitle"));
            // Upgrade time is 5m 0s = 300 s. At 299 s the building is still level 1, and at 301 s
            // it has levelled and the droid is back.
            Game.Run(299f);
            Assert.Equal(1, building.Get<BuildingComponent>().BuildingType.Lvl);
            Game.Run(2f);
            Assert.Equal("rebelCreditGen2", building.Get<BuildingComponent>().BuildingTO.Uid);
            Assert.Equal(2, Service.Get<SupportController>().FreeDroids);
        }

        [Fact]
        public void MissingCurrencyIsOfferedForCrystalsAndTakingTheOfferGoesOn()
        {
            Game.Start();
            Entity hq = Building("rebelHQ2");
            BuildingUpgradeScreen screen = Open(new BuildingUpgradeScreen(hq));
            Tap(screen, "ButtonPrimaryAction");
            PayMeScreen payMe = PayMe();
            // Both currencies are short, and the prompt names the missing amounts and one crystal
            // price for them.
            Assert.Equal("Get the missing 3,500 credits and 2,000 materials for crystals?", Text(payMe, "LabelBody"));
            Assert.Equal("55", Text(payMe, "LabelCrystals"));
            Tap(payMe, "BtnClose");
            Assert.True(screen.IsLoaded());
            // Closing the prompt keeps the upgrade screen open and spends no crystals.
            Assert.Equal(500, Player.CurrentCrystalsAmount);
            Tap(screen, "ButtonPrimaryAction");
            Tap(PayMe(), "BtnPurchase");
            Assert.False(screen.IsLoaded());
            // 500 - 55 = 445. The purchase tops up what was missing, and then the whole cost is
            // spent, leaving both currencies at 0.
            Assert.Equal(445, Player.CurrentCrystalsAmount);
            Assert.Equal(0, Player.CurrentCreditsAmount);
            Assert.Equal(0, Player.CurrentMaterialsAmount);
            Assert.Equal(1, Service.Get<SupportController>().FreeDroids);
        }

        [Fact]
        public void WithEveryDroidBusyTheDroidPromptComesFirstAndFinishesTheSoonestJob()
        {
            Game.Start();
            Entity generator = Building("rebelCreditGen1");
            Tap(Open(new BuildingUpgradeScreen(generator)), "ButtonPrimaryAction");
            Tap(Open(new BuildingUpgradeScreen(Building("rebelHeroMobilizer1"))), "ButtonPrimaryAction");
            // The generator's upgrade (300 s) and the mobilizer's upgrade hold both droids. After
            // 60 s, the generator has 240 s left.
            Game.Run(60f);
            Entity fleet = Building("rebelFleetCommand1");
            BuildingUpgradeScreen screen = Open(new BuildingUpgradeScreen(fleet));
            Tap(screen, "ButtonPrimaryAction");
            PayMeScreen payMe = PayMe();
            Assert.Equal("All droids are busy", Text(payMe, "LabelTitle"));
            Assert.Equal("4", Text(payMe, "LabelCrystals"));
            // Nothing is spent for the fleet upgrade while it waits on the prompt: 1900 is 2500
            // less only the generator's 600.
            Assert.Equal(1900, Player.CurrentMaterialsAmount);
            Tap(payMe, "BtnPurchase");
            // Four crystals finish the generator's upgrade at once, freeing its droid for the
            // fleet upgrade.
            Assert.Equal(2, generator.Get<BuildingComponent>().BuildingType.Lvl);
            Assert.Equal(496, Player.CurrentCrystalsAmount);
            Assert.False(screen.IsLoaded());
            Assert.Equal(0, Service.Get<SupportController>().FreeDroids);
            // 500 - 4 = 496 crystals. The fleet upgrade then takes that droid and 1900 - 900 =
            // 1000 materials.
            Assert.Equal(900, Player.CurrentMaterialsAmount);
        }

        [Fact]
        public void AScreenForAMissingBuildingClosesItself()
        {
            Game.Start();
            // A null entity makes the screen close itself as it opens, leaving no screen up.
            BuildingUpgradeScreen screen = Open(new BuildingUpgradeScreen(null));
            Assert.False(screen.IsLoaded());
            Assert.Null(Service.Get<ScreenController>().GetHighestLevelScreen<ScreenBase>());
        }

        [Fact]
        public void PromptsOpenOnlyWhenSomethingIsMissingAndTheOfferNeedsTheCrystals()
        {
            Game.Start();
            BuildingTypeVO requirement = null;
            IDataController data = Service.Get<IDataController>();
            // rebelFleetCommand2 has no requirement at level 1. rebelCreditGen3 is locked, and the
            // out parameter reports rebelHQ3 as the building it needs.
            Assert.True(UnlockUtils.IsUnlocked(data.Get<BuildingTypeVO>("rebelFleetCommand2"), 1, ref requirement));
            Assert.Null(requirement);
            Assert.False(UnlockUtils.IsUnlocked(data.Get<BuildingTypeVO>("rebelCreditGen3"), 1, ref requirement));
            Assert.Equal("rebelHQ3", requirement.Uid);
            // The player has exactly these amounts, and having exactly enough raises no prompt.
            // The same holds while a droid is free.
            Assert.False(PayMeScreen.ShowIfNotEnoughCurrency(2500, 2500, "x", null));
            Assert.False(PayMeScreen.ShowIfNoFreeDroids(null, null));
            object result = null;
            // One credit short raises the prompt. Buying passes its result to the callback, which
            // keeps it for HandleSoftCurrencyFlow.
            Assert.True(PayMeScreen.ShowIfNotEnoughCurrency(2501, 0, "x", (r, c) => result = r));
            Tap(PayMe(), "BtnPurchase");
            BuildingController buildings = Service.Get<BuildingController>();
            Assert.False(buildings.HandleSoftCurrencyFlow(null, "x"));
            Player.Inventory.ModifyItemAmount("crystals", -500);
            // With 0 crystals the flow fails and credits stay at 2500. With one crystal it
            // succeeds: the single missing credit costs it, leaving 2501 credits and 0 crystals.
            Assert.False(buildings.HandleSoftCurrencyFlow(result, "x"));
            Assert.Equal(2500, Player.CurrentCreditsAmount);
            Player.Inventory.ModifyItemAmount("crystals", 1);
            Assert.True(buildings.HandleSoftCurrencyFlow(result, "x"));
            Assert.Equal(2501, Player.CurrentCreditsAmount);
            Assert.Equal(0, Player.CurrentCrystalsAmount);
        }
    }
}
