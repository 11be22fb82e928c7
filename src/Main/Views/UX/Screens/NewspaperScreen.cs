/*
 * Shows newspaper entries as a row of thumbnail checkboxes beside one main panel. On load it keeps
 * the entries whose CanShow accepts the current server time, timezone offset and faction, and
 * sorts them by SortOrder. It restores viewed uids from a delimited server pref and selects the
 * requested starting entry, or else the first. Picking a thumbnail fills the panel and may mark
 * the entry viewed. Action buttons open screens, videos, offer walls or links and then close the
 * screen. On destroy the viewed uids are saved back to the pref and a save command is queued.
 */
using StaRTS.Audio;
using StaRTS.Externals.AdColony;
using StaRTS.Externals.EnvironmentManager;
using StaRTS.Externals.Manimal;
using StaRTS.Externals.Tapjoy;
using StaRTS.Main.Controllers;
using StaRTS.Main.Models;
using StaRTS.Main.Models.Commands.Player;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Utils;
using StaRTS.Main.Utils.Events;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Utils;
using StaRTS.Utils.Core;
using System;
using System.Collections.Generic;

namespace StaRTS.Main.Views.UX.Screens
{
    public class NewspaperScreen : ClosableScreen
    {
        private const string TITLE_LABEL = "LabelTitle";

        private const string ITEM_LIST = "GridNews";

        private const string ITEM_TEMPLATE = "NewsItem";

        private const string ITEM_IMAGE = "NewsImageLarge";

        private const string ITEM_PANEL_NEWS = "PanelNews";

        private const string ITEM_BUTTON = "BtnAction";

        private const string ITEM_BUTTON_TEXT = "LabelBtnAction";

        private const string ITEM_TITLE_TEXT = "LabelNextChapterIntro";

        private const string ITEM_DESC_TEXT = "LabelNextChapter";

        private const string THUMB_LIST = "GridThumbs";

        private const string THUMB_ITEM = "ThumbItem";

        private const string THUMB_IMAGE = "NewsImageThumb";

        private const string THUMB_TEXT = "LabelThumbText";

        private const string THUMB_SEEN_SPRITE = "SpriteIcoViewed";

        private const string NEWSPAPER_TEXT_GROUP = "NewsTextContainer";

        private const string ITEM_BUTTON_LEFT = "BtnActionAlt1";

        private const string ITEM_BUTTON_LEFT_TEXT = "LabelBtnActionAlt1";

        private const string ITEM_BUTTON_RIGHT = "BtnActionAlt2";

        private const string ITEM_BUTTON_RIGHT_TEXT = "LabelBtnActionAlt2";

        private const string ITEM_TITLE_TEXT_ALT = "LabelNextChapterIntroAlt";

        private const string ITEM_DESC_TEXT_ALT = "LabelNextChapterAlt";

        private const string NEWSPAPER_TEXT_GROUP_ALT = "NewsTextContainerAlt";

        private const string NEWSPAPER_ASSETS_FOLDER = "images/newspaper";

        /// <summary>
        /// Separates uids in the viewed-articles pref. The saved string ends with a trailing
        /// delimiter, which Split turns into an empty item that loading skips.
        /// </summary>
        public const char NEWSPAPER_PREFS_DELIMITER = '|';

        /// <summary>
        /// Visible entries in display order; thumbnail tags and SetMainPanel indexes are positions
        /// in this list.
        /// </summary>
        private List<NewspaperEntryVO> entries;

        private UXGrid thumbGrid;

        /// <summary>
        /// Viewed entry uids mapped to true; only keys whose value is true are saved. Keys come
        /// from the pref, from the starting entry, and from selecting entries with ShowNewspaper.
        /// </summary>
        private Dictionary<string, bool> viewedEntries;

        /// <summary>
        /// Uid to select on load; null means the first entry after sorting.
        /// </summary>
        private string startingUid;

        /// <summary>
        /// Entry currently drawn in the main panel; OnItemSelected ignores a reselection of it.
        /// </summary>
        private NewspaperEntryVO selectedItem;

        public NewspaperScreen(string scrollToNewspaperEntryVOUid) : base("gui_newspaper")
        {
            this.viewedEntries = new Dictionary<string, bool>();
            this.startingUid = scrollToNewspaperEntryVOUid;
        }

        protected override void OnScreenLoaded()
        {
            this.InitButtons();
            base.GetElement<UXLabel>("LabelTitle").Text = this.lang.Get("NEWSPAPER_TITLE");
            this.entries = new List<NewspaperEntryVO>();
            IDataController dataController = Service.Get<IDataController>();
            int time = (int)ServerTime.Time;
            int timezoneOffsetSeconds = Service.Get<EnvironmentController>().GetTimezoneOffsetSeconds();
            FactionType faction = Service.Get<CurrentPlayer>().Faction;
            foreach (NewspaperEntryVO entry in dataController.GetAll<NewspaperEntryVO>())
            {
                if (entry.CanShow(time, timezoneOffsetSeconds, faction))
                {
                    this.entries.Add(entry);
                }
            }
            this.entries.Sort(new Comparison<NewspaperEntryVO>(NewspaperScreen.CompareNewsPaperEntries));
            string pref = Service.Get<ServerPlayerPrefs>().GetPref(ServerPref.NewspaperArticlesViewed);
            // An empty pref splits into one empty string, which the check below skips; repeated
            // uids are skipped too, since Dictionary.Add throws on a duplicate key.
            string[] viewedUids = pref.Split(NEWSPAPER_PREFS_DELIMITER);
            for (int i = 0; i < viewedUids.Length; i++)
            {
                if (!string.IsNullOrEmpty(viewedUids[i]) && !this.viewedEntries.ContainsKey(viewedUids[i]))
                {
                    this.viewedEntries.Add(viewedUids[i], true);
                }
            }
            // An explicit starting uid is kept even if no visible entry matches it. In that case
            // no thumb is selected and selectedItem stays null, but index stays 0, so the first
            // entry is still drawn.
            if (this.startingUid == null && this.entries.Count > 0)
            {
                this.startingUid = this.entries[0].Uid;
            }
            int index = 0;
            UXCheckbox startingThumb = null;
            this.thumbGrid = base.GetElement<UXGrid>("GridThumbs");
            this.thumbGrid.SetTemplateItem("ThumbItem");
            for (int j = 0; j < this.entries.Count; j++)
            {
                NewspaperEntryVO entry = this.entries[j];
                // The clone name is the uid plus a suffix; the sub-element lookups below use it to
                // find this thumb's texture and label.
                string itemName = entry.Uid + "thumb";
                UXElement thumb = this.thumbGrid.CloneTemplateItem(itemName);
                // The list position is stored in Tag so OnThumbSelected can map the checkbox back
                // to its entry.
                thumb.Tag = j;
                ((UXCheckbox)thumb).OnSelected = new UXCheckboxSelectedDelegate(this.OnThumbSelected);
                ((UXCheckbox)thumb).Selected = false;
                this.thumbGrid.GetSubElement<UXTexture>(itemName, "NewsImageThumb").LoadTexture(entry.ThumbnailName);
                UXLabel thumbLabel = this.thumbGrid.GetSubElement<UXLabel>(itemName, "LabelThumbText");
                // An empty ThumbnailText clears the label instead of looking up an empty key.
                if (!string.IsNullOrEmpty(entry.ThumbnailText))
                {
                    thumbLabel.Text = this.lang.Get(entry.ThumbnailText);
                }
                else
                {
                    thumbLabel.Text = string.Empty;
                }
                this.thumbGrid.AddItem(thumb, j);
                // The starting entry is marked viewed whether or not ShowNewspaper is set, unlike
                // later selections. Setting selectedItem here means a later click on this thumb
                // does nothing.
                if (entry.Uid == this.startingUid)
                {
                    startingThumb = (UXCheckbox)thumb;
                    index = j;
                    this.selectedItem = entry;
                    if (!this.viewedEntries.ContainsKey(entry.Uid))
                    {
                        this.viewedEntries.Add(entry.Uid, true);
                    }
                }
            }
            if (this.entries.Count > 0)
            {
                if (startingThumb != null)
                {
                    // selectedItem already holds the starting entry, so any selection callback
                    // from this assignment would return early in OnItemSelected. The panel is
                    // drawn by the explicit SetMainPanel call instead.
                    startingThumb.Selected = true;
                }
                this.SetMainPanel(index);
            }
            this.thumbGrid.RepositionItems();
        }

        private void OnThumbSelected(UXCheckbox button, bool selected)
        {
            // Deselection events are ignored; only the newly selected checkbox drives the panel.
            if (selected)
            {
                Service.Get<IAudioManager>().PlayAudio("sfx_button_squad_select");
                int index = (int)button.Tag;
                this.OnItemSelected(index);
            }
        }

        private void OnItemSelected(int index)
        {
            NewspaperEntryVO entry = this.entries[index];
            // This is a reference comparison. Picking the entry already shown neither re-marks it
            // nor sends the event.
            if (entry == this.selectedItem)
            {
                return;
            }
            // Only entries with ShowNewspaper are marked viewed and reported by image name; other
            // entries just update the panel.
            if (entry.ShowNewspaper)
            {
                if (this.viewedEntries.ContainsKey(entry.Uid))
                {
                    this.viewedEntries[entry.Uid] = true;
                }
                else
                {
                    this.viewedEntries.Add(entry.Uid, true);
                }
                Service.Get<EventManager>().SendEvent(EventId.NewspaperItemSelected, entry.ImageName);
            }
            this.SetMainPanel(index);
            this.selectedItem = entry;
        }

        private void SetMainPanel(int index)
        {
            NewspaperEntryVO entry = this.entries[index];
            UXTexture image = base.GetElement<UXTexture>("NewsImageLarge");
            image.Visible = true;
            image.LoadTexture(entry.ImageName);
            // A secondary action selects the alternate layout with two buttons, Action on the left
            // and SecondaryAction on the right. Otherwise the single-button layout is used, and
            // its button is hidden when Action is Nothing.
            bool hasSecondaryAction = entry.SecondaryAction != NewspaperAction.Nothing;
            UXLabel titleLabel;
            UXLabel descLabel;
            UXButton actionButton;
            if (hasSecondaryAction)
            {
                titleLabel = base.GetElement<UXLabel>("LabelNextChapterIntroAlt");
                descLabel = base.GetElement<UXLabel>("LabelNextChapterAlt");
                UXElement altTextGroup = base.GetElement<UXElement>("NewsTextContainerAlt");
                altTextGroup.Visible = true;
                UXElement textGroup = base.GetElement<UXElement>("NewsTextContainer");
                textGroup.Visible = false;
                actionButton = base.GetElement<UXButton>("BtnAction");
                actionButton.Visible = false;
                UXButton leftButton = base.GetElement<UXButton>("BtnActionAlt1");
                base.GetElement<UXLabel>("LabelBtnActionAlt1").Text = this.lang.Get(entry.ActionText);
                // Each button carries the entry in Tag, and its handler reads the action from it
                // at click time. OnClicked is assigned on every call, replacing any earlier
                // delegate.
                leftButton.Tag = entry;
                leftButton.OnClicked = new UXButtonClickedDelegate(this.OnActionButtonClicked);
                leftButton.Visible = true;
                UXButton rightButton = base.GetElement<UXButton>("BtnActionAlt2");
                base.GetElement<UXLabel>("LabelBtnActionAlt2").Text = this.lang.Get(entry.SecondaryActionText);
                rightButton.Tag = entry;
                rightButton.OnClicked = new UXButtonClickedDelegate(this.OnSecondaryActionButtonClicked);
                rightButton.Visible = true;
            }
            else
            {
                titleLabel = base.GetElement<UXLabel>("LabelNextChapterIntro");
                descLabel = base.GetElement<UXLabel>("LabelNextChapter");
                UXElement textGroup = base.GetElement<UXElement>("NewsTextContainer");
                textGroup.Visible = true;
                UXElement altTextGroup = base.GetElement<UXElement>("NewsTextContainerAlt");
                altTextGroup.Visible = false;
                UXButton leftButton = base.GetElement<UXButton>("BtnActionAlt1");
                UXButton rightButton = base.GetElement<UXButton>("BtnActionAlt2");
                leftButton.Visible = false;
                rightButton.Visible = false;
                actionButton = base.GetElement<UXButton>("BtnAction");
                if (entry.Action != NewspaperAction.Nothing)
                {
                    base.GetElement<UXLabel>("LabelBtnAction").Text = this.lang.Get(entry.ActionText);
                    actionButton.Tag = entry;
                    actionButton.OnClicked = new UXButtonClickedDelegate(this.OnActionButtonClicked);
                    actionButton.Visible = true;
                }
                else
                {
                    actionButton.Visible = false;
                }
            }
            // Both layouts share this text fill; empty keys blank the title and description
            // labels.
            if (!string.IsNullOrEmpty(entry.TitleText))
            {
                titleLabel.Text = this.lang.Get(entry.TitleText);
            }
            else
            {
                titleLabel.Text = string.Empty;
            }
            if (!string.IsNullOrEmpty(entry.AdditionalText))
            {
                descLabel.Text = this.lang.Get(entry.AdditionalText);
            }
            else
            {
                descLabel.Text = string.Empty;
            }
        }

        /// <summary>
        /// True when the entry lacks ShowNewspaper, or when its uid is recorded with the value
        /// true.
        /// </summary>
        private bool HaveSeen(NewspaperEntryVO newspaperEntry)
        {
            return !newspaperEntry.ShowNewspaper || (this.viewedEntries.ContainsKey(newspaperEntry.Uid) && this.viewedEntries[newspaperEntry.Uid]);
        }

        /// <summary>
        /// An Adcolony or Tapjoy action that cannot run shows a no-inventory alert instead. Every
        /// action ends by reporting the entry's image and closing with a null result.
        /// </summary>
        private void HandleActionButton(NewspaperEntryVO entry, NewspaperAction action)
        {
            ScreenController screenController = Service.Get<ScreenController>();
            bool noInventory = false;
            switch (action)
            {
                case NewspaperAction.Campaign:
                case NewspaperAction.Tournament:
                    // Campaign and Tournament both open the campaign screen, but only when
                    // GetHighestLevelScreen finds none already open; the same guard applies to the
                    // store.
                    if (screenController.GetHighestLevelScreen<CampaignScreen>() == null)
                    {
                        screenController.AddScreen(new CampaignScreen());
                    }
                    break;
                case NewspaperAction.Adcolony:
                    // Needs both the ADCOLONY_ENABLED constant and an available video for the
                    // Store zone.
                    if (GameConstants.ADCOLONY_ENABLED && Service.Get<AdColonyController>().IsVideoAvailable(AdColonyZone.Store))
                    {
                        Service.Get<EventManager>().SendEvent(EventId.AdColonyOpen, "newspaper");
                    }
                    else
                    {
                        noInventory = true;
                    }
                    break;
                case NewspaperAction.Store:
                    if (screenController.GetHighestLevelScreen<StoreScreen>() == null)
                    {
                        screenController.AddScreen(new StoreScreen());
                    }
                    break;
                case NewspaperAction.External:
                    // For External actions, ActionArgs holds the target passed to OpenURL.
                    GameUtils.OpenURL(entry.ActionArgs);
                    break;
                case NewspaperAction.Tapjoy:
                    if (TapjoyManager.IsEnabled())
                    {
                        Service.Get<EventManager>().SendEvent(EventId.TapjoyOfferWallSelect, "tapjoy");
                        TapjoyManager.Instance.ShowOffers();
                    }
                    else
                    {
                        noInventory = true;
                    }
                    break;
            }
            if (noInventory)
            {
                AlertScreen.ShowModal(false, this.lang.Get("offers_noinventory_title"), this.lang.Get("offers_noinventory_desc"), null, null);
            }
            // This event is sent even after the alert, and Close(null) then also sends the close
            // event, so each action click reports twice.
            Service.Get<EventManager>().SendEvent(EventId.NewspaperItemSelected, entry.ImageName);
            this.Close(null);
        }

        private void OnSecondaryActionButtonClicked(UXButton button)
        {
            // The entry comes from the Tag set in SetMainPanel.
            NewspaperEntryVO entry = (NewspaperEntryVO)button.Tag;
            NewspaperAction secondaryAction = entry.SecondaryAction;
            this.HandleActionButton(entry, secondaryAction);
        }

        private void OnActionButtonClicked(UXButton button)
        {
            NewspaperEntryVO entry = (NewspaperEntryVO)button.Tag;
            NewspaperAction action = entry.Action;
            this.HandleActionButton(entry, action);
        }

        public override void OnDestroyElement()
        {
            // Builds uids joined by the delimiter with a trailing one; for example, viewed A and B
            // give "A|B|", and keys holding false are left out.
            string viewedUids = string.Empty;
            using (Dictionary<string, bool>.Enumerator enumerator = this.viewedEntries.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<string, bool> keyValuePair = enumerator.Current;
                    if (keyValuePair.Value)
                    {
                        viewedUids = viewedUids + keyValuePair.Key + '|';
                    }
                }
            }
            // The pref is set through ServerPlayerPrefs, then a SetPrefsCommand is queued on
            // ServerAPI so the change is sent; the base destroy runs after that.
            Service.Get<ServerPlayerPrefs>().SetPref(ServerPref.NewspaperArticlesViewed, viewedUids);
            SetPrefsCommand command = new SetPrefsCommand(false);
            Service.Get<ServerAPI>().Enqueue(command);
            base.OnDestroyElement();
        }

        /// <summary>
        /// Every close with a null result reports close, including the close at the end of
        /// HandleActionButton; non-null results send nothing extra.
        /// </summary>
        public override void Close(object modalResult)
        {
            base.Close(modalResult);
            if (modalResult == null)
            {
                Service.Get<EventManager>().SendEvent(EventId.NewspaperItemSelected, "close");
            }
        }

        /// <summary>
        /// Orders ascending by SortOrder; for example, SortOrder 1 comes before 3. List.Sort is
        /// unstable, so entries with equal SortOrder may appear in any order.
        /// </summary>
        private static int CompareNewsPaperEntries(NewspaperEntryVO a, NewspaperEntryVO b)
        {
            if (a.SortOrder == b.SortOrder)
            {
                return 0;
            }
            return a.SortOrder.CompareTo(b.SortOrder);
        }
    }
}
