/*
 * Drives the hero and starship mobilization screens the way a player would: each test starts a
 * fresh game, opens a screen on a named building, taps grid cards and buttons through
 * UICamera.Notify, then advances time with Game.Run and checks labels, the player's currencies and
 * inventory. Screens are opened with the shared Open helper, which runs one frame so the layout is
 * built before any element is read. Taps here do not run a frame themselves; where a result needs
 * the game loop, the test calls Game.Run explicitly.
 */
using StaRTS.Main.Controllers;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Main.Views.UX.Screens;
using StaRTS.Main.Views.UX.Tags;
using StaRTS.Utils.Core;
using Xunit;
using static StaRTS.Tests.BuildingUpgradeTests;
using static StaRTS.Tests.ScreensTests;

namespace StaRTS.Tests
{
    public class MobilizationTests
    {
        private static CurrentPlayer Player
        {
            get { return Service.Get<CurrentPlayer>(); }
        }

        /// <summary>
        /// Every hero test starts from the level 1 hero mobilizer, so slot counts and locks below
        /// match that level.
        /// </summary>
        private static HeroMobilizationScreen OpenHeroes()
        {
            Game.Start();
            return Open(new HeroMobilizationScreen(Building("rebelHeroMobilizer1")));
        }

        /// <summary>
        /// Gives null rather than the text when the label sits under an inactive object, which lets
        /// tests tell a hidden label from an empty one.
        /// </summary>
        private static string Item(UXFactory screen, string grid, string item, string name)
        {
            UXLabel label = screen.GetElement<UXGrid>(grid).GetSubElement<UXLabel>(item, name);
            return label.Root.activeInHierarchy ? label.Text : null;
        }

        /// <summary>
        /// Taps a button inside a grid item; the item is found by its name in the grid, such as a
        /// hero or starship uid.
        /// </summary>
        private static void TapItem(UXFactory screen, string grid, string item, string name)
        {
            UICamera.Notify(screen.GetElement<UXGrid>(grid).GetSubElement<UXButton>(item, name).Root, "OnClick");
        }

        [Fact]
        public void HeroGridListsThePlayersHeroesAndLocksTheOnesNotUnlocked()
        {
            HeroMobilizationScreen screen = OpenHeroes();
            UXGrid grid = screen.GetElement<UXGrid>("TroopGrid");
            // The player has three heroes here; the captain sorts first and is affordable, while
            // the commando's card is locked and disabled.
            Assert.Equal(3, grid.Count);
            Assert.Equal("heroRebelCaptain1", ((HeroMobilizationTag)grid.GetItem(0).Tag).Hero.Uid);
            Assert.Equal("1,000", Item(screen, "TroopGrid", "heroRebelCaptain1", "LabelCredits"));
            Assert.Null(Item(screen, "TroopGrid", "heroRebelCaptain1", "LabelLocked"));
            Assert.Equal("Locked", Item(screen, "TroopGrid", "heroRebelCommando1", "LabelLocked"));
            Assert.False(grid.GetSubElement<UXButton>("heroRebelCommando1", "ButtonTroopItemCard").Enabled);
            // At this level the second slot is open and the third is locked.
            Assert.False(screen.GetElement<UXLabel>("LabelLocked2").Visible);
            Assert.True(screen.GetElement<UXLabel>("LabelLocked3").Visible);
            screen.Close(null);
            // Upgrading the mobilizer and buying out the soonest building contract finishes the
            // upgrade at once, so the level 2 building has three empty slots.
            Tap(Open(new BuildingUpgradeScreen(Building("rebelHeroMobilizer1"))), "ButtonPrimaryAction");
            Service.Get<SupportController>().BuyoutContract(Service.Get<SupportController>().FindSoonestBuildingContract());
            screen = Open(new HeroMobilizationScreen(Building("rebelHeroMobilizer2")));
            Assert.Equal("0/3", Text(screen, "LabelCapacityCount"));
            Assert.False(screen.GetElement<UXLabel>("LabelLocked3").Visible);
        }

        [Fact]
        public void QueuedHeroesCountDownOneAtATimeAndAFinishedOneWaitsInCamp()
        {
            HeroMobilizationScreen screen = OpenHeroes();
            // Queuing the captain and the sniper spends all credits; the later refund of 1500 for
            // the sniper shows the player started with 2500, the captain's 1,000 plus the sniper's
            // 1500.
            TapItem(screen, "TroopGrid", "heroRebelCaptain1", "ButtonTroopItemCard");
            TapItem(screen, "TroopGrid", "heroRebelSniper1", "ButtonTroopItemCard");
            Assert.Equal(0, Player.CurrentCreditsAmount);
            // Only the head of the queue counts down; the second entry waits for it to finish.
            Assert.Equal("30s", Text(screen, "LabelpBarTrainTime1"));
            Assert.Equal("Waiting", Text(screen, "LabelpBarTrainTime2"));
            Assert.Equal("2/2", Text(screen, "LabelCapacityCount"));
            Game.Run(1.5f);
            Assert.Equal("29s", Text(screen, "LabelpBarTrainTime1"));
            UXSlider bar = screen.GetElement<UXSlider>("pBarTrainTime1");
            float progress = bar.Value;
            Game.Run(Game.Frame);
            // The progress bar moves every frame, not just when the seconds label changes.
            Assert.True(bar.Value > progress);
            screen.Close(null);
            // Time keeps passing while the screen is closed: 30 s minus about 11.5 s elapsed
            // leaves about 18.5 s, shown as 19s on reopening.
            Game.Run(10f);
            screen = Open(new HeroMobilizationScreen(Building("rebelHeroMobilizer1")));
            Assert.Equal("19s", Text(screen, "LabelpBarTrainTime1"));
            Game.Run(20f);
            // Once finished, the captain stays in its slot as "In your camp" with no cancel
            // button, and the sniper's own countdown has begun.
            Assert.Equal("In your camp", Text(screen, "LabelpBarTrainTime1"));
            Assert.False(screen.GetElement<UXButton>("BtnCancel1").Visible);
            Assert.Equal("44s", Text(screen, "LabelpBarTrainTime2"));
            Assert.Equal(1, Player.Inventory.Hero.GetItemAmount("heroRebelCaptain1"));
            Game.Run(45f);
            Assert.Equal("In your camp", Text(screen, "LabelpBarTrainTime2"));
            // With both heroes in the camp every slot is used, so the captain's card can no longer
            // be tapped.
            Assert.True(screen.GetElement<UXElement>("SlotsFullText").Root.activeInHierarchy);
            Assert.False(screen.GetElement<UXGrid>("TroopGrid").GetSubElement<UXButton>("heroRebelCaptain1", "ButtonTroopItemCard").Enabled);
        }

        [Fact]
        public void CancelRefundsAQueuedHeroAndFinishBuysOutOnlyWhenAffordable()
        {
            HeroMobilizationScreen screen = OpenHeroes();
            TapItem(screen, "TroopGrid", "heroRebelCaptain1", "ButtonTroopItemCard");
            TapItem(screen, "TroopGrid", "heroRebelSniper1", "ButtonTroopItemCard");
            // Cancelling the waiting second entry refunds it and frees its slot, leaving one of
            // two used.
            Tap(screen, "BtnCancel2");
            Assert.Equal(1500, Player.CurrentCreditsAmount);
            Assert.Equal(string.Empty, Text(screen, "LabelpBarTrainTime2"));
            Assert.Equal("1/2", Text(screen, "LabelCapacityCount"));
            // Finishing the captain's remaining time costs one crystal.
            Assert.Equal("1", screen.GetElement<UXElement>("FinishCost").Root.transform.Find("LabelCrystals").GetComponent<UILabel>().text);
            // With 500 crystals removed the player cannot afford the buyout, so the tap leaves the
            // countdown at 30s.
            Player.Inventory.ModifyItemAmount("crystals", -500);
            Tap(screen, "BtnFinish");
            Assert.Equal("30s", Text(screen, "LabelpBarTrainTime1"));
            Player.Inventory.ModifyItemAmount("crystals", 500);
            Tap(screen, "BtnFinish");
            // With the crystals restored, the one-crystal buyout leaves 499 and puts the hero in
            // the camp at once.
            Assert.Equal(499, Player.CurrentCrystalsAmount);
            Assert.Equal("In your camp", Text(screen, "LabelpBarTrainTime1"));
            Assert.Equal(1, Player.Inventory.Hero.GetItemAmount("heroRebelCaptain1"));
            // After the buyout no troop contract remains for the building with id bld4.
            Assert.Empty(Service.Get<SupportController>().FindAllTroopContractsForBuilding("bld4"));
        }

        [Fact]
        public void InfoShowsTheHerosDetailsAndBackReturnsToTheQueue()
        {
            HeroMobilizationScreen screen = OpenHeroes();
            TapItem(screen, "TroopGrid", "heroRebelCaptain1", "BtnInfo");
            // The details view replaces the training queue panel and takes over the screen's back
            // button.
            Assert.False(screen.GetElement<UXElement>("PanelTrainingQueue").Visible);
            Assert.Equal("Rebel Captain (Level 1)", Text(screen, "DialogDetailsTitle"));
            Assert.Equal("Damage per second: 280", Text(screen, "LabelpBar1"));
            Assert.Equal(0.7f, screen.GetElement<UXSlider>("pBar1").Value);
            Assert.Equal("Defenses", Text(screen, "RightColumn1"));
            Assert.Equal("Standard damage", Text(screen, "RightColumn2"));
            Assert.Same(screen.GetElement<UXButton>("BtnBack"), screen.CurrentBackButton);
            // The next button steps to the following hero in the grid, the sniper.
            Tap(screen, "BtnHeroNext");
            Assert.Equal("Rebel Sniper (Level 1)", Text(screen, "DialogDetailsTitle"));
            Tap(screen, "BtnBack");
            Assert.True(screen.GetElement<UXElement>("PanelTrainingQueue").Visible);
            // Going back clears the details title and gives the back button up again.
            Assert.Null(Text(screen, "DialogDetailsTitle"));
            Assert.Null(screen.CurrentBackButton);
        }

        [Fact]
        public void StarshipsQueueWithTheirCostAndEachIsTakenOffOnlyWhenItIsDone()
        {
            Game.Start();
            StarshipMobilizationScreen screen = Open(new StarshipMobilizationScreen(Building("rebelFleetCommand1")));
            UXGrid grid = screen.GetElement<UXGrid>("StarshipGrid");
            // Four starships are listed; the bomber needs a higher Command Center and its card is
            // disabled, while the fourth queue slot needs a level 4 Fleet Command.
            Assert.Equal(4, grid.Count);
            Assert.Equal("Requires level 3 Command Center", Item(screen, "StarshipGrid", "shipRebelBomber1", "LabelRequirement"));
            Assert.False(grid.GetSubElement<UXButton>("shipRebelBomber1", "ButtonStarshipItemCard").Enabled);
            Assert.True(grid.GetSubElement<UXButton>("shipRebelDropship1", "ButtonStarshipItemCard").Enabled);
            Assert.Equal("Requires level 4 Fleet Command", screen.GetElement<UXGrid>("QueueGrid").GetSubElement<UXLabel>("3", "LabelQueueRequirement").Text);
            TapItem(screen, "StarshipGrid", "shipRebelStrike1", "ButtonStarshipItemCard");
            TapItem(screen, "StarshipGrid", "shipRebelGunship1", "ButtonStarshipItemCard");
            TapItem(screen, "StarshipGrid", "shipRebelDropship1", "ButtonStarshipItemCard");
            // The third ship is not affordable, so a frame is run to let the pay-me screen for the
            // missing materials appear on top.
            Game.Run(Game.Frame);
            PayMeScreen payMe = Service.Get<ScreenController>().GetHighestLevelScreen<PayMeScreen>();
            Assert.Equal("Get the missing 1,800 materials for crystals?", Text(payMe, "LabelBody"));
            // Buying the 1,800 missing materials with crystals leaves no materials and 482
            // crystals, and fills all three queue slots.
            Tap(payMe, "BtnPurchase");
            Assert.Equal(0, Player.CurrentMaterialsAmount);
            Assert.Equal(482, Player.CurrentCrystalsAmount);
            Assert.Equal("Capacity: 3/3", Text(screen, "LabelCapacity"));
            Assert.Equal("Waiting", Item(screen, "QueueGrid", "2", "LabelpBarTrainTime"));
            // After 53 s one gunship has been added to the player's special attacks, and the
            // dropship now heads the queue with more than 30 s left.
            Game.Run(53f);
            Assert.Equal(1, Player.GetSpecialAttackCount("shipRebelGunship1"));
            StarshipMobilizationTag head = (StarshipMobilizationTag)screen.GetElement<UXElement>("0").Tag;
            Assert.Equal("shipRebelDropship1", head.Starship.Uid);
            Assert.True(head.TimeLeft > 30);
        }
    }
}
