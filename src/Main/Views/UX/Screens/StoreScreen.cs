using StaRTS.Main.Views.UX.Elements;

namespace StaRTS.Main.Views.UX.Screens
{
	/// <summary>
	/// The store: its title and its close button.
	/// </summary>
	public class StoreScreen : ClosableScreen
	{
		public StoreScreen() : base("gui_store")
		{
		}

		protected override void OnScreenLoaded()
		{
			this.InitButtons();
			base.GetElement<UXLabel>("LabelTitle").Text = this.lang.Get("s_Store");
		}
	}
}
