using System.Collections.Generic;
using StaRTS.Audio;
using StaRTS.Main.Controllers;
using StaRTS.Main.Models.Squad;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Main.Views.UX.Screens;
using StaRTS.Utils.Core;
using UnityEngine;
using Xunit;
using static StaRTS.Tests.SquadTests;

namespace StaRTS.Tests
{
    public class SquadScreensTests
    {
        private static T Top<T>() where T : ScreenBase
        {
            Game.Run(Game.Frame * 2);
            return Service.Get<ScreenController>().GetHighestLevelScreen<T>();
        }

        private static void Tap(UXElement element)
        {
            UICamera.Notify(element.Root, "OnClick");
            Game.Run(Game.Frame);
        }

        private static void Tap(UXFactory layout, string name) => Tap(layout.GetElement<UXElement>(name));

        private static UXGrid Grid(UXFactory screen) => screen.GetElement<UXGrid>("SquadGrid");

        /// <summary>The names on the rows of the list, the Facebook row left out.</summary>
        private static List<string> Rows(UXFactory screen)
        {
            List<string> names = new List<string>();
            UXGrid grid = Grid(screen);
            for (int i = 0; i < grid.Count; i++)
            {
                UXLabel name = grid.GetSubElement<UXLabel>(grid.GetItem(i).Root.name, "LabelName");
                if (name != null)
                {
                    names.Add(name.Text);
                }
            }
            return names;
        }

        private static string Row(UXFactory screen, string name)
        {
            UXGrid grid = Grid(screen);
            for (int i = 0; i < grid.Count; i++)
            {
                UXLabel label = grid.GetSubElement<UXLabel>(grid.GetItem(i).Root.name, "LabelName");
                if (label != null && label.Text == name)
                {
                    return grid.GetItem(i).Root.name;
                }
            }
            return null;
        }

        private static bool Playing(string sound) => Service.Get<IAudioManager>().IsPlaying(AudioCategory.Effect, sound);

        [Fact]
        public void WithoutASquadThePanelListsFeaturedSquadsSearchesAndFiltersByFaction()
        {
            Reset("a:Rebel:300", "b:Rebel:100", "c:Rebel:0", "e:Empire:900");
            NewSquad("a", "Alpha", true);
            NewSquad("b", "Bravo", true);
            NewSquad("c", "Closed", false);
            NewSquad("e", "Delta", true);
            Game.Start();
            Game.RunUntil(() => Manager.FeaturedSquadDetailsIn);
            Manager.OpenSquadPanel();
            SquadJoinScreen screen = Top<SquadJoinScreen>();
            Assert.Equal(new[] { "Alpha", "Bravo" }, Rows(screen));
            Tap(screen, "TabSearch");
            Assert.True(Playing("sfx_button_squad_select"));
            screen.GetElement<UXInput>("InputSearch").Text = "l";
            Tap(screen, "BtnSearch");
            Game.RunUntil(() => Rows(screen).Count == 3);
            Assert.Equal(new[] { "Delta", "Alpha", "Closed" }, Rows(screen));
            Tap(screen, "BtnEmpire");
            Assert.Equal(new[] { "Delta" }, Rows(screen));
            Tap(screen, "BtnRebel");
            Assert.Equal(new[] { "Alpha", "Closed" }, Rows(screen));
        }

        private static SquadJoinScreen Searched(string term)
        {
            Manager.OpenSquadPanel();
            SquadJoinScreen screen = Top<SquadJoinScreen>();
            Tap(screen, "TabSearch");
            screen.GetElement<UXInput>("InputSearch").Text = term;
            Tap(screen, "BtnSearch");
            Game.RunUntil(() => Rows(screen).Count > 0);
            return screen;
        }

        [Fact]
        public void ASquadsInfoShowsItsMembersAndJoinJoinsAnOpenSquad()
        {
            Reset("a:Rebel:300", "b:Rebel:100");
            string alpha = NewSquad("a", "Alpha", true);
            As("b", "guild.join", "{'guildId':'" + alpha + "'}");
            Game.Start();
            Game.Run(1.1f);
            SquadJoinScreen screen = Searched("Alpha");
            string row = Row(screen, "Alpha");
            UXGrid grid = Grid(screen);
            Assert.False(grid.GetSubElement<UXButton>(row, "BtnPrimary").Visible);
            Tap(screen, row);
            Assert.True(Playing("sfx_button_more_info"));
            Tap(grid.GetSubElement<UXButton>(row, "BtnSecondary"));
            Assert.True(screen.GetElement<UXElement>("ContainerSquadInfo").Visible);
            UXGrid members = screen.GetElement<UXGrid>("SquadInfoGrid");
            Game.RunUntil(() => members.Count == 2);
            Assert.Equal("Alpha", screen.GetElement<UXLabel>("LabelSquadNameTop").Text);
            Assert.Equal("b", members.GetSubElement<UXLabel>("member_2", "LabelSquadInfoMemberName").Text);
            Tap(screen, "BtnJoinSquad");
            Game.RunUntil(() => Me.Squad != null);
            Game.Run(Game.Frame);
            Assert.Equal(alpha, Me.Squad.SquadID);
            Assert.Null(Service.Get<ScreenController>().GetHighestLevelScreen<ScreenBase>());
        }
    
        [Fact]
        public void AFailedJoinCanBeTriedAgainAndAClosedSquadTakesAnApplication()
        {
            Reset("a:Rebel:300", "c:Rebel:0");
            string alpha = NewSquad("a", "Alpha", true);
            string closed = NewSquad("c", "Closed", false);
            Game.Start();
            Game.Run(1.1f);
            SquadJoinScreen screen = Searched("l");
            UXGrid grid = Grid(screen);
            Server.Guilds.Squads[alpha]["open"] = false;
            Tap(screen, Row(screen, "Alpha"));
            UXButton join = grid.GetSubElement<UXButton>(Row(screen, "Alpha"), "BtnPrimary");
            Tap(join);
            Assert.True(Playing("sfx_button_next"));
            Game.RunUntil(() => Service.Get<ScreenController>().GetHighestLevelScreen<AlertScreen>() != null);
            Assert.Equal(Service.Get<Lang>().Get("GUILD_IS_NOT_OPEN_ENROLLMENT"), Top<AlertScreen>().GetElement<UXLabel>("LabelBody").Text);
            Assert.True(join.Enabled);
            Tap(screen, Row(screen, "Closed"));
            Tap(grid.GetSubElement<UXButton>(Row(screen, "Closed"), "BtnPrimary"));
            SquadJoinRequestScreen request = Top<SquadJoinRequestScreen>();
            request.GetElement<UXInput>("InputRequest").Text = "let me in";
            Tap(request, "BtnSend");
            Game.RunUntil(() => !request.IsLoaded());
            Assert.Equal("let me in", (string)Server.Guilds.Squads[closed]["requests"]["player-1"]);
        }
    }
}
