namespace StaRTS.Main.Views.UX.Screens
{
	/// <summary>
	/// The player's squad, opened on a tab.
	/// </summary>
	public class SquadScreen : ClosableScreen
	{
		protected SocialTabs curTab;

		public SquadScreen(SocialTabs tab) : base("gui_squad")
		{
			this.curTab = tab;
		}

		protected override void OnScreenLoaded()
		{
			this.InitButtons();
		}
	}
}
