/*
 * Drives the featured-event panel of the campaign screen. It shows the active spec-ops campaign,
 * the active tournament, or a coming-soon placeholder when no timed event is active.
 * OnScreenLoaded looks up the layout elements by name and calls RefreshView, which picks the
 * active timed event, reads its state and hands off to an upcoming, live or closing method that
 * sets visibility, labels and reward slots. Once shown, the view observes the view clock every
 * second: a state change triggers a full refresh, and each tick rewrites the countdown text.
 * Tournament redemption events update the points label, Hide stops the clock, and Destroy also
 * frees reward geometry and drops the redemption listeners.
 */
using StaRTS.Main.Controllers;
using StaRTS.Main.Models;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Utils;
using StaRTS.Main.Utils.Events;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Main.Views.UX.Controls;
using StaRTS.Utils;
using StaRTS.Utils.Core;
using StaRTS.Utils.Scheduling;
using System.Collections.Generic;

namespace StaRTS.Main.Views.UX.Screens
{
    using StaRTS.Main.Models.Commands.Tournament;
    using StaRTS.Main.Story;

    /// <summary>
    /// Observes game events through EventManager and once-a-second ticks through ViewTimeEngine;
    /// the owning CampaignScreen supplies every element lookup, so nothing here works before
    /// OnScreenLoaded.
    /// </summary>
    public class CampaignScreenFeaturedView : IEventObserver, IViewClockTimeObserver
    {
        /// <summary>
        /// Element names in the screen layout for the spec-ops panel; the lookups below pass the
        /// same strings as literals, so renaming an element means changing both places.
        /// </summary>
        private const string SPEC_OPS_GROUP = "CampaignSelection";
        private const string SPEC_OPS_ACTION_BUTTON = "BtnEliteOpsAction";
        private const string SPEC_OPS_ACTION_BUTTON_LABEL = "LabelBtnEliteOpsAction";
        private const string SPEC_OPS_ACTION_BUTTON_JEWEL_LABEL = "LabelMessageCountEliteOps";
        private const string SPEC_OPS_TITLE_LABEL = "LabelCampaignTitle";
        private const string SPEC_OPS_POINTS_LABEL = "LabelCampaignProgress";
        private const string SPEC_OPS_TIME_LABEL = "LabelTimeCount";
        private const string SPEC_OPS_BACKGROUND_TEXTURE = "TextureCampaignBackground";
        private const string SPEC_OPS_FOREGROUND_TEXTURE = "TextureCampaignForeground";
        private const string SPEC_OP_JEWEL = "ContainerJewelEliteOps";
        private const string SPEC_OP_CAMPAIGN_POINTS_ICON = "SpriteCampaignsPointsIconAttack";
        private const string SPEC_OPS_REWARDS_CONTAINER = "RewardsContainer";
        private const string SPEC_OPS_VIEW_REWARDS_BUTTON = "BtnViewRewards";
        private const string SPEC_OPS_POINTS_EXPIRE_LABEL = "LabelCampaignPointsExpire";
        private const string SPEC_OPS_POINTS_SPRITE = "SpriteLargeCampaignPointIcon";
        /// <summary>
        /// Number of featured reward slots in the spec-ops panel; store entries with FeatureSlot 1
        /// or 2 map to the elements ending in 1 or 2.
        /// </summary>
        private const int SPEC_OPS_REWARD_COUNT = 2;
        private const string SPEC_OPS_REWARD_ITEM_PREFIX = "RewardItem";
        private const string SPEC_OPS_REWARD_COST_LABEL_PREFIX = "LabelRewardCost";
        private const string SPEC_OPS_REWARD_ICON_REWARD = "SpriteRewardImageItem";
        private const string SPEC_OPS_REWARD_TITLE_LABEL = "LabelRewardsTitle";
        private const string SPEC_OPS_LABEL_VIEW_REWARDS = "LabelViewRewards";
        private const string SPEC_OP_COMING_SOON = "elite_ops_coming_soon";
        /// <summary>
        /// Element names for the tournament panel, which sits in the same area and is shown instead
        /// of the spec-ops group.
        /// </summary>
        private const string TOURNAMENT_GROUP = "TournamentSelection";
        private const string TOURNAMENT_LABEL_STORE_TIME_COUNT = "LabelStoreTimeCount";
        private const string TOURNAMENT_LABEL_DETAILS = "LabelTournamentDetails";
        private const string TOURNAMENT_TEXTURE_BACKGROUND = "TextureTournamentBackground";
        private const string TOURNAMENT_TEXTURE_FOREGROUND = "TextureTournamentForeground";
        private const string TOURNAMENT_BUTTON_TIERS = "BtnViewTiers";
        private const string TOURNAMENT_GROUP_TIERS = "TierProgress";
        private const string TOURNAMENT_LABEL_TIER_TITLE = "LabelCurrentTierTitle";
        private const string TOURNAMENT_ICON_TIER = "SpriteCurrentTierIcon";
        private const string TOURNAMENT_GROUP_DIRECTIONS = "TournamentDirections";
        private const string TOURNAMENT_LABEL_DIRECTIONS = "LabelTournamentDirections";
        private const string TOURNAMENT_GROUP_REWARDS_PREVIEW = "TournamentRewardsPreview";
        private const string TOURNAMENT_BUTTON_REWARDS = "BtnTournamentViewRewards";
        private const string TOURNAMENT_GROUP_REWARDS = "TournamentRewardsShop";
        private const string TOURNAMENT_BUTTON_SHOP = "BtnShop";
        private const string TOURNAMENT_LABEL_SHOP = "LabelBtnShop";
        private const string TOURNAMENT_LABEL_POINTS = "LabelCampaignPointsRewarded";
        private const string TOURNAMENT_LABEL_VIEW_REWARDS = "LabelTounamentViewRewards";
        /// <summary>
        /// Number of featured reward slots in the tournament panel; FeatureSlot values 1 to 3 are
        /// accepted.
        /// </summary>
        private const int TOURNAMENT_REWARD_COUNT = 3;
        private const string TOURNAMENT_GROUP_REWARD_ITEM = "TournamentRewardItem";
        private const string TOURNAMENT_LABEL_REWARD_COST = "LabelTournamentRewardCost";
        private const string TOURNAMENT_ICON_REWARD = "SpriteTournamentRewardImageItem";
        /// <summary>
        /// Banner element names; the banner is visible only while a tournament is the featured
        /// event.
        /// </summary>
        private const string LIMITED_TIME_REWARD_GROUP = "LimitedTimeReward";
        private const string LIMITED_TIME_REWARD_LABEL = "LabelLimitedTimeReward";
        private CampaignScreen screen;
        private UXButton specOpsActionButton;
        private UXLabel specOpsActionButtonLabel;
        private UXLabel specOpsTimeRemainingLabel;
        private UXLabel specOpsTitleLabel;
        private UXLabel specOpsPointsLabel;
        private UXSprite specOpsPointsIcon;
        private UXElement specOpsJewel;
        private UXElement specOpsGroup;
        private UXTexture specOpsForegroundTexture;
        private UXTexture specOpsBackgroundTexture;
        private UXElement specOpsRewardContainer;
        private UXButton specOpsViewRewardsButton;
        private UXLabel specOpsPointsExpireLabel;
        private UXSprite specOpsPointsIconBig;
        private UXElement tournamentGroup;
        private UXLabel tournamentLabelStoreTimeCount;
        private UXLabel tournamentLabelTitle;
        private UXTexture tournamentTextureBackground;
        private UXTexture tournamentTextureForeground;
        private UXElement tournamentGroupTiers;
        private UXLabel tournamentLabelTierTitle;
        private UXSprite tournamentIconTier;
        private UXElement tournamentGroupDirections;
        private UXLabel tournamentLabelDirections;
        private UXElement tournamentGroupRewardsPreview;
        private UXElement tournamentGroupRewards;
        private UXLabel tournamentLabelPoints;
        private UXButton tournamentTiersButton;
        private UXElement limitedTimeRewardGroup;
        private UXLabel limitedTimeRewardLabel;
        /// <summary>
        /// State last rendered; each clock tick compares the freshly computed state against it to
        /// detect a transition. It starts as Hidden and becomes Invalid when no event is active.
        /// </summary>
        private TimedEventState currentEventState;
        /// <summary>
        /// Null when no timed event is active; the store, tier and redemption handlers read its
        /// Uid, so they rely on an event being featured.
        /// </summary>
        private ITimedEventVO currentEventVO;
        /// <summary>
        /// At most one of these two flags is true, as both come from the runtime type of
        /// currentEventVO.
        /// </summary>
        private bool tournamentActive;
        private bool specOpsActive;
        /// <summary>
        /// Rank from the latest rank callback, handed to the tiers screen; the tiers button stays
        /// hidden until this has been set for the current tournament.
        /// </summary>
        private TournamentRank currentTournamentRank;
        private CampaignController campaignController;
        private Lang lang;
        /// <summary>
        /// Geometry created by reward icons, kept so Destroy can release it; entries build up
        /// across events until then.
        /// </summary>
        private List<GeometryControl> geometryControls;
        /// <summary>
        /// Keeps ViewTimeEngine registration to one at a time; set in StartObservingTime and
        /// cleared in Hide.
        /// </summary>
        private bool observingClockTime;
        private bool rewardItemsInited;

        /// <summary>
        /// Only wires services and the redemption listeners, which stay registered until Destroy,
        /// not Hide. The labels those events write to exist only after OnScreenLoaded.
        /// </summary>
        public CampaignScreenFeaturedView(CampaignScreen campaignScreen)
        {
            this.rewardItemsInited = false;
            this.currentEventState = TimedEventState.Hidden;
            this.screen = campaignScreen;
            this.campaignController = Service.Get<CampaignController>();
            this.lang = Service.Get<Lang>();
            EventManager manager = Service.Get<EventManager>();
            manager.RegisterObserver(this, EventId.TournamentRedeeming, EventPriority.Default);
            manager.RegisterObserver(this, EventId.TournamentRedeemed, EventPriority.Default);
        }

        /// <summary>
        /// Element lookups have to come first because RefreshView writes to every one of them.
        /// </summary>
        public void OnScreenLoaded()
        {
            this.InitSpecOpsElements();
            this.InitTournamentElements();
            this.limitedTimeRewardGroup = this.screen.GetElement<UXElement>("LimitedTimeReward");
            this.limitedTimeRewardLabel = this.screen.GetElement<UXLabel>("LabelLimitedTimeReward");
            this.RefreshView();
        }

        /// <summary>
        /// Caches the spec-ops elements, hooks the two buttons and sets the fixed localized texts.
        /// The points-expiry label and large points icon start hidden; only the closing state shows
        /// them.
        /// </summary>
        private void InitSpecOpsElements()
        {
            this.specOpsGroup = this.screen.GetElement<UXElement>("CampaignSelection");
            this.specOpsTitleLabel = this.screen.GetElement<UXLabel>("LabelCampaignTitle");
            this.specOpsPointsLabel = this.screen.GetElement<UXLabel>("LabelCampaignProgress");
            this.specOpsPointsExpireLabel = this.screen.GetElement<UXLabel>("LabelCampaignPointsExpire");
            this.specOpsPointsExpireLabel.Visible = false;
            this.specOpsActionButton = this.screen.GetElement<UXButton>("BtnEliteOpsAction");
            // The handler reads the campaign from the button's Tag, which ShowTimedEvent sets for
            // each spec-ops event.
            this.specOpsActionButton.OnClicked = new UXButtonClickedDelegate(this.OnSpecOpsButtonClicked);
            this.specOpsActionButtonLabel = this.screen.GetElement<UXLabel>("LabelBtnEliteOpsAction");
            this.specOpsTimeRemainingLabel = this.screen.GetElement<UXLabel>("LabelTimeCount");
            UXLabel rewardsTitleLabel = this.screen.GetElement<UXLabel>("LabelRewardsTitle");
            rewardsTitleLabel.Text = this.lang.Get("s_Rewards");
            UXLabel viewRewardsLabel = this.screen.GetElement<UXLabel>("LabelViewRewards");
            viewRewardsLabel.Text = this.lang.Get("VIEW_EVENT_STORE");
            UXLabel jewelLabel = this.screen.GetElement<UXLabel>("LabelMessageCountEliteOps");
            jewelLabel.Text = this.lang.Get("s_New");
            this.specOpsJewel = this.screen.GetElement<UXElement>("ContainerJewelEliteOps");
            this.specOpsForegroundTexture = this.screen.GetElement<UXTexture>("TextureCampaignForeground");
            this.specOpsBackgroundTexture = this.screen.GetElement<UXTexture>("TextureCampaignBackground");
            this.specOpsPointsIcon = this.screen.GetElement<UXSprite>("SpriteCampaignsPointsIconAttack");
            this.specOpsPointsIconBig = this.screen.GetElement<UXSprite>("SpriteLargeCampaignPointIcon");
            this.specOpsPointsIconBig.Visible = false;
            this.specOpsRewardContainer = this.screen.GetElement<UXElement>("RewardsContainer");
            this.specOpsViewRewardsButton = this.screen.GetElement<UXButton>("BtnViewRewards");
            // Both panels' view-rewards buttons share this handler, which opens the store for
            // whatever currentEventVO is at click time.
            this.specOpsViewRewardsButton.OnClicked = new UXButtonClickedDelegate(this.OnViewRewardsClicked);
        }

        /// <summary>
        /// Caches the tournament elements and hooks the tiers, view-rewards and shop buttons; the
        /// title, tier and time labels are filled later per event and state.
        /// </summary>
        private void InitTournamentElements()
        {
            this.tournamentGroup = this.screen.GetElement<UXElement>("TournamentSelection");
            this.tournamentLabelTitle = this.screen.GetElement<UXLabel>("LabelTournamentDetails");
            this.tournamentLabelStoreTimeCount = this.screen.GetElement<UXLabel>("LabelStoreTimeCount");
            this.tournamentTextureBackground = this.screen.GetElement<UXTexture>("TextureTournamentBackground");
            this.tournamentTextureForeground = this.screen.GetElement<UXTexture>("TextureTournamentForeground");
            this.tournamentGroupTiers = this.screen.GetElement<UXElement>("TierProgress");
            this.tournamentLabelTierTitle = this.screen.GetElement<UXLabel>("LabelCurrentTierTitle");
            this.tournamentIconTier = this.screen.GetElement<UXSprite>("SpriteCurrentTierIcon");
            this.tournamentGroupDirections = this.screen.GetElement<UXElement>("TournamentDirections");
            this.tournamentLabelDirections = this.screen.GetElement<UXLabel>("LabelTournamentDirections");
            this.tournamentTiersButton = this.screen.GetElement<UXButton>("BtnViewTiers");
            this.tournamentTiersButton.OnClicked = new UXButtonClickedDelegate(this.OnTournamentTiersButtonClicked);
            this.tournamentGroupRewardsPreview = this.screen.GetElement<UXElement>("TournamentRewardsPreview");
            this.tournamentGroupRewards = this.screen.GetElement<UXElement>("TournamentRewardsShop");
            this.tournamentLabelPoints = this.screen.GetElement<UXLabel>("LabelCampaignPointsRewarded");
            UXButton viewRewardsButton = this.screen.GetElement<UXButton>("BtnTournamentViewRewards");
            viewRewardsButton.OnClicked = new UXButtonClickedDelegate(this.OnViewRewardsClicked);
            UXButton shopButton = this.screen.GetElement<UXButton>("BtnShop");
            shopButton.OnClicked = new UXButtonClickedDelegate(this.OnShopClicked);
            UXLabel shopLabel = this.screen.GetElement<UXLabel>("LabelBtnShop");
            shopLabel.Text = this.lang.Get("s_Store");
            UXLabel viewRewardsLabel = this.screen.GetElement<UXLabel>("LabelTounamentViewRewards");
            viewRewardsLabel.Text = this.lang.Get("VIEW_EVENT_STORE");
        }

        /// <summary>
        /// Re-reads the active timed event, sets the state and type flags, draws either the event
        /// or the placeholder, then updates the tournament controller, the PvP panel and the
        /// limited-time banner. OnScreenLoaded calls it, and OnViewClockTime calls it whenever the
        /// state changes.
        /// </summary>
        private void RefreshView()
        {
            // Held so the new event can be compared by reference with the one shown so far.
            ITimedEventVO shownEventVO = this.currentEventVO;
            this.currentEventVO = TimedEventUtils.GetActiveTimedEvent();
            // A newly featured event has its own reward slots, which are filled again.
            this.rewardItemsInited = this.rewardItemsInited && (this.currentEventVO == shownEventVO);
            // The type checks give at most one panel; an event that is neither type leaves both
            // flags false and hides both groups.
            if (this.currentEventVO != null)
            {
                this.currentEventState = TimedEventUtils.GetState(this.currentEventVO);
                this.tournamentActive = this.currentEventVO is TournamentVO;
                this.specOpsActive = this.currentEventVO is CampaignVO;
                this.ShowTimedEvent();
            }
            else
            {
                // No event: both panels are treated as inactive and the spec-ops group becomes the
                // placeholder.
                this.currentEventState = TimedEventState.Invalid;
                this.tournamentActive = false;
                this.specOpsActive = false;
                this.ShowComingSoon();
            }
            TournamentController controller = Service.Get<TournamentController>();
            if (this.tournamentActive)
            {
                // Refreshes the controller's tournament first, so HasNewTournament answers for the
                // tournament now featured, and marks it viewed once seen here.
                controller.UpdateCurrentTournament();
                if (controller.HasNewTournament())
                {
                    controller.OnTournamentViewed();
                }
            }
            bool showLimitedTimeReward = false;
            if (this.tournamentActive)
            {
                TournamentVO tournament = (TournamentVO) this.currentEventVO;
                // The PvP panel uses the tournament's texture and is enabled only while the
                // tournament is live, not upcoming or closing.
                bool enabled = this.currentEventState == TimedEventState.Live;
                this.screen.UpdatePvpPanel(tournament.PvpTextureName, enabled);
                showLimitedTimeReward = true;
            }
            else
            {
                // With no tournament the panel falls back to the default texture and stays
                // disabled.
                this.screen.UpdatePvpPanel("cmp_pvp", false);
            }
            this.limitedTimeRewardGroup.Visible = showLimitedTimeReward;
            if (showLimitedTimeReward)
            {
                this.limitedTimeRewardLabel.Text = this.lang.Get("LIMITED_TIME_REWARD");
            }
        }

        /// <summary>
        /// Shows the group that matches the event type, fills its title and textures, then runs the
        /// method for the current state. Only Upcoming, Live and Closing have one; other states
        /// leave the panel as it was.
        /// </summary>
        private void ShowTimedEvent()
        {
            this.specOpsGroup.Visible = this.specOpsActive;
            this.tournamentGroup.Visible = this.tournamentActive;
            if (this.tournamentActive)
            {
                TournamentVO tournament = (TournamentVO) this.currentEventVO;
                this.tournamentLabelTitle.Text = LangUtils.GetTournamentTitle(tournament);
                this.tournamentTextureBackground.LoadTexture(tournament.BackgroundTextureName);
                // The foreground depends on the player's faction and may be null for a faction
                // that is neither Empire nor Rebel.
                this.tournamentTextureForeground.LoadTexture(this.GetForegroundTextureName(tournament));
                this.UpdateCurrentTournamentTier();
            }
            else if (this.specOpsActive)
            {
                this.specOpsTitleLabel.Text = LangUtils.GetCampaignTitle((CampaignVO) this.currentEventVO);
                this.specOpsForegroundTexture.Visible = true;
                // Spec-ops art is named from the event Uid: a Uid of "abc" loads "abc_fore" and
                // "abc_back".
                this.specOpsForegroundTexture.LoadTexture(this.currentEventVO.Uid + "_fore");
                this.specOpsBackgroundTexture.LoadTexture(this.currentEventVO.Uid + "_back");
                // Read back and cast to CampaignVO in OnSpecOpsButtonClicked.
                this.specOpsActionButton.Tag = this.currentEventVO;
            }
            // Upcoming and Live also start clock observation; Closing sets its own store countdown
            // and relies on OnShow or an earlier tick for observation.
            switch (this.currentEventState)
            {
                case TimedEventState.Upcoming:
                    this.ShowUpcomingEventState();
                    break;

                case TimedEventState.Live:
                    this.ShowLiveEventState();
                    break;

                case TimedEventState.Closing:
                    this.ShowClosingEventState();
                    break;
            }
        }

        /// <summary>
        /// Reuses the spec-ops group as a placeholder, hiding the button, countdown, points icon,
        /// rewards and foreground. This path starts no clock observation, and OnShow does not start
        /// it without an event.
        /// </summary>
        private void ShowComingSoon()
        {
            this.specOpsGroup.Visible = true;
            this.tournamentGroup.Visible = false;
            this.specOpsTitleLabel.Text = this.lang.Get("LABEL_ELITE_OPS");
            this.specOpsRewardContainer.Visible = false;
            this.specOpsForegroundTexture.Visible = false;
            this.specOpsBackgroundTexture.LoadTexture("elite_ops_coming_soon");
            this.specOpsActionButton.Visible = false;
            this.specOpsTimeRemainingLabel.Visible = false;
            this.specOpsPointsLabel.Text = this.lang.Get("SPEC_OPS_COMING_SOON");
            this.specOpsPointsIcon.Visible = false;
        }

        /// <summary>
        /// The new-mission jewel appears only when the controller flags a new spec-op mission and
        /// fueInProgress is false.
        /// </summary>
        public void OnShow(bool fueInProgress)
        {
            this.specOpsJewel.Visible = this.campaignController.HasNewSpecOpMission && !fueInProgress;
            // Observation is only useful with an event; StartObservingTime would also skip a
            // second registration on its own.
            if ((this.currentEventVO != null) && !this.observingClockTime)
            {
                this.StartObservingTime();
            }
        }

        /// <summary>
        /// Writes the countdown once straight away, so the label is filled before the first tick a
        /// second later; the flag makes the repeated calls from OnShow and the state methods
        /// harmless.
        /// </summary>
        private void StartObservingTime()
        {
            if (!this.observingClockTime)
            {
                this.UpdateTimeRemaining();
                this.observingClockTime = true;
                // The 1f interval means OnViewClockTime runs about once a second.
                Service.Get<ViewTimeEngine>().RegisterClockTimeObserver(this, 1f);
            }
        }

        /// <summary>
        /// Before the start, a tournament shows its reward preview with slot costs, while spec ops
        /// hides the action button, points, expiry text and rewards, leaving only title, art and
        /// the begins-in countdown.
        /// </summary>
        private void ShowUpcomingEventState()
        {
            if (this.tournamentActive)
            {
                this.tournamentGroupRewardsPreview.Visible = true;
                this.tournamentGroupRewards.Visible = false;
                // Guarded by rewardItemsInited, so the slots are written once per featured event.
                this.InitTournamentRewards();
            }
            else if (this.specOpsActive)
            {
                this.specOpsActionButton.Visible = false;
                this.specOpsPointsLabel.Visible = false;
                this.specOpsPointsIcon.Visible = false;
                this.specOpsPointsExpireLabel.Visible = false;
                this.specOpsPointsIconBig.Visible = false;
                this.specOpsRewardContainer.Visible = false;
            }
            this.StartObservingTime();
        }

        /// <summary>
        /// During the event, a tournament still shows the preview, and spec ops shows the action
        /// button, points and rewards.
        /// </summary>
        private void ShowLiveEventState()
        {
            if (this.tournamentActive)
            {
                this.tournamentGroupRewardsPreview.Visible = true;
                this.tournamentGroupRewards.Visible = false;
                this.InitTournamentRewards();
            }
            else if (this.specOpsActive)
            {
                this.specOpsActionButton.Visible = true;
                this.specOpsRewardContainer.Visible = true;
                this.specOpsPointsLabel.Visible = true;
                this.specOpsPointsIcon.Visible = true;
                // The button reads begin until the player has seen this campaign's intro, and
                // continue afterwards.
                if (!Service.Get<CurrentPlayer>().CampaignProgress.HasSeenIntro(this.currentEventVO.Uid))
                {
                    this.specOpsActionButtonLabel.Text = this.lang.Get("SPEC_OPS_BEGIN");
                }
                else
                {
                    this.specOpsActionButtonLabel.Text = this.lang.Get("SPEC_OPS_CONTINUE");
                }
                // The player's points for this event fill the label; 120 points gives
                // CAMPAIGN_POINTS with 120 as its argument.
                uint points = TimedEventUtils.GetPoints(this.currentEventVO.Uid);
                object[] parms = new object[] { points };
                this.specOpsPointsLabel.Text = this.lang.Get("CAMPAIGN_POINTS", parms);
                this.specOpsPointsExpireLabel.Visible = false;
                this.specOpsPointsIconBig.Visible = false;
                this.InitSpecOpsRewards();
            }
            this.StartObservingTime();
        }

        /// <summary>
        /// After the event ends only the store remains: a tournament swaps the preview for the shop
        /// group, and spec ops hides the action button. Both show the points still to spend and the
        /// time until the store closes.
        /// </summary>
        private void ShowClosingEventState()
        {
            // Read once before the branch because both panels show the same points value.
            uint points = TimedEventUtils.GetPoints(this.currentEventVO.Uid);
            if (this.tournamentActive)
            {
                this.tournamentGroupRewardsPreview.Visible = false;
                this.tournamentGroupRewards.Visible = true;
                // Store time, not event time, is counted here, matching the Closing case in
                // UpdateTimeRemaining.
                int storeSecondsRemaining = TimedEventUtils.GetStoreSecondsRemaining(this.currentEventVO);
                this.tournamentLabelStoreTimeCount.Text = this.lang.Get("STORE_CLOSES", new object[] { LangUtils.FormatTime(storeSecondsRemaining) });
                object[] parms = new object[] { points };
                this.tournamentLabelPoints.Text = this.lang.Get("CAMPAIGN_POINTS", parms);
            }
            else if (this.specOpsActive)
            {
                this.specOpsActionButton.Visible = false;
                this.specOpsRewardContainer.Visible = true;
                this.specOpsPointsLabel.Visible = true;
                // The small points icon gives way to the large one shown below, together with the
                // expiry notice.
                this.specOpsPointsIcon.Visible = false;
                int storeSecondsRemaining = TimedEventUtils.GetStoreSecondsRemaining(this.currentEventVO);
                this.specOpsTimeRemainingLabel.Text = this.lang.Get("STORE_CLOSES", new object[] { LangUtils.FormatTime(storeSecondsRemaining) });
                object[] parms = new object[] { points };
                this.specOpsPointsLabel.Text = this.lang.Get("CAMPAIGN_POINTS", parms);
                // Spec ops keeps its reward slots here, while the closing tournament shows the
                // shop group and fills no slots.
                this.InitSpecOpsRewards();
                this.specOpsPointsExpireLabel.Visible = true;
                this.specOpsPointsExpireLabel.Text = this.lang.Get("campaign_points_expire");
                this.specOpsPointsIconBig.Visible = true;
            }
        }

        /// <summary>
        /// Players not yet in the current tournament see directions; entrants see a loading text
        /// until a rank arrives, taken from the stored final rank when it has a TierUid, or else
        /// requested from the controller.
        /// </summary>
        private void UpdateCurrentTournamentTier()
        {
            TournamentController controller = Service.Get<TournamentController>();
            bool inTournament = controller.IsInCurrentTournament();
            this.tournamentGroupDirections.Visible = !inTournament;
            this.tournamentGroupTiers.Visible = inTournament;
            if (inTournament)
            {
                this.tournamentIconTier.Visible = false;
                this.tournamentTiersButton.Visible = false;
                this.tournamentLabelTierTitle.Text = this.lang.Get("TOURNAMENT_TIER_LOADING");
                TournamentRank finalRankForCurrentTournament = controller.GetFinalRankForCurrentTournament();
                // An empty TierUid means no final rank is stored, so the current rank has to be
                // fetched.
                if (!string.IsNullOrEmpty(finalRankForCurrentTournament.TierUid))
                {
                    this.OnTournamentRankUpdated(finalRankForCurrentTournament);
                }
                else
                {
                    // The callback may run later; until then the icon and tiers button stay hidden
                    // and the loading text stays.
                    controller.UpdatePlayerRank(new TournamentController.PlayerRankUpdatedCallback(this.OnTournamentRankUpdated));
                }
            }
            else
            {
                this.tournamentLabelDirections.Text = this.lang.Get("TOURNAMENT_DIRECTIONS");
            }
        }

        /// <summary>
        /// Stores the rank for the tiers screen, looks up its tier to choose the icon and shows the
        /// tier's localized rank name with the percentile. A rank whose TierUid matches no tier is
        /// not handled here.
        /// </summary>
        private void OnTournamentRankUpdated(TournamentRank rank)
        {
            this.currentTournamentRank = rank;
            TournamentTierVO tournamentTierVO = Service.Get<IDataController>().Get<TournamentTierVO>(rank.TierUid);
            this.tournamentIconTier.Visible = true;
            this.tournamentIconTier.SpriteName = Service.Get<TournamentController>().GetTierIconName(tournamentTierVO);
            this.tournamentTiersButton.Visible = true;
            object[] parameters = new object[] { this.lang.Get(tournamentTierVO.RankName), rank.Percentile };
            this.tournamentLabelTierTitle.Text = this.lang.Get("TOURNAMENT_TIER_PERCENTILE", parameters);
        }

        private void InitSpecOpsRewards()
        {
            // Spec-ops slots use the LabelRewardCost and SpriteRewardImageItem names, suffixed by
            // slot.
            this.InitRewardItems(SPEC_OPS_REWARD_COUNT, "LabelRewardCost", "SpriteRewardImageItem");
        }

        private void InitTournamentRewards()
        {
            // Tournament slots use their own element names and allow three slots instead of two.
            this.InitRewardItems(TOURNAMENT_REWARD_COUNT, "LabelTournamentRewardCost", "SpriteTournamentRewardImageItem");
        }

        /// <summary>
        /// The rewardItemsInited guard is shared by the spec-ops and tournament paths and is reset
        /// by RefreshView when a different event becomes active. Once the slots are filled for an
        /// event, later refreshes of that event don't rewrite the costs or icons.
        /// </summary>
        private void InitRewardItems(int numItems, string costLabelPrefix, string iconPrefix)
        {
            // Fills at most numItems slots from the store entries of the current event. An entry
            // needs a campaign or tournament Uid equal to the event's Uid, a FeatureSlot from 1 to
            // numItems and the player's faction. Example: with numItems 3 and entries in slots 0,
            // 1, 2, 3 and 4 for each faction, only the player's slots 1 to 3 are drawn.
            if (!this.rewardItemsInited)
            {
                // Set before the loop, so an event with no matching entries is not searched again
                // until a different event is featured.
                this.rewardItemsInited = true;
                IDataController controller = Service.Get<IDataController>();
                int placed = 0;
                // The list is created lazily and then shared by every event; it is only emptied in
                // DestroyGeometryControls.
                if (this.geometryControls == null)
                {
                    this.geometryControls = new List<GeometryControl>();
                }
                FactionType faction = Service.Get<CurrentPlayer>().Faction;
                foreach (CampaignStoreVO vo in controller.GetAll<CampaignStoreVO>())
                {
                    if ((vo.CampaignUid == this.currentEventVO.Uid) || (vo.TournamentUid == this.currentEventVO.Uid))
                    {
                        if ((vo.FeatureSlot > 0) && (vo.FeatureSlot <= numItems))
                        {
                            if (vo.Faction != faction)
                            {
                                continue;
                            }
                            // Two entries with the same slot both count toward the limit and write
                            // the same elements, and the later one stays on screen.
                            placed++;
                            this.InitRewardItem(vo, costLabelPrefix, iconPrefix);
                            if (placed >= numItems)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Element names are the prefix plus the slot number, so slot 2 with LabelRewardCost
        /// targets LabelRewardCost2. The label shows the point cost and the icon shows the first
        /// asset of the entry's reward.
        /// </summary>
        private void InitRewardItem(CampaignStoreVO csvo, string costLabelPrefix, string iconPrefix)
        {
            UXLabel label = this.screen.GetElement<UXLabel>(costLabelPrefix + csvo.FeatureSlot);
            object[] parms = new object[] { csvo.PointCost };
            label.Text = this.lang.Get("CAMPAIGN_POINTS", parms);
            UXSprite icon = this.screen.GetElement<UXSprite>(iconPrefix + csvo.FeatureSlot);
            RewardType type = RewardType.Invalid;
            string assetName;
            IGeometryVO geometry;
            Service.Get<RewardManager>().GetFirstRewardAssetName(csvo.Reward, ref type, out assetName, out geometry);
            RewardUtils.SetRewardIcon(icon, assetName, geometry);
            // Icons that carry a GeometryControl in their Tag are tracked so their geometry can be
            // destroyed with the view.
            if (icon.Tag is GeometryControl)
            {
                this.geometryControls.Add((GeometryControl) icon.Tag);
            }
        }

        /// <summary>
        /// Both reward buttons open the same store screen; only the action string sent with the
        /// event differs.
        /// </summary>
        private void OnViewRewardsClicked(UXButton button)
        {
            this.OpenCampaignStoreScreen("rewards");
        }

        private void OnShopClicked(UXButton button)
        {
            this.OpenCampaignStoreScreen("points_shop");
        }

        /// <summary>
        /// Pushes a store screen for the current event and sends UIAttackScreenSelection with the
        /// action and the event's Uid; it relies on currentEventVO not being null.
        /// </summary>
        private void OpenCampaignStoreScreen(string biAction)
        {
            Service.Get<ScreenController>().AddScreen(new CampaignStoreScreen(this.currentEventVO));
            Service.Get<EventManager>().SendEvent(EventId.UIAttackScreenSelection, new ActionMessageBIData(biAction, this.currentEventVO.Uid));
        }

        /// <summary>
        /// The cast assumes a tournament is featured; currentTournamentRank is whatever the last
        /// rank callback stored.
        /// </summary>
        private void OnTournamentTiersButtonClicked(UXButton button)
        {
            Service.Get<ScreenController>().AddScreen(new TournamentTiersScreen((TournamentVO) this.currentEventVO, this.currentTournamentRank));
            Service.Get<EventManager>().SendEvent(EventId.UIAttackScreenSelection, new ActionMessageBIData("prizes", this.currentEventVO.Uid));
        }

        /// <summary>
        /// Runs about once a second while observing. A state change, such as Live turning into
        /// Closing, redraws the whole view and may switch events; then the countdown is rewritten
        /// for the current event.
        /// </summary>
        public void OnViewClockTime(float dt)
        {
            TimedEventState state = TimedEventUtils.GetState(this.currentEventVO);
            if (state != this.currentEventState)
            {
                this.RefreshView();
            }
            // RefreshView may just have set the event to null when nothing is active any more, so
            // the countdown is skipped.
            if (this.currentEventVO != null)
            {
                this.UpdateTimeRemaining();
            }
        }

        /// <summary>
        /// Chooses the label by event type and the text by state: Upcoming shows the time to start,
        /// Live the time to end, and Closing the time until the store closes, read from the store
        /// seconds. Any other state writes nothing.
        /// </summary>
        private void UpdateTimeRemaining()
        {
            int secondsRemaining = TimedEventUtils.GetSecondsRemaining(this.currentEventVO);
            string timeStr = LangUtils.FormatTime(secondsRemaining);
            switch (this.currentEventState)
            {
                case TimedEventState.Upcoming:
                    if (this.tournamentActive)
                    {
                        this.tournamentLabelStoreTimeCount.Text = this.lang.Get("CAMPAIGN_BEGINS_IN", new object[] { timeStr });
                        break;
                    }
                    if (this.specOpsActive)
                    {
                        this.specOpsTimeRemainingLabel.Text = this.lang.Get("CAMPAIGN_BEGINS_IN", new object[] { timeStr });
                    }
                    break;

                // Both panels use the same ends-in text; only the target label differs.
                case TimedEventState.Live:
                    if (!this.tournamentActive)
                    {
                        if (this.specOpsActive)
                        {
                            this.specOpsTimeRemainingLabel.Text = this.lang.Get("CAMPAIGN_ENDS_IN", new object[] { timeStr });
                        }
                        break;
                    }
                    this.tournamentLabelStoreTimeCount.Text = this.lang.Get("CAMPAIGN_ENDS_IN", new object[] { timeStr });
                    break;

                default:
                    if (this.currentEventState == TimedEventState.Closing)
                    {
                        secondsRemaining = TimedEventUtils.GetStoreSecondsRemaining(this.currentEventVO);
                        timeStr = LangUtils.FormatTime(secondsRemaining);
                        if (this.tournamentActive)
                        {
                            this.tournamentLabelStoreTimeCount.Text = this.lang.Get("STORE_CLOSES", new object[] { timeStr });
                        }
                        else if (this.specOpsActive)
                        {
                            this.specOpsTimeRemainingLabel.Text = this.lang.Get("STORE_CLOSES", new object[] { timeStr });
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Opens the campaign kept in the button's Tag and clears the new-mission flag. When an
        /// intro story is pending, it hides the screen, listens for the chain's end, starts the
        /// story, records the intro as watched and clears the pending id, so the intro plays once.
        /// </summary>
        private void OnSpecOpsButtonClicked(UXButton button)
        {
            CampaignVO campaign = (CampaignVO) button.Tag;
            this.screen.SelectCampaign(campaign);
            this.campaignController.HasNewSpecOpMission = false;
            Service.Get<EventManager>().SendEvent(EventId.UIAttackScreenSelection, new ActionMessageBIData("campaign", campaign.Uid));
            string pendingSpecOpIntro = this.campaignController.PendingSpecOpIntro;
            if (!string.IsNullOrEmpty(pendingSpecOpIntro))
            {
                this.screen.Visible = false;
                // The listener is registered before the chain is created, so it is in place
                // whenever the story finishes.
                Service.Get<EventManager>().RegisterObserver(this, EventId.StoryChainCompleted, EventPriority.Default);
                // The chain is created here and not kept; its end is learned only through
                // StoryChainCompleted.
                new ActionChain(pendingSpecOpIntro);
                this.campaignController.RecordIntroWatched(this.currentEventVO);
                this.campaignController.PendingSpecOpIntro = null;
            }
        }

        /// <summary>
        /// Runs once per intro: it drops the story listener and shows the screen that
        /// OnSpecOpsButtonClicked hid.
        /// </summary>
        private void OnSpecOpIntroStoryComplete()
        {
            Service.Get<EventManager>().UnregisterObserver(this, EventId.StoryChainCompleted);
            this.screen.Visible = true;
        }

        /// <summary>
        /// Every event is passed on as NotEaten, so other observers still receive it.
        /// </summary>
        public EatResponse OnEvent(EventId id, object cookie)
        {
            switch (id)
            {
                case EventId.StoryChainCompleted:
                    this.OnSpecOpIntroStoryComplete();
                    break;

                // While redeeming, the tournament points label shows a calculating text until
                // TournamentRedeemed brings the final value.
                case EventId.TournamentRedeeming:
                    this.tournamentLabelPoints.Text = this.lang.Get("TOURNAMENT_POINTS_CALCULATING");
                    break;

                case EventId.TournamentRedeemed:
                    // The controller's end-of-tournament notice is turned off once the redemption
                    // result is shown here.
                    Service.Get<TournamentController>().NeedNotifyTournamentEnded = false;
                    this.tournamentLabelPoints.Text = this.lang.Get("CAMPAIGN_POINTS", new object[] { TimedEventUtils.GetPoints(this.currentEventVO.Uid) });
                    break;
            }
            return EatResponse.NotEaten;
        }

        /// <summary>
        /// Empire gets the Empire foreground, Rebel the Rebel one, and any other faction null.
        /// </summary>
        private string GetForegroundTextureName(TournamentVO tournamentVO)
        {
            string textureName = null;
            FactionType faction = Service.Get<CurrentPlayer>().Faction;
            if (faction != FactionType.Empire)
            {
                if (faction == FactionType.Rebel)
                {
                    textureName = tournamentVO.ForegroundRebelTextureName;
                }
            }
            else
            {
                textureName = tournamentVO.ForegroundEmpireTextureName;
            }
            return textureName;
        }

        /// <summary>
        /// Stops clock observation and drops the story listener, so an intro that ends after Hide
        /// no longer makes the screen visible. The redemption listeners stay until Destroy.
        /// </summary>
        public void Hide()
        {
            Service.Get<EventManager>().UnregisterObserver(this, EventId.StoryChainCompleted);
            if (this.observingClockTime)
            {
                Service.Get<ViewTimeEngine>().UnregisterClockTimeObserver(this);
                this.observingClockTime = false;
            }
        }

        /// <summary>
        /// Destroys the geometry of every tracked reward icon and empties the list; it does nothing
        /// when no slot was ever filled.
        /// </summary>
        private void DestroyGeometryControls()
        {
            if (this.geometryControls != null)
            {
                for (int i = 0; i < this.geometryControls.Count; i++)
                {
                    this.geometryControls[i].DestroyGeometry();
                }
                this.geometryControls.Clear();
            }
        }

        /// <summary>
        /// Hide runs first to stop ticks and the story listener; then the geometry is freed and the
        /// constructor's two listeners are removed.
        /// </summary>
        public void Destroy()
        {
            this.Hide();
            this.DestroyGeometryControls();
            EventManager manager = Service.Get<EventManager>();
            manager.UnregisterObserver(this, EventId.TournamentRedeeming);
            manager.UnregisterObserver(this, EventId.TournamentRedeemed);
        }
    }
}
