using StaRTS.Main.Views.UX.Elements;

namespace StaRTS.Main.Views.UX.Screens
{
	/// <summary>
	/// Shown once, before the player first looks at the squad building without a squad: what
	/// squads are.
	/// </summary>
	public class SquadIntroScreen : ClosableScreen
	{
		public SquadIntroScreen() : base("gui_squad_intro")
		{
		}

		protected override void OnScreenLoaded()
		{
			this.InitButtons();
			base.GetElement<UXLabel>("LabelTitle").Text = this.lang.Get("SQUAD_INTRO_TITLE");
			base.GetElement<UXLabel>("LabelBody").Text = this.lang.Get("SQUAD_INTRO_DESC");
		}
	}
}
