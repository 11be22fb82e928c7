namespace StaRTS.Main.Views.UX.Screens
{
	/// <summary>
	/// Shown once, before the player first looks at the squad building without a squad.
	/// </summary>
	public class SquadIntroScreen : ClosableScreen
	{
		public SquadIntroScreen() : base("gui_squad_intro")
		{
		}

		protected override void OnScreenLoaded()
		{
			this.InitButtons();
		}
	}
}
