/*
 * ShowModal builds the alert, attaches the result callback and cookie, and pushes it onto the
 * screen controller. Once the layout has loaded, OnScreenLoaded wires the close button, looks up
 * the title label and the age picker elements, and then calls SetupControls. Subclasses can
 * override SetupControls to fill another part of the layout instead of the message group.
 */
using StaRTS.Main.Controllers;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Views.UX.Screens
{
	/// <summary>
	/// A modal alert with a title, a message and OK, which closes it with true. A fatal alert has
	/// no close button. The layout also holds a hidden age picker that subclasses show.
	/// </summary>
	public class AlertScreen : ClosableScreen
	{
		private const string ASSET_NAME = "gui_alert";

		protected UXLabel titleLabel;

		protected UXElement ageGroup;

		protected UXGrid ageGrid;

		protected UXLabel ageDescLabel;

		protected UXButton agePrimaryButton;

		protected UXLabel agePrimaryButtonLabel;

		private bool fatal;

		private string title;

		private string message;

		public AlertScreen(bool fatal, string title, string message) : base(ASSET_NAME)
		{
			this.fatal = fatal;
			this.title = title;
			this.message = message;
		}

		public static AlertScreen ShowModal(bool fatal, string title, string message, OnScreenModalResult onModalResult, object modalResultCookie)
		{
			AlertScreen alertScreen = new AlertScreen(fatal, title, message);
			// The callback and cookie are set before the screen is added, so every path that
			// closes it hands them the result.
			alertScreen.OnModalResult = onModalResult;
			alertScreen.ModalResultCookie = modalResultCookie;
			Service.Get<ScreenController>().AddScreen(alertScreen);
			return alertScreen;
		}

		protected override void OnScreenLoaded()
		{
			// InitButtons has to run first, because closeButton is assigned only there and the
			// next line reads it.
			this.InitButtons();
			this.closeButton.Visible = !this.fatal;
			this.titleLabel = base.GetElement<UXLabel>("LabelTitle");
			this.ageGroup = base.GetElement<UXElement>("AgeGroup");
			this.ageGrid = base.GetElement<UXGrid>("AgeGrid");
			this.ageDescLabel = base.GetElement<UXLabel>("LabelAgeDesc");
			this.agePrimaryButton = base.GetElement<UXButton>("BtnAgePrimary");
			this.agePrimaryButtonLabel = base.GetElement<UXLabel>("LabelBtnAgePrimary");
			// SetupControls runs last, after every protected field is filled, so an override can
			// use all of them.
			this.SetupControls();
		}

		protected virtual void SetupControls()
		{
			base.GetElement<UXElement>("MessageGroup").Visible = true;
			this.titleLabel.Text = this.title;
			base.GetElement<UXLabel>("LabelBody").Text = this.message;
			base.GetElement<UXLabel>("LabelBtnPrimary").Text = this.lang.Get("OK");
			base.GetElement<UXButton>("BtnPrimary").OnClicked = new UXButtonClickedDelegate(this.OnPrimaryButtonClicked);
		}

		private void OnPrimaryButtonClicked(UXButton button)
		{
			// OK hands true to the callback, while the inherited close button hands null.
			this.Close(true);
		}
	}
}
