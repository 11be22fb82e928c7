/*
 * Checks crash reporting through the running game by reading the plugin's stored user name,
 * reports and metadata straight after logger calls, handled exceptions passed to the controller,
 * and a direct call to the static unhandled-exception handler. Metadata mirrors the current
 * player's balances and state, and is left empty when no player is set.
 */
using System;
using StaRTS.Externals.Crittercism;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Utils.Events;
using StaRTS.Utils.Core;
using StaRTS.Utils.Diagnostics;
using UnityEngine;
using Xunit;

namespace StaRTS.Tests
{
    public class CrashReportTests
    {
        [Fact]
        public void PlayerIdSetGivesThePluginItsUserNameOnce()
        {
            Game.Start();
            // The user name is set at start; a later PlayerIdSet with another id leaves it
            // unchanged.
            Assert.Equal("player-1", CrashReportPlugin.UserName);
            Service.Get<EventManager>().SendEvent(EventId.PlayerIdSet, "player-2");
            Assert.Equal("player-1", CrashReportPlugin.UserName);
        }

        [Fact]
        public void LoggedErrorIsReportedWithThePlayersMetadataAndWarningIsNot()
        {
            Game.Start();
            // A warning adds no report; an error adds one, with the player's values as metadata
            // strings.
            Service.Get<Logger>().Warn("low on fuel");
            Assert.Empty(CrashReportPlugin.Reports);
            Service.Get<Logger>().Error("engine on fire");
            Assert.Contains("engine on fire", Assert.Single(CrashReportPlugin.Reports));
            CurrentPlayer player = Service.Get<CurrentPlayer>();
            Assert.Equal(player.CurrentXPAmount.ToString(), CrashReportPlugin.MetaData["level"]);
            Assert.Equal(player.CurrentCreditsAmount.ToString(), CrashReportPlugin.MetaData["credit_balance"]);
            Assert.Equal(player.CurrentMaterialsAmount.ToString(), CrashReportPlugin.MetaData["alloy_balance"]);
            Assert.Equal(player.CurrentCrystalsAmount.ToString(), CrashReportPlugin.MetaData["crystal_balance"]);
            Assert.Equal("Rebel", CrashReportPlugin.MetaData["faction"]);
            Assert.Contains("HomeState", CrashReportPlugin.MetaData["CurrentGameState"]);
        }

        [Fact]
        public void HandledExceptionsAreReportedAndAFailedReportOnlyGoesToTheDebugLog()
        {
            Game.Start();
            CrittercismController controller = Service.Get<CrittercismController>();
            controller.LogHandledException(new InvalidOperationException("bad state"));
            controller.LogHandledException("bad message");
            Assert.Equal(2, CrashReportPlugin.Reports.Count);
            Assert.Contains("bad message", CrashReportPlugin.Reports[1]);
            Assert.Equal("1200", CrashReportPlugin.MetaData["level"]);
            // A null exception adds no report, so the count stays at two.
            controller.LogHandledException((Exception)null);
            Assert.Equal(2, CrashReportPlugin.Reports.Count);
        }

        [Fact]
        public void UnhandledExceptionOfAnyTypeIsReportedAndNoPlayerMeansNoMetadata()
        {
            Game.Start();
            // With no player set, the report is still made but carries no metadata.
            Service.Set<CurrentPlayer>(null);
            CrittercismController.OnUnresolvedExceptionHandler(null, new UnhandledExceptionEventArgs(new NullReferenceException("lost"), true));
            Assert.Contains("lost", Assert.Single(CrashReportPlugin.Reports));
            Assert.Empty(CrashReportPlugin.MetaData);
        }
    }
}
