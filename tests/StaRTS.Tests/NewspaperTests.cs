/*
 * Tests the Holonet newspaper screen against a locally hosted game server: Start first makes sure
 * that server exists and the game is told its URL, then waits for a prefs sync so the server's
 * clock is known before any entry's show window is checked. Helpers open the newspaper on an entry
 * uid, tap elements and run a frame after each tap, and read the thumbnail grid back as uids. Act
 * records the cookies of the newspaper, AdColony and Tapjoy events raised while an entry's action
 * button is tapped, so tests can check both the events and the screen that ends on top. The shown
 * entries, their texts, images and read list are checked against the prefs kept both in the game
 * and on the server.
 */
using StaRTS.Externals.AdColony;
using StaRTS.Externals.Manimal;
using StaRTS.Externals.Tapjoy;
using StaRTS.Main.Controllers;
using StaRTS.Main.Models.Commands.Player;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Utils.Events;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Main.Views.UX.Screens;
using StaRTS.Utils;
using StaRTS.Utils.Core;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace StaRTS.Tests
{
    public class NewspaperTests
    {
        /// <summary>
        /// The entries shown now, in their sort order; other entries in the data fall outside their
        /// window, faction or locale.
        /// </summary>
        private static readonly string[] Shown = { "newsCupOpens", "newsRaid", "newsCrystalSale", "newsHolonet", "newsVideo", "newsOffers", "newsWelcome" };

        /// <summary>Starts the game and waits for the server's clock: the entries' dates are real ones.</summary>
        private static void Start()
        {
            // Reading Game.Server before Game.Start hosts the server and sets STARTS_SERVER_URL,
            // so the variable is already set when the engine starts.
            Assert.NotNull(Game.Server);
            Game.Start();
            bool answered = false;
            SetPrefsCommand command = new SetPrefsCommand(false);
            // The success callback sets the flag, and RunUntil keeps running frames until it does
            // or five seconds pass.
            command.AddSuccessCallback((response, cookie) => answered = true);
            Service.Get<ServerAPI>().Sync(command);
            Game.RunUntil(() => answered);
        }

        private static NewspaperScreen Open(string uid)
        {
            // A null uid opens on the first shown entry.
            NewspaperScreen screen = new NewspaperScreen(uid);
            Service.Get<ScreenController>().AddScreen(screen);
            Game.Run(Game.Frame);
            return screen;
        }

        private static void Tap(UXFactory layout, string name)
        {
            Tap(layout.GetElement<UXElement>(name));
        }

        private static void Tap(UXElement element)
        {
            UICamera.Notify(element.Root, "OnClick");
            // Unlike the ScreensTests helper, each tap here runs a frame so the screen reacts
            // before the test reads it.
            Game.Run(Game.Frame);
        }

        private static string Text(UXFactory layout, string name)
        {
            return layout.GetElement<UXLabel>(name).Text;
        }

        private static List<string> Thumbs(NewspaperScreen screen)
        {
            UXGrid grid = screen.GetElement<UXGrid>("GridThumbs");
            List<string> names = new List<string>();
            for (int i = 0; i < grid.Count; i++)
            {
                // Grid items are named uid plus "thumb", such as newsCupOpensthumb, so stripping
                // it gives the entry's uid.
                names.Add(grid.GetItem(i).Root.name.Replace("thumb", string.Empty));
            }
            return names;
        }

        private static ScreenBase Top()
        {
            return Service.Get<ScreenController>().GetHighestLevelScreen<ScreenBase>();
        }

        /// <summary>Opens the newspaper on the entry, taps the button and gives the events sent meanwhile.</summary>
        private static List<string> Act(string uid, string button)
        {
            List<string> seen = new List<string>();
            EventManager events = Service.Get<EventManager>();
            // Observers are registered before the screen opens, so events raised while it opens
            // are recorded as well as those from the tap.
            foreach (EventId id in new[] { EventId.NewspaperItemSelected, EventId.AdColonyOpen, EventId.TapjoyOfferWallSelect })
            {
                events.RegisterObserver(new Observer(seen), id, EventPriority.Default);
            }
            NewspaperScreen screen = Open(uid);
            Tap(screen, button);
            // Each action closes the newspaper.
            Assert.False(screen.IsLoaded());
            return seen;
        }

        [Fact]
        public void TheNewspaperListsTheEntriesShownNowInSortOrderAndOpensTheFirst()
        {
            Start();
            NewspaperScreen screen = Open(null);
            Assert.Equal("Holonet News", Text(screen, "LabelTitle"));
            Assert.Equal(Shown, Thumbs(screen));
            Assert.Equal("Tournament", screen.GetElement<UXGrid>("GridThumbs").GetSubElement<UXLabel>("newsCupOpensthumb", "LabelThumbText").Text);
            Assert.Equal("news_cup", screen.GetElement<UXTexture>("NewsImageLarge").Root.GetComponent<UITexture>().mainTexture.name);
            Assert.Equal("The Spring Cup is open", Text(screen, "LabelNextChapterIntro"));
            Assert.Equal("Enter", Text(screen, "LabelBtnAction"));
        }

        [Fact]
        public void OpeningOnAnEntrySelectsItAnotherThumbShowsAndIsReadAndClosingSavesTheReadEntries()
        {
            Start();
            NewspaperScreen screen = Open("newsRaid");
            UXGrid grid = screen.GetElement<UXGrid>("GridThumbs");
            // Opening on newsRaid selects the second thumbnail and uses the alternate layout with
            // two action buttons and no single action button.
            Assert.True(((UXCheckbox)grid.GetItem(1)).Selected);
            Assert.Equal("Raid the outpost", Text(screen, "LabelNextChapterIntroAlt"));
            Assert.Equal("Enter", Text(screen, "LabelBtnActionAlt1"));
            Assert.Equal("Store", Text(screen, "LabelBtnActionAlt2"));
            Assert.False(screen.GetElement<UXElement>("BtnAction").Visible);
            // Selecting another thumbnail switches the panel and clears the first selection.
            Tap(grid.GetItem(3));
            Assert.Equal("Read the Holonet", Text(screen, "LabelNextChapterIntro"));
            Assert.Equal("Read more", Text(screen, "LabelBtnAction"));
            Assert.False(((UXCheckbox)grid.GetItem(1)).Selected);
            Tap(grid.GetItem(1));
            Assert.True(screen.GetElement<UXElement>("NewsTextContainerAlt").Visible);
            // Closing stores the entries viewed in the order they were first viewed, each followed
            // by a pipe, and the same value then reaches the server's record for player-1.
            Tap(screen, "BtnClose");
            Assert.Null(Top());
            Assert.Equal("newsRaid|newsHolonet|", Service.Get<ServerPlayerPrefs>().GetPref(ServerPref.NewspaperArticlesViewed));
            Game.RunUntil(() => (string)Game.Server.Players["player-1"]["prefs"]?["NewspaperArticlesViewed"] == "newsRaid|newsHolonet|");
            Assert.Equal("newsRaid|newsHolonet|", (string)Game.Server.Players["player-1"]["prefs"]["NewspaperArticlesViewed"]);
        }

        [Fact]
        public void ActionButtonsOpenTheStoreTheCampaignAndTheLinkThenTheNewspaperCloses()
        {
            Start();
            // The sale's button raises the entry's own cookie and then "close", and leaves the
            // store on top.
            Assert.Equal(new[] { "news_sale", "close" }, Act("newsCrystalSale", "BtnAction"));
            StoreScreen store = Assert.IsType<StoreScreen>(Top());
            Assert.Equal("Store", Text(store, "LabelTitle"));
            Tap(store, "BtnClose");
            Act("newsRaid", "BtnActionAlt1");
            Assert.IsType<CampaignScreen>(Top());
            Service.Get<ScreenController>().CloseAll();
            // An uid that no shown entry has leaves the panel on the first entry, whose button still acts.
            Assert.Equal(new[] { "news_cup", "close" }, Act("newsEmpireDrill", "BtnAction"));
            Assert.IsType<CampaignScreen>(Top());
            Service.Get<ScreenController>().CloseAll();
            List<string> log = new List<string>();
            Application.RegisterLogCallback((message, stack, type) => log.Add(message));
            // The Holonet entry opens its link, which shows up as a log line, and leaves no screen
            // open.
            Act("newsHolonet", "BtnAction");
            Assert.Contains("OpenURL https://holonet.example/news", log);
            Assert.Null(Top());
        }

        [Fact]
        public void AdActionsShowTheNoOffersAlertUntilTheServiceHasInventory()
        {
            Start();
            foreach (string uid in new[] { "newsVideo", "newsOffers" })
            {
                // The cookie is "news_" plus the uid after its first four letters, lowered:
                // newsVideo gives news_video and newsOffers gives news_offers.
                Assert.Equal(new[] { "news_" + uid.Substring(4).ToLower(), "close" }, Act(uid, "BtnAction"));
                AlertScreen alert = Assert.IsType<AlertScreen>(Top());
                Assert.Equal("No offers", Text(alert, "LabelTitle"));
                // With no video or offer wall available each ad action ends on the "No offers"
                // alert.
                Tap(alert, "BtnPrimary");
            }
            Service.Get<AdColonyController>().AddVideo(AdColonyZone.Store);
            TapjoyManager.Instance.HasOfferWall = true;
            List<string> log = new List<string>();
            Application.RegisterLogCallback((message, stack, type) => log.Add(message));
            // With a Store-zone video and an offer wall available, the events start with
            // "newspaper" or "tapjoy" and no alert is left on top.
            Assert.Equal(new[] { "newspaper", "news_video", "close" }, Act("newsVideo", "BtnAction"));
            Assert.Contains("AdColony plays the Store video for newspaper", log);
            Assert.Equal(new[] { "tapjoy", "news_offers", "close" }, Act("newsOffers", "BtnAction"));
            Assert.True(TapjoyManager.Instance.OfferWallOpen);
            Assert.Null(Top());
        }

        [Fact]
        public void EntriesShowInTheirWindowToTheirFactionAndLocale()
        {
            Start();
            IDataController data = Service.Get<IDataController>();
            NewspaperEntryVO raid = data.Get<NewspaperEntryVO>("newsRaid");
            int tz = 3600;
            Assert.Equal(DateUtils.GetSecondsFromEpoch("00:00,01-03-2016"), raid.Start);
            // With a one-hour offset the raid shows from one hour before its start and stops one
            // hour before its end: one second earlier it is hidden.
            Assert.False(raid.CanShow(raid.Start - tz - 1, tz, FactionType.Rebel));
            Assert.True(raid.CanShow(raid.Start - tz, tz, FactionType.Rebel));
            Assert.False(raid.CanShow(raid.End - tz, tz, FactionType.Rebel));
            // The raid is for Rebels only, while the sale shows to the Empire too.
            Assert.False(raid.CanShow(raid.Start, 0, FactionType.Empire));
            NewspaperEntryVO sale = data.Get<NewspaperEntryVO>("newsCrystalSale");
            Assert.True(sale.CanShow(sale.Start, 0, FactionType.Empire));
            NewspaperEntryVO cup = data.Get<NewspaperEntryVO>("newsCupOpens");
            // The cup entry is hidden one second before its start even with the same one-hour
            // offset.
            Assert.False(cup.CanShow(cup.Start - 1, tz, FactionType.Rebel));
            // A locale list with en-us lets the sale show, one with only de-de hides it.
            sale.SupportedLocales = new[] { "de-de", "en-us" };
            Assert.True(sale.CanShow(sale.Start, 0, FactionType.Rebel));
            sale.SupportedLocales = new[] { "de-de" };
            Assert.False(sale.CanShow(sale.Start, 0, FactionType.Rebel));
            // Sort order sets the thumbnail order: newsWelcome moves to the front and newsOffers
            // to the end, and the sale, now limited to de-de, drops out of the six thumbnails.
            data.Get<NewspaperEntryVO>("newsOffers").SortOrder = int.MaxValue;
            data.Get<NewspaperEntryVO>("newsWelcome").SortOrder = -5;
            Assert.Equal(new[] { "newsWelcome", "newsCupOpens", "newsRaid", "newsHolonet", "newsVideo", "newsOffers" }, Thumbs(Open(null)));
        }

        [Fact]
        public void TheReadListKeepsSavedUidsOnceAndOnlyAddsEntriesThatShowInTheNewspaper()
        {
            Start();
            ServerPlayerPrefs prefs = Service.Get<ServerPlayerPrefs>();
            // The saved list has newsOffers twice and newsGone, which no shown entry has.
            prefs.SetPref(ServerPref.NewspaperArticlesViewed, "newsOffers|newsGone|newsOffers|");
            NewspaperScreen screen = Open(null);
            // The seventh thumbnail is newsWelcome, which has no action button.
            Tap(screen.GetElement<UXGrid>("GridThumbs").GetItem(6));
            Assert.Equal("Welcome, Commander", Text(screen, "LabelNextChapterIntro"));
            Assert.False(screen.GetElement<UXElement>("BtnAction").Visible);
            Tap(screen, "BtnClose");
            // Traced: the duplicate newsOffers is dropped, newsGone is kept, newsCupOpens, opened
            // first, is added, and newsWelcome is not.
            Assert.Equal("newsOffers|newsGone|newsCupOpens|", prefs.GetPref(ServerPref.NewspaperArticlesViewed));
        }

        private class Observer : IEventObserver
        {
            private readonly List<string> seen;

            public Observer(List<string> seen)
            {
                this.seen = seen;
            }

            /// <summary>
            /// Stores each cookie as a string in arrival order and returns NotEaten, so the event
            /// is not marked as eaten.
            /// </summary>
            public EatResponse OnEvent(EventId id, object cookie)
            {
                this.seen.Add((string)cookie);
                return EatResponse.NotEaten;
            }
        }
    }
}
