using Net.RichardLord.Ash.Core;

namespace StaRTS.Main.Views.UX.Screens
{
	/// <summary>
	/// The squad building's info.
	/// </summary>
	public class SquadBuildingScreen : ClosableScreen
	{
		protected Entity selectedBuilding;

		public SquadBuildingScreen(Entity selectedBuilding) : base("gui_squad_building")
		{
			this.selectedBuilding = selectedBuilding;
		}

		protected override void OnScreenLoaded()
		{
			this.InitButtons();
		}
	}
}
