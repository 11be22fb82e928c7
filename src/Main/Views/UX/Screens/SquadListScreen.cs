/*
 * Builds the social list screen, which shows squads or leaderboard players in one scrolling grid
 * and can swap that grid for a detail overlay on one squad. A subclass calls InitNavigation and
 * ShowTab. ShowTab sets curTab, fills the grid from the lists SquadManager holds, and asks the
 * server or SquadManager to refresh those lists, then fills the grid again. Each row is cloned
 * from a template, and its sub-elements are gathered into a SocialSquadElementTag. Its buttons
 * carry the squad entity or player ID in their Tag, which the join, info and visit handlers read
 * back. The faction toggles filter rows as they are added, and every row, the Facebook row
 * included, shares the squadElementsCount counter.
 */
using StaRTS.Assets;
using StaRTS.Externals.EnvironmentManager;
using StaRTS.Externals.Manimal;
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Main.Controllers;
using StaRTS.Main.Models;
using StaRTS.Main.Models.Commands.Squad;
using StaRTS.Main.Models.Commands.Squad.Responses;
using StaRTS.Main.Models.Leaderboard;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.Squad;
using StaRTS.Main.Models.Squad.SquadEntities;
using StaRTS.Main.Utils.Events;
using StaRTS.Main.Views.Cameras;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Main.Views.UX.Tags;
using StaRTS.Utils;
using StaRTS.Utils.Core;
using System.Collections.Generic;
using UnityEngine;

namespace StaRTS.Main.Views.UX.Screens
{
	public class SquadListScreen : ClosableScreen
	{
		/// <summary>
		/// Faction filter for the grid. Both shows every row; Empire or Rebel hides rows of the
		/// other faction and rows with any other faction value.
		/// </summary>
		protected enum FactionToggle
		{
			Empire,
			Rebel,
			Both
		}

		protected const string EMPIRE_ICON_NAME = "icoInfoRowEmpire";

		protected const string REBEL_ICON_NAME = "icoInfoRowRebel";

		/// <summary>
		/// Cap on the grid: lists are cut to this length before rows are added, and AddPlayer and
		/// AddSquad stop once the row counter reaches it.
		/// </summary>
		private const int MAX_ELEMENTS = 100;

		/// <summary>
		/// Loading spinner. It stays null until the asset load finishes, so ShowLoader and
		/// HideLoader check for null.
		/// </summary>
		protected UXElement loadingAsset;

		protected UXGrid squadMemberGrid;

		protected UXGrid squadsGrid;

		protected UXElement searchOverlay;

		protected UXCheckbox empireBtn;

		protected UXCheckbox rebelBtn;

		protected UXCheckbox bothBtn;

		protected UXButton backBtn;

		protected UXElement navigation;

		protected UXElement squadInfoOverlay;

		protected UXElement squadLeaderboardContainer;

		protected UXSprite squadLeaderboardBG;

		protected UXLabel squadNameLabel;

		protected UXLabel squadRankLabel;

		protected UXLabel squadScoreLabel;

		protected UXLabel squadDescLabel;

		protected UXButton requestBtn;

		protected UXLabel requestBtnLabel;

		protected UXLabel squadToJoinLabel;

		protected UXSprite squadSymbolSprite;

		protected UXLabel squadDetailsAlertLabel;

		protected UXLabel titleLabel;

		private UXElement facebookBtnElement;

		private UXElement squadFBTemplate;

		/// <summary>
		/// Read once from the player in OnScreenLoaded, and not refreshed by this class.
		/// UpdateJoinApplyDisplay compares against it to block joining the squad the player is
		/// already in.
		/// </summary>
		protected SquadEntity currentSquad;

		protected CurrentPlayer player;

		protected SquadManager squadManager;

		private UXElement squadTemplate;

		private UXButton joinBtn;

		/// <summary>
		/// Rows added to squadsGrid since its last clear, the Facebook row included. It numbers the
		/// item names and the grid order, and bounds the total at MAX_ELEMENTS.
		/// </summary>
		protected int squadElementsCount;

		/// <summary>
		/// Member rows in the overlay grid. Each new row's number is also shown as that member's
		/// rank.
		/// </summary>
		protected int memberElementsCount;

		/// <summary>
		/// Starts as Both, matching InitNavigation, which selects the Both checkbox.
		/// </summary>
		protected SquadListScreen.FactionToggle currentFactionSelected = SquadListScreen.FactionToggle.Both;

		/// <summary>
		/// Starts as Empty, which ReloadCurrentTab ignores, so nothing is listed until ShowTab sets
		/// a tab.
		/// </summary>
		protected SocialTabs curTab = SocialTabs.Empty;

		public SquadListScreen(string assetName) : base(assetName)
		{
			this.lang = Service.Get<Lang>();
		}

		/// <summary>
		/// Starts the spinner load without waiting for it, takes the player and squad manager, and
		/// then fetches the grid and overlay elements. The Init calls need player and squadManager
		/// set first only when their handlers later run.
		/// </summary>
		protected override void OnScreenLoaded()
		{
			Service.Get<AssetManager>().Load("gui_loading_anim", new AssetSuccessDelegate(this.LoadingAnimLoaded), null, null);
			this.player = Service.Get<CurrentPlayer>();
			this.squadManager = Service.Get<SquadManager>();
			this.currentSquad = this.player.Squad;
			this.InitGrids();
			this.InitSquadInfo();
		}

		/// <summary>
		/// Asset callback. The spinner is attached to the clean UX camera's main anchor, not under
		/// this screen. OnDestroyElement therefore destroys it explicitly. It is hidden at once and
		/// shown only by ShowLoader.
		/// </summary>
		protected void LoadingAnimLoaded(object asset, object cookie)
		{
			CameraManager cameraManager = Service.Get<CameraManager>();
			UXCamera cleanCamera = cameraManager.UXCleanCamera;
			this.loadingAsset = new UXElement(cleanCamera, asset as GameObject, null);
			this.loadingAsset.WidgetDepth = 90;
			cleanCamera.AttachToMainAnchor(this.loadingAsset.Root);
			this.HideLoader();
		}

		/// <summary>
		/// The back button leaves the squad overlay, not the screen, and stays hidden until
		/// DisplaySquadInfo shows it.
		/// </summary>
		protected override void InitButtons()
		{
			base.InitButtons();
			this.backBtn = base.GetElement<UXButton>("BtnBack");
			this.backBtn.OnClicked = new UXButtonClickedDelegate(this.CloseSquadInfoOverlay);
			this.backBtn.Visible = false;
		}

		/// <summary>
		/// The two row templates are hidden so that only their clones appear in the grid.
		/// </summary>
		private void InitGrids()
		{
			this.squadsGrid = base.GetElement<UXGrid>("SquadGrid");
			this.squadsGrid.BypassLocalPositionOnAdd = true;
			this.squadFBTemplate = base.GetElement<UXElement>("SquadFacebookItem");
			this.squadTemplate = base.GetElement<UXElement>("SquadItem");
			this.squadFBTemplate.Visible = false;
			this.squadTemplate.Visible = false;
		}

		/// <summary>
		/// Runs inside OnScreenLoaded. curTab is Empty unless set before then, so the leaderboard
		/// container is usually not fetched and stays null, which DisplaySquadInfo and
		/// CloseSquadInfoOverlay check before using it.
		/// </summary>
		private void InitSquadInfo()
		{
			this.squadInfoOverlay = base.GetElement<UXElement>("ContainerSquadInfo");
			this.squadInfoOverlay.Visible = false;
			if (this.curTab == SocialTabs.LBFriends || this.curTab == SocialTabs.Squads || this.curTab == SocialTabs.Leaders)
			{
				this.squadLeaderboardContainer = base.GetElement<UXElement>("LeaderboardsContainer");
				this.squadLeaderboardContainer.Visible = true;
				this.squadLeaderboardBG = base.GetElement<UXSprite>("SpriteOverviewBg");
				this.squadLeaderboardBG.Visible = true;
			}
			this.squadDetailsAlertLabel = base.GetElement<UXLabel>("LabelSquadUserDetails");
			this.squadMemberGrid = base.GetElement<UXGrid>("SquadInfoGrid");
			// Member rows come from the grid's own template through CloneTemplateItem, unlike the
			// list rows, which clone squadTemplate.
			this.squadMemberGrid.SetTemplateItem("SquadInfoItem");
			this.squadMemberGrid.BypassLocalPositionOnAdd = true;
			this.requestBtn = base.GetElement<UXButton>("BtnJoinSquad");
			// The overlay's join button gets its squad entity in DisplaySquadInfo, which sets
			// requestBtn.Tag. JoinSquad ignores a button whose Tag is not a SquadEntity.
			this.requestBtn.OnClicked = new UXButtonClickedDelegate(this.JoinSquad);
			this.requestBtnLabel = base.GetElement<UXLabel>("LabelBtnJoinSquad");
			this.squadNameLabel = base.GetElement<UXLabel>("LabelSquadNameTop");
			this.squadRankLabel = base.GetElement<UXLabel>("LabelSquadRankTop");
			this.squadScoreLabel = base.GetElement<UXLabel>("LabelSquadScoreTop");
			this.squadDescLabel = base.GetElement<UXLabel>("LabelSquadInfoDescription");
			this.squadToJoinLabel = base.GetElement<UXLabel>("LabelSquadInfoJoin");
			this.squadSymbolSprite = base.GetElement<UXSprite>("SpriteSquadIcon");
		}

		/// <summary>
		/// The checkbox callback also fires with selected false when the box is cleared. Only the
		/// selecting call acts, so a switch between toggles reloads the grid once.
		/// </summary>
		protected void EmpireTabClicked(UXCheckbox box, bool selected)
		{
			if (selected)
			{
				this.currentFactionSelected = SquadListScreen.FactionToggle.Empire;
				this.CommonTabClickedActions(box, selected);
			}
		}

		protected void RebelTabClicked(UXCheckbox box, bool selected)
		{
			if (selected)
			{
				this.currentFactionSelected = SquadListScreen.FactionToggle.Rebel;
				this.CommonTabClickedActions(box, selected);
			}
		}

		protected void BothTabClicked(UXCheckbox box, bool selected)
		{
			if (selected)
			{
				this.currentFactionSelected = SquadListScreen.FactionToggle.Both;
				this.CommonTabClickedActions(box, selected);
			}
		}

		/// <summary>
		/// Ignored before the screen is loaded, since the grid and lists may not exist yet.
		/// Otherwise it rebuilds the grid from cached lists with the new filter, with no server
		/// call, and logs the filter change.
		/// </summary>
		protected void CommonTabClickedActions(UXCheckbox box, bool selected)
		{
			if (!this.IsLoaded())
			{
				return;
			}
			SquadAudioUtil.PlaySound(SquadSounds.Select);
			this.ReloadCurrentTab();
			this.LogLeaderboardFactionUpdate();
		}

		/// <summary>
		/// For subclasses: reads the navigation, title and faction toggles (Both on) and wires a
		/// toggle a tab, named "Tab" and the tab.
		/// </summary>
		protected void InitNavigation(params SocialTabs[] tabs)
		{
			this.navigation = base.GetElement<UXElement>("Navigation");
			this.titleLabel = base.GetElement<UXLabel>("LabelTitle");
			this.empireBtn = base.GetElement<UXCheckbox>("BtnEmpire");
			this.rebelBtn = base.GetElement<UXCheckbox>("BtnRebel");
			this.bothBtn = base.GetElement<UXCheckbox>("BtnBoth");
			this.bothBtn.Selected = true;
			this.empireBtn.OnSelected = new UXCheckboxSelectedDelegate(this.EmpireTabClicked);
			this.rebelBtn.OnSelected = new UXCheckboxSelectedDelegate(this.RebelTabClicked);
			this.bothBtn.OnSelected = new UXCheckboxSelectedDelegate(this.BothTabClicked);
			foreach (SocialTabs tab in tabs)
			{
				UXCheckbox tabBtn = base.GetElement<UXCheckbox>("Tab" + tab);
				tabBtn.Tag = tab;
				tabBtn.OnSelected = new UXCheckboxSelectedDelegate(this.SocialTabClicked);
			}
		}

		/// <summary>
		/// The tab checkbox's Tag holds its SocialTabs value, set in InitNavigation. Selecting the
		/// tab already shown is ignored, so it is not pulled again.
		/// </summary>
		private void SocialTabClicked(UXCheckbox box, bool selected)
		{
			if (selected && (SocialTabs)box.Tag != this.curTab)
			{
				SquadAudioUtil.PlaySound(SquadSounds.Select);
				this.ShowTab((SocialTabs)box.Tag);
			}
		}

		/// <summary>
		/// Shows the tab's list as it is, and again once the lists that the server keeps for the
		/// tab are pulled.
		/// </summary>
		protected virtual void ShowTab(SocialTabs tab)
		{
			this.curTab = tab;
			// If setting Selected raises SocialTabClicked, curTab already equals this tab, so that
			// handler does nothing.
			base.GetElement<UXCheckbox>("Tab" + tab).Selected = true;
			if (this.searchOverlay != null)
			{
				this.searchOverlay.Visible = (tab == SocialTabs.Search);
			}
			PlayerIdRequest request = new PlayerIdRequest
			{
				PlayerId = this.player.PlayerId
			};
			switch (tab)
			{
			case SocialTabs.Squads:
				this.PullThenReload(new GetLeaderboardSquadsCommand(request));
				break;
			case SocialTabs.Leaders:
				this.PullThenReload(new GetLeaderboardPlayersCommand(request));
				break;
			case SocialTabs.Friends:
			case SocialTabs.LBFriends:
				this.PullThenReload(Service.Get<SocialDataController>().FriendsLeaderboardCommand());
				break;
			// Featured has no server command here. SquadManager calls OnFeaturedDetailsIn back,
			// and that method removes itself from the delegate.
			case SocialTabs.Featured:
				this.squadManager.FeaturedDetailsCheck(new SquadsDetailCallBack(this.OnFeaturedDetailsIn));
				break;
			}
			// Fills the grid right away from whatever the manager holds. The pulls above refill it
			// when they finish. Tabs with no pull, such as Search, are shown only from the cache.
			this.ReloadCurrentTab();
		}

		/// <summary>
		/// Sends one leaderboard command through ServerAPI.Sync. On success the grid is rebuilt,
		/// but only if the screen is still loaded, since the callback can arrive after the screen
		/// has closed.
		/// </summary>
		private void PullThenReload<TRequest, TResponse>(GameCommand<TRequest, TResponse> command) where TRequest : PlayerIdRequest where TResponse : AbstractResponse
		{
			this.ShowLoader();
			command.AddSuccessCallback(delegate
			{
				if (this.IsLoaded())
				{
					this.ReloadCurrentTab();
				}
			});
			Service.Get<ServerAPI>().Sync(command);
		}

		/// <summary>
		/// Removes itself first so that a later featured-details update does not reload a screen
		/// that no longer asks for it.
		/// </summary>
		private void OnFeaturedDetailsIn()
		{
			this.squadManager.FeaturedDetailsDelegate -= new SquadsDetailCallBack(this.OnFeaturedDetailsIn);
			if (this.IsLoaded())
			{
				this.ReloadCurrentTab();
			}
		}

		/// <summary>
		/// Maps the current tab to the manager's cached list. Friends and LBFriends both read
		/// LBFriendsPlayerList. All player tabs and Search pass isFriend true, which shows the
		/// community photo. Empty matches no case and leaves the grid as it is.
		/// </summary>
		protected void ReloadCurrentTab()
		{
			switch (this.curTab)
			{
			case SocialTabs.Squads:
				this.AddSquadsToGrid(this.squadManager.LBSquadsSquadList, false);
				break;
			case SocialTabs.Leaders:
				this.AddPlayersToGrid(this.squadManager.LBLeadersPlayerList, true);
				break;
			case SocialTabs.LBFriends:
				this.AddPlayersToGrid(this.squadManager.LBFriendsPlayerList, true);
				break;
			case SocialTabs.Friends:
				this.AddPlayersToGrid(this.squadManager.LBFriendsPlayerList, true);
				break;
			case SocialTabs.Search:
				this.AddSquadsToGrid(this.squadManager.SearchedSquadList, true);
				break;
			case SocialTabs.Featured:
				this.AddSquadsToGrid(this.squadManager.FeaturedSquadList, false);
				break;
			}
		}

		/// <summary>
		/// Keeps only the first 100 entries, the best of a list sorted best first, by dropping
		/// from the end. It changes the caller's list in place, so the manager's cached list is
		/// shortened too. For example, 130 entries lose the last 30.
		/// </summary>
		private void CullElementList<T>(List<T> elementList)
		{
			if (elementList.Count > MAX_ELEMENTS)
			{
				elementList.RemoveRange(MAX_ELEMENTS, elementList.Count - MAX_ELEMENTS);
			}
		}

		/// <summary>
		/// Full rebuild of the grid. It clears the grid, resets the counter, puts the Facebook row
		/// first when it applies, cuts the list and adds rows. The cut happens before the faction
		/// filter, so 100 kept entries with 40 of the other faction give 60 rows. When the Facebook
		/// row takes slot 1, at most 99 players fit: AddPlayer stops once the counter reaches 100.
		/// </summary>
		protected void AddPlayersToGrid(List<PlayerLBEntity> playerList, bool isFriend)
		{
			this.squadsGrid.Clear();
			this.squadElementsCount = 0;
			this.AddFBConnectItem();
			if (playerList.Count > 0)
			{
				this.CullElementList<PlayerLBEntity>(playerList);
				for (int i = 0; i < playerList.Count; i++)
				{
					this.AddPlayer(playerList[i], isFriend);
				}
			}
			// Repositioning waits a frame, so the new rows' layout applies after they are all
			// added.
			this.squadsGrid.RepositionItemsFrameDelayed();
			this.HideLoader();
		}

		/// <summary>
		/// Appends one row without clearing, continuing the counter from the last rebuild. The
		/// filter and the MAX_ELEMENTS cap still apply.
		/// </summary>
		protected void AddOnePlayerElement(PlayerLBEntity entity, bool isFriend)
		{
			this.AddPlayer(entity, isFriend);
			this.squadsGrid.RepositionItemsFrameDelayed();
		}

		/// <summary>
		/// Same rebuild as AddPlayersToGrid, but for squad entities, with the same cut-then-filter
		/// order and the shared counter.
		/// </summary>
		protected void AddSquadsToGrid(List<SquadEntity> squadList, bool isFriend)
		{
			this.squadsGrid.Clear();
			this.squadElementsCount = 0;
			this.AddFBConnectItem();
			if (squadList.Count > 0)
			{
				this.CullElementList<SquadEntity>(squadList);
				for (int i = 0; i < squadList.Count; i++)
				{
					this.AddSquad(squadList[i], isFriend);
				}
			}
			this.squadsGrid.RepositionItemsFrameDelayed();
			this.HideLoader();
		}

		/// <summary>
		/// Appends one squad row without clearing. The next full rebuild discards it.
		/// </summary>
		protected void AddOneSquadElement(SquadEntity entity, bool isFriend)
		{
			this.AddSquad(entity, isFriend);
			this.squadsGrid.RepositionItemsFrameDelayed();
		}

		/// <summary>
		/// Builds one player row. A null entity is skipped. The faction filter applies only when a
		/// faction toggle other than Both is on. The counter rises only for rows actually added, so
		/// item names "player_1", "player_2" and so on stay dense and unique.
		/// </summary>
		protected void AddPlayer(PlayerLBEntity playerEntity, bool isFriend)
		{
			if (playerEntity == null)
			{
				return;
			}
			FactionType faction = playerEntity.Faction;
			if (this.currentFactionSelected != SquadListScreen.FactionToggle.Both && this.FactionsSelectedCheck(faction))
			{
				return;
			}
			if (this.squadElementsCount >= MAX_ELEMENTS)
			{
				return;
			}
			this.squadElementsCount++;
			string itemName = "player_" + this.squadElementsCount;
			SocialSquadElementTag tag = new SocialSquadElementTag();
			UXElement item = this.squadsGrid.CloneItem(itemName, this.squadTemplate);
			// The clone's root is looked up as a button by its name and attached to the row, which
			// the row click handler below relies on.
			item.AddUXButton(base.GetElement<UXButton>(item.Root.name));
			tag.Position = this.squadElementsCount;
			tag.SquadItemName = itemName;
			tag.PlayerData = playerEntity;
			item.Tag = tag;
			this.CommonElementTasks(item, tag, itemName);
			// A tap on the row expands it, showing the buttons that the tab gives the row.
			item.OnElementClicked = new UXButtonClickedDelegate(this.SquadClicked);
			tag.SquadTypeLabel.Text = playerEntity.SquadName;
			tag.SquadNameLabel.Text = playerEntity.PlayerName;
			tag.SquadRankLabel.Text = playerEntity.Rank.ToString();
			tag.SquadScoreLabel.Text = this.lang.ThousandsSeparated(playerEntity.BattleScore);
			// The row's visit button depends on the tab. Friends gets an Info button that carries
			// the whole player entity. Squads uses the primary button. Every other tab uses the
			// solo button. Visit buttons carry the player ID string, which OnVisitClicked reads.
			if (this.curTab != SocialTabs.Friends)
			{
				if (this.curTab == SocialTabs.Squads)
				{
					tag.RequestBtnLabel.Text = this.lang.Get("s_Visit");
					tag.RequestBtn.OnClicked = new UXButtonClickedDelegate(this.OnVisitClicked);
					tag.RequestBtn.Tag = playerEntity.PlayerID;
				}
				else
				{
					tag.SoloBtnLabel.Text = this.lang.Get("s_Visit");
					tag.SoloBtn.OnClicked = new UXButtonClickedDelegate(this.OnVisitClicked);
					tag.SoloBtn.Tag = playerEntity.PlayerID;
				}
			}
			else
			{
				tag.RequestBtnLabel.Text = this.lang.Get("context_Info");
				tag.RequestBtn.OnClicked = new UXButtonClickedDelegate(this.ViewFriendSquadInfoClicked);
				tag.RequestBtn.Tag = playerEntity;
				// A friend with no squad ID has no squad to show, so Info is disabled.
				if (string.IsNullOrEmpty(playerEntity.SquadID))
				{
					tag.RequestBtn.Enabled = false;
				}
			}
			// A faction other than Empire or Rebel leaves the template's icon unchanged. Such rows
			// only appear under the Both filter.
			if (faction == FactionType.Empire)
			{
				tag.SquadFactionSprite.SpriteName = "icoInfoRowEmpire";
			}
			else if (faction == FactionType.Rebel)
			{
				tag.SquadFactionSprite.SpriteName = "icoInfoRowRebel";
			}
			tag.SquadSymbolSprite.SpriteName = playerEntity.Symbol;
			// The Friends tab skips these labels, so AttackLabel, DefenseLabel and
			// SquadMembersLabel stay null on its tags.
			if (this.curTab != SocialTabs.Friends)
			{
				tag.AttackLabel = this.squadsGrid.GetSubElement<UXLabel>(itemName, "LabelAttacksWon");
				tag.DefenseLabel = this.squadsGrid.GetSubElement<UXLabel>(itemName, "LabelDefensesWon");
				tag.AttackLabel.Text = this.lang.Get("ATTACKS_WON", new object[]
				{
					playerEntity.AttacksWon
				});
				tag.DefenseLabel.Text = this.lang.Get("DEFENSES_WON", new object[]
				{
					playerEntity.DefensesWon
				});
				tag.SquadMembersLabel = this.squadsGrid.GetSubElement<UXLabel>(itemName, "LabelMemberNumber");
				// The member-count label may be missing from the template, hence the null check.
				// Player rows never show it.
				if (tag.SquadMembersLabel != null)
				{
					tag.SquadMembersLabel.Visible = false;
				}
			}
			tag.MemberNameLabel.Visible = false;
			if (!isFriend)
			{
				tag.CommunitySprite.Visible = false;
			}
			else
			{
				tag.CommunitySprite.Visible = true;
			}
			this.squadsGrid.AddItem(item, this.squadElementsCount);
		}

		/// <summary>
		/// Builds one squad row with the same null, filter and cap checks as AddPlayer. The row's
		/// primary button joins or applies, and its secondary button opens the overlay. Both carry
		/// the entity.
		/// </summary>
		protected void AddSquad(SquadEntity squadEntity, bool isFriend)
		{
			if (squadEntity == null)
			{
				return;
			}
			FactionType faction = squadEntity.Faction;
			if (this.currentFactionSelected != SquadListScreen.FactionToggle.Both && this.FactionsSelectedCheck(faction))
			{
				return;
			}
			if (this.squadElementsCount >= MAX_ELEMENTS)
			{
				return;
			}
			this.squadElementsCount++;
			string itemName = "squad_" + this.squadElementsCount;
			SocialSquadElementTag tag = new SocialSquadElementTag();
			UXElement item = this.squadsGrid.CloneItem(itemName, this.squadTemplate);
			item.AddUXButton(base.GetElement<UXButton>(item.Root.name));
			item.OnElementClicked = new UXButtonClickedDelegate(this.SquadClicked);
			tag.Position = this.squadElementsCount;
			tag.SquadItemName = itemName;
			tag.SquadData = squadEntity;
			item.Tag = tag;
			this.CommonElementTasks(item, tag, itemName);
			tag.RequestBtn.Tag = squadEntity;
			tag.RequestBtn.OnClicked = new UXButtonClickedDelegate(this.JoinSquad);
			// Passing false only enables or disables the button, with no overlay alert. The button
			// stays hidden until the row is tapped, because CommonElementTasks hid it.
			this.UpdateJoinApplyDisplay(tag.RequestBtn, squadEntity, false);
			if (faction == FactionType.Empire)
			{
				tag.SquadFactionSprite.SpriteName = "icoInfoRowEmpire";
			}
			else if (faction == FactionType.Rebel)
			{
				tag.SquadFactionSprite.SpriteName = "icoInfoRowRebel";
			}
			tag.InfoBtn.Tag = squadEntity;
			tag.InfoBtn.OnClicked = new UXButtonClickedDelegate(this.ViewSquadInfoClicked);
			tag.InfoBtnLabel.Text = this.lang.Get("context_Info");
			tag.SquadNameLabel.Text = squadEntity.SquadName;
			tag.SquadRankLabel.Text = squadEntity.Rank.ToString();
			tag.SquadScoreLabel.Text = this.lang.ThousandsSeparated(squadEntity.BattleScore);
			if (squadEntity.InviteType == SquadInviteType.Open)
			{
				tag.RequestBtnLabel.Text = this.lang.Get("JOIN");
				tag.SquadTypeLabel.Text = this.lang.Get("SQUAD_OPEN_TO_ALL");
			}
			else
			{
				tag.RequestBtnLabel.Text = this.lang.Get("APPLY");
				tag.SquadTypeLabel.Text = this.lang.Get("SQUAD_INVITE_ONLY");
			}
			// On the three leaderboard tabs the row shows a member count instead of attack and
			// defense stats.
			if (this.curTab == SocialTabs.LBFriends || this.curTab == SocialTabs.Squads || this.curTab == SocialTabs.Leaders)
			{
				tag.SquadMembersLabel = this.squadsGrid.GetSubElement<UXLabel>(itemName, "LabelMemberNumber");
				if (tag.SquadMembersLabel != null)
				{
					int memberCount = squadEntity.MemberCount;
					// Falls back to the roster size when the count is zero. For example,
					// MemberCount 0 with 5 users in UserList and MemberMax 15 gives 5 over 15.
					if (memberCount == 0 && squadEntity.UserList.Count > 0)
					{
						memberCount = squadEntity.UserList.Count;
					}
					tag.SquadMembersLabel.Text = this.lang.Get("SQUAD_MEMBERS") + this.lang.Get("FRACTION", new object[]
					{
						memberCount,
						squadEntity.MemberMax
					});
				}
				tag.AttackLabel = this.squadsGrid.GetSubElement<UXLabel>(itemName, "LabelAttacksWon");
				tag.DefenseLabel = this.squadsGrid.GetSubElement<UXLabel>(itemName, "LabelDefensesWon");
				tag.AttackLabel.Visible = false;
				tag.DefenseLabel.Visible = false;
			}
			tag.SquadSymbolSprite.SpriteName = squadEntity.Symbol;
			// Rows marked as friends swap the member count for the real-name label and photo.
			// SquadMembersLabel is null outside the leaderboard tabs, so each use is checked.
			if (!isFriend)
			{
				if (tag.SquadMembersLabel != null)
				{
					tag.SquadMembersLabel.Visible = true;
				}
				tag.MemberNameLabel.Visible = false;
				tag.CommunitySprite.Visible = false;
			}
			else
			{
				if (tag.SquadMembersLabel != null)
				{
					tag.SquadMembersLabel.Visible = false;
				}
				tag.MemberNameLabel.Visible = true;
				tag.CommunitySprite.Visible = true;
			}
			this.squadsGrid.AddItem(item, this.squadElementsCount);
		}

		/// <summary>
		/// Fetches every sub-element of a cloned row into the tag and sets the collapsed look. The
		/// primary and info buttons start hidden, and SquadClicked reveals them. On the leaderboard
		/// tabs the button background, back arrow and row background are hidden too. The solo
		/// button or the scroll arrow is hidden, depending on the tab. The leaderboard-only sprites
		/// stay null on other tabs, and SquadClicked touches them only on those same tabs.
		/// </summary>
		private void CommonElementTasks(UXElement item, SocialSquadElementTag tag, string elementID)
		{
			tag.ButtonContainer = this.squadsGrid.GetSubElement<UXElement>(elementID, "ButtonContainer");
			tag.SoloBtn = this.squadsGrid.GetSubElement<UXButton>(elementID, "BtnSolo");
			tag.SoloBtnLabel = this.squadsGrid.GetSubElement<UXLabel>(elementID, "LabelBtnSolo");
			tag.RequestBtn = this.squadsGrid.GetSubElement<UXButton>(elementID, "BtnPrimary");
			tag.RequestBtnLabel = this.squadsGrid.GetSubElement<UXLabel>(elementID, "LabelBtnPrimary");
			tag.InfoBtn = this.squadsGrid.GetSubElement<UXButton>(elementID, "BtnSecondary");
			tag.InfoBtnLabel = this.squadsGrid.GetSubElement<UXLabel>(elementID, "LabelBtnSecondary");
			tag.SquadNameLabel = this.squadsGrid.GetSubElement<UXLabel>(elementID, "LabelName");
			tag.SquadRankLabel = this.squadsGrid.GetSubElement<UXLabel>(elementID, "LabelRank");
			tag.SquadScoreLabel = this.squadsGrid.GetSubElement<UXLabel>(elementID, "LabelScore");
			tag.SquadTypeLabel = this.squadsGrid.GetSubElement<UXLabel>(elementID, "LabelType");
			tag.SquadFactionSprite = this.squadsGrid.GetSubElement<UXSprite>(elementID, "SpriteFactionIcon");
			tag.SquadSymbolSprite = this.squadsGrid.GetSubElement<UXSprite>(elementID, "SpriteSquadSymbol");
			tag.MemberNameLabel = this.squadsGrid.GetSubElement<UXLabel>(elementID, "LabelRealName");
			tag.CommunitySprite = this.squadsGrid.GetSubElement<UXSprite>(elementID, "SpritePhoto");
			tag.ScrollArrowSprite = this.squadsGrid.GetSubElement<UXSprite>(elementID, "SpriteScrollBtn");
			if (this.curTab == SocialTabs.LBFriends || this.curTab == SocialTabs.Squads || this.curTab == SocialTabs.Leaders)
			{
				tag.SquadButtonsBGSprite = this.squadsGrid.GetSubElement<UXSprite>(elementID, "SpriteButtonsPlayerRowBg");
				tag.SquadButtonsArrowSprite = this.squadsGrid.GetSubElement<UXSprite>(elementID, "SpriteScrollBackBtn");
				tag.SquadButtonsBGSprite.Visible = false;
				tag.SquadButtonsArrowSprite.Visible = false;
				this.squadsGrid.GetSubElement<UXElement>(elementID, "BgRow").Visible = false;
			}
			if (this.curTab == SocialTabs.Squads || this.curTab == SocialTabs.Featured || this.curTab == SocialTabs.Friends || this.curTab == SocialTabs.Search)
			{
				tag.SoloBtn.Visible = false;
				tag.SoloBtnLabel.Visible = false;
			}
			else
			{
				tag.ScrollArrowSprite.Visible = false;
			}
			tag.RequestBtn.Visible = false;
			tag.RequestBtnLabel.Visible = false;
			tag.InfoBtn.Visible = false;
			tag.InfoBtnLabel.Visible = false;
		}

		/// <summary>
		/// Returns true when a row should be dropped, and is called only when the filter is not
		/// Both. For example, filter Empire with a Rebel row gives true, and filter Empire with an
		/// Empire row gives false. A faction other than Empire or Rebel always gives true.
		/// </summary>
		private bool FactionsSelectedCheck(FactionType faction)
		{
			return (faction != FactionType.Empire && faction != FactionType.Rebel) || ((faction == FactionType.Empire && this.currentFactionSelected != SquadListScreen.FactionToggle.Empire) || (faction == FactionType.Rebel && this.currentFactionSelected != SquadListScreen.FactionToggle.Rebel));
		}

		/// <summary>
		/// Adds the Facebook connect row as the first row, but only when the profile is not
		/// restricted and the player is not logged in to Facebook. It takes a slot from the counter
		/// and names itself "squad_N" like squad rows, so names do not clash.
		/// </summary>
		protected void AddFBConnectItem()
		{
			if (Service.Get<EnvironmentController>().IsRestrictedProfile())
			{
				return;
			}
			if (Service.Get<SocialDataController>().IsLoggedIn)
			{
				return;
			}
			this.squadElementsCount++;
			string itemName = "squad_" + this.squadElementsCount;
			SocialSquadElementTag tag = new SocialSquadElementTag();
			UXElement item = this.squadsGrid.CloneItem(itemName, this.squadFBTemplate);
			tag.Position = this.squadElementsCount;
			tag.SquadItemName = itemName;
			item.Tag = tag;
			tag.ConnectFBSprite = this.squadsGrid.GetSubElement<UXSprite>(itemName, "SpriteFacebookIcon");
			tag.ConnectFBLabel = this.squadsGrid.GetSubElement<UXLabel>(itemName, "LabelConnectFacebook");
			tag.ConnectBtn = this.squadsGrid.GetSubElement<UXButton>(itemName, "BtnConnect");
			tag.ConnectBtnLabel = this.squadsGrid.GetSubElement<UXLabel>(itemName, "LabelBtnConnect");
			// The connect button carries its own row, so ConnectToFacebook can hand it to
			// OnFacebookLoggedIn for removal.
			tag.ConnectBtn.Tag = item;
			if (!Service.Get<SocialDataController>().IsLoggedIn)
			{
				string description;
				// An account already connected gets the plain text. Otherwise the text names the
				// FB_CONNECT_REWARD incentive.
				if (this.player.IsConnectedAccount)
				{
					description = this.lang.Get("CONNECT_FB_DESC");
				}
				else
				{
					description = this.lang.Get("CONNECT_FB_INCENTIVE_DESC", new object[]
					{
						GameConstants.FB_CONNECT_REWARD
					});
				}
				tag.ConnectFBLabel.Text = description;
				tag.ConnectBtnLabel.Text = this.lang.Get("SETTINGS_NOTCONNECTED");
				tag.ConnectBtn.OnClicked = new UXButtonClickedDelegate(this.ConnectToFacebook);
				this.squadsGrid.AddItem(item, this.squadElementsCount);
			}
		}

		/// <summary>
		/// Remembers the Facebook row and subscribes FBFriendDetailsLoaded to friend-detail updates
		/// before starting the login. Once all data is fetched, OnFacebookLoggedIn drops the row.
		/// </summary>
		private void ConnectToFacebook(UXButton btn)
		{
			SquadAudioUtil.PlaySound(SquadSounds.FB);
			this.facebookBtnElement = (btn.Tag as UXElement);
			SocialDataController socialDataController = Service.Get<SocialDataController>();
			socialDataController.FriendsDetailsCB += new SocialDataController.OnFBFriendsDelegate(this.FBFriendDetailsLoaded);
			Service.Get<SocialDataController>().Login(new SocialDataController.OnAllDataFetchedDelegate(this.OnFacebookLoggedIn));
		}

		/// <summary>
		/// Removes the remembered Facebook row from the grid, then destroys it. If the button was
		/// never pressed, the field is null and nothing is done.
		/// </summary>
		protected void OnFacebookLoggedIn()
		{
			if (this.facebookBtnElement != null)
			{
				this.squadsGrid.RemoveItem(this.facebookBtnElement);
				this.DestroyElement(this.facebookBtnElement);
			}
		}

		private void AddInviteFBElement(SocialSquadElementTag itemTag)
		{
			itemTag.ConnectFBLabel.Text = this.lang.Get("INVITE_FB_DESC");
			itemTag.ConnectBtnLabel.Text = this.lang.Get("INVITE_FRIENDS");
			itemTag.ConnectBtn.OnClicked = new UXButtonClickedDelegate(this.FacebookInviteFriends);
		}

		/// <summary>
		/// New Facebook friend details only matter to the friends tabs, so only those rebuild their
		/// grid.
		/// </summary>
		protected void FBFriendDetailsLoaded()
		{
			if (this.curTab == SocialTabs.LBFriends || this.curTab == SocialTabs.Friends)
			{
				this.ReloadCurrentTab();
			}
		}

		private void FacebookInviteFriends(UXButton btn)
		{
			SquadAudioUtil.PlaySound(SquadSounds.FB);
			Service.Get<SocialDataController>().InviteFriends(new SocialDataController.OnRequestDelegate(this.OnInviteFriendsDone));
		}

		private void OnInviteFriendsDone(FBResult result)
		{
		}

		/// <summary>
		/// Disables the button before the async call so it cannot be pressed twice, and keeps it in
		/// joinBtn for the failure handler. An open squad is joined directly. Any other invite type
		/// opens SquadJoinRequestScreen for the current tab.
		/// </summary>
		protected void JoinSquad(UXButton btn)
		{
			SquadEntity squadEntity = btn.Tag as SquadEntity;
			if (squadEntity != null)
			{
				btn.Enabled = false;
				this.joinBtn = btn;
				SquadAudioUtil.PlaySound(SquadSounds.Next);
				if (squadEntity.InviteType == SquadInviteType.Open)
				{
					SquadCommandHandler.JoinSquad(new SquadCommandHandler.OnSuccessCallback(this.OnJoinSquadSuccess), new SquadCommandHandler.OnFailureCallback(this.OnJoinSquadFailure), squadEntity.SquadID);
				}
				else
				{
					Service.Get<ScreenController>().AddScreen(new SquadJoinRequestScreen(squadEntity, this.curTab));
				}
			}
		}

		/// <summary>
		/// Removes both join delegates, records the server time as the join date, and then shows a
		/// confirmation using the name from the player's Squad. It then closes every screen, this
		/// one included.
		/// </summary>
		protected void OnJoinSquadSuccess(AbstractResponse endResponse, object cookie)
		{
			SquadCommandHandler.RemoveDelegates(new SquadCommandHandler.OnSuccessCallback(this.OnJoinSquadSuccess), new SquadCommandHandler.OnFailureCallback(this.OnJoinSquadFailure), CommandType.Join);
			this.player.SquadJoinDate = Service.Get<ServerAPI>().ServerTime;
			this.ShowInfoText(this.lang.Get("JOIN_SQUAD_CONFIRMATION", new object[]
			{
				this.player.Squad.SquadName
			}));
			Service.Get<ScreenController>().CloseAll();
		}

		protected void ShowInfoText(string msg)
		{
			// The arguments 1f and 5f are passed to ShowPlayerInstructions as given.
			Service.Get<UXController>().MiscElementsManager.ShowPlayerInstructions(msg, 1f, 5f);
		}

		/// <summary>
		/// Removes both join delegates in the same way as the success path, so neither handler
		/// fires for a later join.
		/// </summary>
		protected void OnJoinSquadFailure(uint status, object cookie)
		{
			SquadCommandHandler.RemoveDelegates(new SquadCommandHandler.OnSuccessCallback(this.OnJoinSquadSuccess), new SquadCommandHandler.OnFailureCallback(this.OnJoinSquadFailure), CommandType.Join);
			// The join can be tried again.
			this.joinBtn.Enabled = true;
			SquadCommandHandler.ShowAlertByType(status, CommandType.Join);
		}

		/// <summary>
		/// Decides whether the player may join, checking in order: already in this squad, then a
		/// different faction, then not enough medals. The first match wins. Medals must be strictly
		/// above RequiredTrophies: 1200 medals against 1200 required is refused. With
		/// updateSquadAlert true, as in the overlay, a refused button is also hidden along with the
		/// join text, and the matching alert is shown.
		/// </summary>
		protected void UpdateJoinApplyDisplay(UXButton reqBtn, SquadEntity squadEntity, bool updateSquadAlert)
		{
			bool enabled = true;
			bool showAlert = false;
			if (this.currentSquad != null && this.currentSquad.SquadID == squadEntity.SquadID)
			{
				enabled = false;
				if (updateSquadAlert)
				{
					showAlert = true;
					this.squadDetailsAlertLabel.Text = this.lang.Get("ALREADY_IN_THIS_SQUAD");
				}
			}
			else if (this.player.Faction != squadEntity.Faction)
			{
				enabled = false;
				if (updateSquadAlert)
				{
					showAlert = true;
					this.squadDetailsAlertLabel.Text = this.lang.Get("SQUAD_IS_WRONG_FACTION");
				}
			}
			else if (this.player.PlayerMedals <= squadEntity.RequiredTrophies)
			{
				enabled = false;
				if (updateSquadAlert)
				{
					showAlert = true;
					this.squadDetailsAlertLabel.Text = this.lang.Get("INSUFFICIENT_TROPHIES");
				}
			}
			reqBtn.Enabled = enabled;
			if (updateSquadAlert)
			{
				reqBtn.Visible = enabled;
				this.squadToJoinLabel.Visible = enabled;
				this.squadDetailsAlertLabel.Visible = showAlert;
			}
		}

		/// <summary>
		/// Member rows reveal their visit button on tap, then share the sound and analytics step
		/// with squad rows.
		/// </summary>
		protected void MemberClicked(UXButton btn)
		{
			SocialMemberElementTag tag = btn.Tag as SocialMemberElementTag;
			tag.ButtonSolo.Visible = true;
			tag.ButtonSoloLabel.Visible = true;
			this.SharedSquadOrMemberClicked(btn);
		}

		/// <summary>
		/// Expands a row by revealing buttons that CommonElementTasks hid. The clicked button's Tag
		/// must be the row's SocialSquadElementTag. LBFriends and Leaders rows keep the primary and
		/// info buttons hidden and rely on the solo Visit button, which stays visible on those
		/// tabs.
		/// </summary>
		protected void SquadClicked(UXButton btn)
		{
			SocialSquadElementTag tag = btn.Tag as SocialSquadElementTag;
			if (this.curTab != SocialTabs.LBFriends && this.curTab != SocialTabs.Leaders)
			{
				tag.RequestBtn.Visible = true;
				tag.RequestBtnLabel.Visible = true;
				tag.InfoBtn.Visible = true;
				tag.InfoBtnLabel.Visible = true;
			}
			if (this.curTab == SocialTabs.LBFriends || this.curTab == SocialTabs.Squads || this.curTab == SocialTabs.Leaders)
			{
				tag.SquadButtonsBGSprite.Visible = true;
				tag.SquadButtonsArrowSprite.Visible = true;
			}
			this.SharedSquadOrMemberClicked(btn);
		}

		/// <summary>
		/// Plays the expand sound for every tab, but sends the expand event only for LBFriends,
		/// Leaders and Featured, with the current faction filter.
		/// </summary>
		protected void SharedSquadOrMemberClicked(UXButton btn)
		{
			SquadAudioUtil.PlaySound(SquadSounds.More);
			switch (this.curTab)
			{
			case SocialTabs.LBFriends:
			case SocialTabs.Leaders:
			case SocialTabs.Featured:
			{
				string selectedFaction = this.GetSelectedFaction();
				Service.Get<EventManager>().SendEvent(EventId.UILeaderboardExpand, selectedFaction);
				break;
			}
			}
		}

		/// <summary>
		/// Friend rows carry a player, not a squad, so the squad is pulled by ID first.
		/// DisplaySquadInfo then makes its own pull for the member list.
		/// </summary>
		protected void ViewFriendSquadInfoClicked(UXButton btn)
		{
			PlayerLBEntity playerLBEntity = btn.Tag as PlayerLBEntity;
			this.squadManager.PullSquadDetails(new SquadCommandHandler.OnSuccessCallback(this.PullFriendSquadInfoSuccess), new SquadCommandHandler.OnFailureCallback(this.PullFriendSquadInfoFail), playerLBEntity.SquadID, false);
		}

		/// <summary>
		/// Removes both PublicDetails delegates, then opens the overlay only when the response
		/// holds a squad.
		/// </summary>
		protected void PullFriendSquadInfoSuccess(AbstractResponse endResponse, object cookie)
		{
			SquadCommandHandler.RemoveDelegates(new SquadCommandHandler.OnSuccessCallback(this.PullFriendSquadInfoSuccess), new SquadCommandHandler.OnFailureCallback(this.PullFriendSquadInfoFail), CommandType.PublicDetails);
			SquadDetailsResponse squadDetailsResponse = endResponse as SquadDetailsResponse;
			if (squadDetailsResponse.SquadEnt != null)
			{
				this.DisplaySquadInfo(squadDetailsResponse.SquadEnt);
			}
		}

		/// <summary>
		/// Removes both delegates and shows a modal alert. The list view stays as it was.
		/// </summary>
		protected void PullFriendSquadInfoFail(uint status, object cookie)
		{
			SquadCommandHandler.RemoveDelegates(new SquadCommandHandler.OnSuccessCallback(this.PullFriendSquadInfoSuccess), new SquadCommandHandler.OnFailureCallback(this.PullFriendSquadInfoFail), CommandType.PublicDetails);
			string message = this.lang.Get("GENERIC_SQUAD_INFO_ISSUE");
			AlertScreen.ShowModal(false, null, message, null, null);
		}

		/// <summary>
		/// The button's Tag is the SquadEntity set in AddSquad. The sound plays even when the tag
		/// is not a squad.
		/// </summary>
		protected void ViewSquadInfoClicked(UXButton btn)
		{
			SquadEntity squadEntity = btn.Tag as SquadEntity;
			if (squadEntity != null)
			{
				this.DisplaySquadInfo(squadEntity);
			}
			SquadAudioUtil.PlaySound(SquadSounds.Next);
		}

		/// <summary>
		/// Swaps the list view for the overlay. It hides the grid, navigation, title, search and
		/// leaderboard panel, and shows the back button. It fills the header from the entity it was
		/// given and sets the join button's state and alerts. The member list is cleared and
		/// refilled only when the details pull returns.
		/// </summary>
		protected void DisplaySquadInfo(SquadEntity squadEntity)
		{
			this.memberElementsCount = 0;
			this.squadMemberGrid.Clear();
			this.squadsGrid.Visible = false;
			this.navigation.Visible = false;
			this.titleLabel.Visible = false;
			if (this.searchOverlay != null)
			{
				this.searchOverlay.Visible = false;
			}
			this.backBtn.Visible = true;
			this.squadInfoOverlay.Visible = true;
			if (this.squadLeaderboardContainer != null)
			{
				this.squadLeaderboardContainer.Visible = false;
				this.squadLeaderboardBG.Visible = false;
			}
			this.requestBtn.Tag = squadEntity;
			this.squadSymbolSprite.SpriteName = squadEntity.Symbol;
			this.squadNameLabel.Text = squadEntity.SquadName;
			this.squadDescLabel.Text = squadEntity.Description;
			this.squadRankLabel.Text = this.lang.Get("SQUAD_RANK", new object[]
			{
				this.lang.ThousandsSeparated(squadEntity.Rank)
			});
			this.squadScoreLabel.Text = this.lang.Get("SQUAD_BATTLESCORE") + this.lang.ThousandsSeparated(squadEntity.BattleScore);
			if (squadEntity.InviteType == SquadInviteType.Open)
			{
				this.requestBtnLabel.Text = this.lang.Get("JOIN");
				this.squadToJoinLabel.Text = string.Empty;
			}
			else
			{
				this.requestBtnLabel.Text = this.lang.Get("APPLY");
				this.squadToJoinLabel.Text = this.lang.Get("APPLY_TO_JOIN");
			}
			// Runs after the label text is set, because with true it may hide squadToJoinLabel and
			// overwrite the alert text.
			this.UpdateJoinApplyDisplay(this.requestBtn, squadEntity, true);
			this.squadManager.PullSquadDetails(new SquadCommandHandler.OnSuccessCallback(this.RefreshSquadInfoSuccess), new SquadCommandHandler.OnFailureCallback(this.RefreshSquadInfoFailure), squadEntity.SquadID, false);
			Service.Get<EventManager>().SendEvent(EventId.UILeaderboardInfo, "squad");
		}

		/// <summary>
		/// Reverses DisplaySquadInfo. Search is shown again only if the current tab is Search. The
		/// button argument is unused, so RefreshSquadInfoFailure passes null.
		/// </summary>
		protected void CloseSquadInfoOverlay(UXButton btn)
		{
			this.navigation.Visible = true;
			this.squadsGrid.Visible = true;
			this.titleLabel.Visible = true;
			this.backBtn.Visible = false;
			this.squadInfoOverlay.Visible = false;
			if (this.squadLeaderboardContainer != null)
			{
				this.squadLeaderboardContainer.Visible = true;
				this.squadLeaderboardBG.Visible = true;
			}
			if (this.searchOverlay != null)
			{
				if (this.curTab == SocialTabs.Search)
				{
					this.searchOverlay.Visible = true;
				}
				else
				{
					this.searchOverlay.Visible = false;
				}
			}
		}

		/// <summary>
		/// Adds member rows only while the overlay is still open. A response that arrives after the
		/// player has gone back is dropped. Rows follow UserList order, so the first user is shown
		/// as rank 1.
		/// </summary>
		protected void RefreshSquadInfoSuccess(AbstractResponse endResponse, object cookie)
		{
			SquadCommandHandler.RemoveDelegates(new SquadCommandHandler.OnSuccessCallback(this.RefreshSquadInfoSuccess), new SquadCommandHandler.OnFailureCallback(this.RefreshSquadInfoFailure), CommandType.PublicDetails);
			SquadDetailsResponse squadDetailsResponse = endResponse as SquadDetailsResponse;
			if (squadDetailsResponse.SquadEnt != null && this.squadInfoOverlay.Visible)
			{
				if (squadDetailsResponse.SquadEnt.UserList.Count > 0)
				{
					for (int i = 0; i < squadDetailsResponse.SquadEnt.UserList.Count; i++)
					{
						this.AddSquadMember(squadDetailsResponse.SquadEnt.UserList[i]);
					}
				}
				this.squadMemberGrid.RepositionItemsFrameDelayed();
			}
		}

		/// <summary>
		/// On failure the overlay is closed before the alert, returning the player to the list.
		/// </summary>
		protected void RefreshSquadInfoFailure(uint status, object cookie)
		{
			SquadCommandHandler.RemoveDelegates(new SquadCommandHandler.OnSuccessCallback(this.RefreshSquadInfoSuccess), new SquadCommandHandler.OnFailureCallback(this.RefreshSquadInfoFailure), CommandType.PublicDetails);
			this.CloseSquadInfoOverlay(null);
			string message = this.lang.Get("GENERIC_SQUAD_INFO_ISSUE");
			AlertScreen.ShowModal(false, null, message, null, null);
		}

		/// <summary>
		/// Builds one member row. A null entity is skipped without using a number. The visit button
		/// carries the member ID string that OnVisitClicked reads.
		/// </summary>
		protected void AddSquadMember(SquadMemberEntity memberEntity)
		{
			if (memberEntity == null)
			{
				return;
			}
			this.memberElementsCount++;
			string itemName = "member_" + this.memberElementsCount;
			SocialMemberElementTag tag = new SocialMemberElementTag();
			UXElement item = this.squadMemberGrid.CloneTemplateItem(itemName);
			tag.Position = this.memberElementsCount;
			tag.MemberItemName = itemName;
			tag.MemberData = memberEntity;
			item.Tag = tag;
			tag.ButtonSolo = this.squadMemberGrid.GetSubElement<UXButton>(itemName, "BtnVisit");
			tag.ButtonSoloLabel = this.squadMemberGrid.GetSubElement<UXLabel>(itemName, "LabelBtnVisit");
			tag.MemberNameLabel = this.squadMemberGrid.GetSubElement<UXLabel>(itemName, "LabelSquadInfoMemberName");
			tag.MemberRankLabel = this.squadMemberGrid.GetSubElement<UXLabel>(itemName, "LabelSquadInfoMemberRank");
			tag.MemberRoleLabel = this.squadMemberGrid.GetSubElement<UXLabel>(itemName, "LabelSquadInfoMemberType");
			tag.MemberScoreLabel = this.squadMemberGrid.GetSubElement<UXLabel>(itemName, "LabelSquadInfoMemberScore");
			tag.TroopsDonatedLabel = this.squadMemberGrid.GetSubElement<UXLabel>(itemName, "LabelSquadInfoTroopsDonated");
			tag.TroopsReceivedLabel = this.squadMemberGrid.GetSubElement<UXLabel>(itemName, "LabelSquadInfoTroopsReceived");
			tag.ButtonSoloLabel.Text = this.lang.Get("s_Visit");
			tag.ButtonSolo.OnClicked = new UXButtonClickedDelegate(this.OnVisitClicked);
			tag.ButtonSolo.Tag = memberEntity.MemberID;
			tag.MemberNameLabel.Text = memberEntity.MemberName;
			// The rank is the row's position in the list, not a value from the member entity.
			tag.MemberRankLabel.Text = this.memberElementsCount.ToString();
			tag.MemberRoleLabel.Text = this.lang.Get(memberEntity.RoleString);
			tag.MemberScoreLabel.Text = this.lang.ThousandsSeparated(memberEntity.Score);
			tag.TroopsDonatedLabel.Text = this.lang.Get("TROOPS_DONATED", new object[]
			{
				this.lang.ThousandsSeparated(memberEntity.TroopsDonated)
			});
			tag.TroopsReceivedLabel.Text = this.lang.Get("TROOPS_RECEIVED", new object[]
			{
				this.lang.ThousandsSeparated(memberEntity.TroopsReceived)
			});
			this.squadMemberGrid.AddItem(item, this.memberElementsCount);
		}

		/// <summary>
		/// Reads the player ID from the button's Tag. The three leaderboard tabs send a VisitPlayer
		/// event with their source, and the friends and players tabs also send a leaderboard event.
		/// Every tab then closes this screen and starts the neighbor visit.
		/// </summary>
		protected virtual void OnVisitClicked(UXButton button)
		{
			SquadAudioUtil.PlaySound(SquadSounds.Next);
			string userId = button.Tag as string;
			switch (this.curTab)
			{
			case SocialTabs.LBFriends:
			{
				PlayerVisitTag payload = new PlayerVisitTag(false, true, "Leaderboard_Friends", userId);
				Service.Get<EventManager>().SendEvent(EventId.VisitPlayer, payload);
				Service.Get<EventManager>().SendEvent(EventId.UILeaderboardVisit, "friends");
				break;
			}
			case SocialTabs.Leaders:
			{
				PlayerVisitTag payload = new PlayerVisitTag(false, false, "Leaderboard_Players", userId);
				Service.Get<EventManager>().SendEvent(EventId.VisitPlayer, payload);
				Service.Get<EventManager>().SendEvent(EventId.UILeaderboardVisit, "players");
				break;
			}
			case SocialTabs.Squads:
			{
				PlayerVisitTag payload = new PlayerVisitTag(false, false, "Leaderboard_TopSquads", userId);
				Service.Get<EventManager>().SendEvent(EventId.VisitPlayer, payload);
				break;
			}
			}
			this.Close(userId);
			Service.Get<NeighborVisitManager>().VisitNeighbor(userId);
		}

		/// <summary>
		/// Reports which list is shown under the new filter. Only the three leaderboard tabs send
		/// an event.
		/// </summary>
		private void LogLeaderboardFactionUpdate()
		{
			string selectedFaction = this.GetSelectedFaction();
			switch (this.curTab)
			{
			case SocialTabs.Squads:
				Service.Get<EventManager>().SendEvent(EventId.UILeaderboardSquadTabShown, selectedFaction);
				break;
			case SocialTabs.Leaders:
				Service.Get<EventManager>().SendEvent(EventId.UILeaderboardPlayersTabShown, selectedFaction);
				break;
			case SocialTabs.LBFriends:
				Service.Get<EventManager>().SendEvent(EventId.UILeaderboardFriendsTabShown, selectedFaction);
				break;
			}
		}

		/// <summary>
		/// Gives "empire" or "rebel" when only that toggle is selected, and "all" otherwise. It
		/// also gives "all" when InitNavigation never ran and the toggles are null.
		/// </summary>
		protected string GetSelectedFaction()
		{
			string result = "all";
			if (this.empireBtn == null || this.rebelBtn == null)
			{
				return result;
			}
			if (this.empireBtn.Selected && !this.rebelBtn.Selected)
			{
				result = "empire";
			}
			else if (!this.empireBtn.Selected && this.rebelBtn.Selected)
			{
				result = "rebel";
			}
			return result;
		}

		/// <summary>
		/// Does nothing until the spinner asset has loaded.
		/// </summary>
		protected void ShowLoader()
		{
			if (this.loadingAsset != null)
			{
				this.loadingAsset.Visible = true;
			}
		}

		protected void HideLoader()
		{
			if (this.loadingAsset != null)
			{
				this.loadingAsset.Visible = false;
			}
		}

		/// <summary>
		/// Clears both grids, if they were created, to drop their cloned rows. It destroys the
		/// spinner, which lives outside this screen's hierarchy, before the base teardown.
		/// </summary>
		public override void OnDestroyElement()
		{
			if (this.squadsGrid != null)
			{
				this.squadsGrid.Clear();
			}
			if (this.squadMemberGrid != null)
			{
				this.squadMemberGrid.Clear();
			}
			this.DestroyElement(this.loadingAsset);
			base.OnDestroyElement();
		}
	}
}
