using StaRTS.Main.Views.UX.Elements;

namespace StaRTS.Main.Views.UX.Screens
{
	/// <summary>
	/// A screen with a close button, which closes it with no result.
	/// </summary>
	public abstract class ClosableScreen : ScreenBase
	{
		private const string CLOSE_BUTTON = "BtnClose";

		protected UXButton closeButton;

		public ClosableScreen(string assetName) : base(assetName)
		{
		}

		protected virtual void InitButtons()
		{
			this.closeButton = base.GetElement<UXButton>(CLOSE_BUTTON);
			this.closeButton.OnClicked = new UXButtonClickedDelegate(this.OnCloseButtonClicked);
		}

		protected void OnCloseButtonClicked(UXButton button)
		{
			this.Close(null);
		}
	}
}
