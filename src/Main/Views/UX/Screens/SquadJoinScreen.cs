namespace StaRTS.Main.Views.UX.Screens
{
	/// <summary>
	/// Opened for a player without a squad, to find one to join.
	/// </summary>
	public class SquadJoinScreen : ClosableScreen
	{
		public SquadJoinScreen() : base("gui_squad_join")
		{
		}

		protected override void OnScreenLoaded()
		{
			this.InitButtons();
		}
	}
}
