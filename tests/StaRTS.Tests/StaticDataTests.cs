/*
 * Tests that rows loaded by Game.Start can be read and changed by uid and column name through
 * StaticDataSheet, and that those changes show in the objects handed out by the
 * StaticDataController found through Service. Each test starts the game itself before touching
 * Service or any sheet. An unknown uid or column makes a write return false and a read return
 * null, while text that cannot become the property's type throws.
 */
using System;
using System.Collections.Generic;
using StaRTS.Main.Controllers;
using StaRTS.Main.Models;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Utils;
using StaRTS.Utils.Core;
using Xunit;

namespace StaRTS.Tests
{
    public class StaticDataTests
    {
        [Fact]
        public void StaticDataSheetReadsAndWritesTheLoadedRowsByUidIgnoringCase()
        {
            Game.Start();
            Assert.Contains("empireCreditGen2", StaticDataSheet<BuildingTypeVO>.GetAllUids());
            // The uid is in capitals and the column in lower case, yet the row still matches, so
            // neither lookup depends on case.
            Assert.Equal(500, StaticDataSheet<BuildingTypeVO>.GetStaticEntryValue("EMPIRECREDITGEN2", "health"));
            // A column holding a list comes back as the whole array of uids, compared element by
            // element against the expected pair.
            Assert.Equal(new[] { "shipEmpireBomber1", "shipEmpireBomber2" }, StaticDataSheet<SupportVO>.GetStaticEntryValue("empireFleetCommand1", "ValidContracts"));
            Assert.True(StaticDataSheet<BuildingTypeVO>.SetStaticEntryValue("EmpireCreditGen2", "Health", "650"));
            // The sheet writes into the same row object the controller returns, so the new Health
            // of 650 is seen here without reloading.
            Assert.Equal(650, Service.Get<StaticDataController>().Get<BuildingTypeVO>("empireCreditGen2").Health);
            Assert.False(StaticDataSheet<BuildingTypeVO>.SetStaticEntryValue("noSuchBuilding", "Health", "1"));
            Assert.False(StaticDataSheet<BuildingTypeVO>.SetStaticEntryValue("empireCreditGen2", "NoSuchColumn", "1"));
            Assert.Null(StaticDataSheet<BuildingTypeVO>.GetStaticEntryValue("noSuchBuilding", "Health"));
            Assert.Null(StaticDataSheet<BuildingTypeVO>.GetStaticEntryValue("empireCreditGen2", "NoSuchColumn"));
        }

        [Fact]
        public void DataControllerGivesTheRowsOfEachSheet()
        {
            Game.Start();
            IDataController data = Service.Get<IDataController>();
            // The interface and the concrete controller are registered as one object, so either
            // way of asking reaches the same rows.
            Assert.Same(Service.Get<StaticDataController>(), data);
            TroopTypeVO hero = data.Get<TroopTypeVO>("heroEmpireSiegeTank1");
            Assert.Equal(TroopType.Hero, hero.Type);
            Assert.Equal(FactionType.Empire, hero.Faction);
            Assert.Equal(15, hero.Size);
            Assert.Equal(4, hero.ProjectileType.SplashRadius);
            Assert.False(data.Get<TroopTypeVO>("heroEmpireDecoy1").PlayerFacing);
            BuildingTypeVO generator = data.Get<BuildingTypeVO>("empireCreditGen3");
            Assert.Equal(BuildingType.ResourceGenerator, generator.Type);
            Assert.Equal("empireHQ2", generator.BuildingRequirement);
            // A row with no requirement gives null, not an empty string.
            Assert.Null(data.Get<BuildingTypeVO>("empireCreditGen2").BuildingRequirement);
            // GetOptional answers null for a missing uid where Get throws KeyNotFoundException.
            Assert.Null(data.GetOptional<TroopTypeVO>("noSuchTroop"));
            Assert.Throws<KeyNotFoundException>(() => data.Get<TroopTypeVO>("noSuchTroop"));
            List<SpecialAttackTypeVO> ships = data.GetAll<SpecialAttackTypeVO>();
            // The loaded data holds eight special attacks.
            Assert.Equal(8, ships.Count);
            Assert.Contains(ships, s => s.Faction == FactionType.Rebel && s.ProjectileType.SplashRadius == 2);
            Assert.Equal(FactionType.Rebel, data.Get<CampaignStoreVO>("storeOutpostRaidRebel1").Faction);
        }

        [Fact]
        public void SetStaticEntryValueConvertsTheTextToThePropertyType()
        {
            Game.Start();
            Assert.True(StaticDataSheet<TroopTypeVO>.SetStaticEntryValue("troopEmpireRifleman1", "PlayerFacing", "False"));
            Assert.True(StaticDataSheet<TroopTypeVO>.SetStaticEntryValue("troopEmpireRifleman1", "AssetName", "troop_new"));
            TroopTypeVO troop = Service.Get<IDataController>().Get<TroopTypeVO>("troopEmpireRifleman1");
            Assert.False(troop.PlayerFacing);
            Assert.Equal("troop_new", troop.AssetName);
            // Text that is not a number fails to convert to the integer Size and throws
            // FormatException.
            Assert.Throws<FormatException>(() => StaticDataSheet<TroopTypeVO>.SetStaticEntryValue("troopEmpireRifleman1", "Size", "big"));
            // A string is not cast to the enum Faction, so this write throws InvalidCastException
            // instead of returning false.
            Assert.Throws<InvalidCastException>(() => StaticDataSheet<TroopTypeVO>.SetStaticEntryValue("troopEmpireRifleman1", "Faction", "Rebel"));
            // Both failed writes leave the row unchanged: Size stays 1 and Faction stays Empire.
            Assert.Equal(1, troop.Size);
            Assert.Equal(FactionType.Empire, troop.Faction);
        }
    }
}
