using StaRTS.Chat;
using StaRTS.Chat.Responses;
using StaRTS.Main.Models;
using StaRTS.Main.Models.Squad;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Main.Views.UX.Tags;
using StaRTS.Utils.Core;
using StaRTS.Utils.Scheduling;
using System.Collections.Generic;

namespace StaRTS.Main.Views.UX.Screens
{
	/// <summary>
	/// The player's squad, opened on a tab: the squad's chat, where the player posts, and the
	/// leaderboards of squads, players and friends. While it is open the squad's notifications
	/// are pulled more often, and the chat is redrawn each second that its elements changed.
	/// </summary>
	public class SquadScreen : SquadListScreen, IViewClockTimeObserver
	{
		private const string CHAT_ITEM_PREFIX = "chat_";

		private UXElement chatContainer;

		private UXGrid chatGrid;

		private UXInput chatInput;

		private List<SubscribeResponseText> shownChats;

		private int shownChatCount;

		public SquadScreen(SocialTabs tab) : base("gui_squad")
		{
			this.curTab = tab;
		}

		protected override void OnScreenLoaded()
		{
			base.OnScreenLoaded();
			this.InitButtons();
			this.InitNavigation(new SocialTabs[]
			{
				SocialTabs.Chat,
				SocialTabs.Squads,
				SocialTabs.Leaders,
				SocialTabs.LBFriends
			});
			this.titleLabel.Text = this.currentSquad.SquadName;
			this.chatContainer = base.GetElement<UXElement>("ChatContainer");
			this.chatGrid = base.GetElement<UXGrid>("ChatGrid");
			this.chatGrid.SetTemplateItem("ChatItem");
			this.chatInput = base.GetElement<UXInput>("InputChat");
			base.GetElement<UXButton>("BtnSend").OnClicked = new UXButtonClickedDelegate(this.OnSendClicked);
			Service.Get<ChatServicesManager>().Subscribe(null, null);
			this.squadManager.SquadReadyCheckAndGetSquadNotifs(null);
			Service.Get<ViewTimeEngine>().RegisterClockTimeObserver(this, 1f);
			this.ShowTab(this.curTab);
		}

		protected override void ShowTab(SocialTabs tab)
		{
			this.chatContainer.Visible = (tab == SocialTabs.Chat);
			this.squadsGrid.Visible = (tab != SocialTabs.Chat);
			base.ShowTab(tab);
			if (tab == SocialTabs.Chat)
			{
				this.RefreshChat();
			}
		}

		public void OnViewClockTime(float dt)
		{
			List<SubscribeResponseText> chats = Service.Get<ChatServicesManager>().ChatElements;
			if (this.curTab == SocialTabs.Chat && (chats != this.shownChats || chats.Count != this.shownChatCount))
			{
				this.RefreshChat();
			}
		}

		private void RefreshChat()
		{
			this.shownChats = Service.Get<ChatServicesManager>().ChatElements;
			this.shownChatCount = this.shownChats.Count;
			this.chatGrid.Clear();
			for (int i = 0; i < this.shownChatCount; i++)
			{
				string name = CHAT_ITEM_PREFIX + i;
				UXElement item = this.chatGrid.CloneTemplateItem(name);
				SocialChatElementTag tag = new SocialChatElementTag();
				tag.ChatData = this.shownChats[i];
				tag.NameLabel = this.chatGrid.GetSubElement<UXLabel>(name, "LabelChatName");
				tag.MessageLabel = this.chatGrid.GetSubElement<UXLabel>(name, "LabelChatMessage");
				tag.NameLabel.Text = tag.ChatData.UserName;
				tag.MessageLabel.Text = tag.ChatData.Message;
				item.Tag = tag;
				this.chatGrid.AddItem(item, i);
			}
			this.chatGrid.RepositionItems();
		}

		private void OnSendClicked(UXButton button)
		{
			SquadAudioUtil.PlaySound(SquadSounds.Send);
			Service.Get<ChatServicesManager>().PublishChatMessage(this.chatInput.Text);
			this.chatInput.Text = string.Empty;
		}

		public override void OnDestroyElement()
		{
			Service.Get<ViewTimeEngine>().UnregisterClockTimeObserver(this);
			this.squadManager.UpdateSquadNotificationDelay(false);
			base.OnDestroyElement();
		}
	}
}
