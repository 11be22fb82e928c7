using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Main.Models.Commands.Squad;
using StaRTS.Main.Views.UX.Elements;

namespace StaRTS.Main.Views.UX.Screens
{
	/// <summary>
	/// Opened for a player without a squad, to find one to join: the featured squads, squads
	/// searched by name, and the friends' squads.
	/// </summary>
	public class SquadJoinScreen : SquadListScreen
	{
		private UXInput searchInput;

		public SquadJoinScreen() : base("gui_squad_join")
		{
		}

		protected override void OnScreenLoaded()
		{
			base.OnScreenLoaded();
			this.InitButtons();
			this.InitNavigation(new SocialTabs[]
			{
				SocialTabs.Featured,
				SocialTabs.Search,
				SocialTabs.Friends
			});
			this.titleLabel.Text = this.lang.Get("SQUAD_JOIN_TITLE");
			this.searchOverlay = base.GetElement<UXElement>("SearchOverlay");
			this.searchInput = base.GetElement<UXInput>("InputSearch");
			base.GetElement<UXButton>("BtnSearch").OnClicked = new UXButtonClickedDelegate(this.OnSearchClicked);
			this.ShowTab(SocialTabs.Featured);
		}

		private void OnSearchClicked(UXButton button)
		{
			this.ShowLoader();
			SquadCommandHandler.SearchSquadByName(new SquadCommandHandler.OnSuccessCallback(this.OnSearchSuccess), new SquadCommandHandler.OnFailureCallback(this.OnSearchFailure), this.searchInput.Text);
		}

		private void OnSearchSuccess(AbstractResponse response, object cookie)
		{
			SquadCommandHandler.RemoveDelegates(new SquadCommandHandler.OnSuccessCallback(this.OnSearchSuccess), new SquadCommandHandler.OnFailureCallback(this.OnSearchFailure), CommandType.Search);
			this.ReloadCurrentTab();
		}

		private void OnSearchFailure(uint status, object cookie)
		{
			SquadCommandHandler.RemoveDelegates(new SquadCommandHandler.OnSuccessCallback(this.OnSearchSuccess), new SquadCommandHandler.OnFailureCallback(this.OnSearchFailure), CommandType.Search);
			this.HideLoader();
			SquadCommandHandler.ShowAlertByType(status, CommandType.Search);
		}
	}
}
