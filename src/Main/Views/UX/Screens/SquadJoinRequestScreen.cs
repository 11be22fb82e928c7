/*
 * Sends a squad application. OnScreenLoaded fills the labels, binds the send button and keeps the
 * input field. The send click passes the squad, the typed text and the source tab's name to
 * SquadCommandHandler, with a success callback and a failure callback. Each callback first removes
 * both delegates for the Apply command. Success closes the screen with true, while failure shows
 * the alert for the status and leaves the screen open.
 */
using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Main.Models;
using StaRTS.Main.Models.Commands.Squad;
using StaRTS.Main.Models.Squad;
using StaRTS.Main.Models.Squad.SquadEntities;
using StaRTS.Main.Views.UX.Elements;

namespace StaRTS.Main.Views.UX.Screens
{
	/// <summary>
	/// Applies to a squad that isn't open, with the message the player types; the tab it was
	/// opened from is where the application comes from. It closes once the application is sent.
	/// </summary>
	public class SquadJoinRequestScreen : ClosableScreen
	{
		private SquadEntity squad;

		private SocialTabs sourceTab;

		private UXInput requestInput;

		public SquadJoinRequestScreen(SquadEntity squad, SocialTabs sourceTab) : base("gui_squad_join_request")
		{
			this.squad = squad;
			this.sourceTab = sourceTab;
		}

		protected override void OnScreenLoaded()
		{
			this.InitButtons();
			base.GetElement<UXLabel>("LabelTitle").Text = this.squad.SquadName;
			base.GetElement<UXLabel>("LabelRequestDesc").Text = this.lang.Get("APPLY_TO_JOIN");
			base.GetElement<UXLabel>("LabelBtnSend").Text = this.lang.Get("APPLY");
			base.GetElement<UXButton>("BtnSend").OnClicked = new UXButtonClickedDelegate(this.OnSendClicked);
			// Only the field is kept here, and its text is read when Send is clicked, so edits
			// made until then are included.
			this.requestInput = base.GetElement<UXInput>("InputRequest");
		}

		private void OnSendClicked(UXButton button)
		{
			SquadAudioUtil.PlaySound(SquadSounds.Send);
			// ToString on the enum sends the member name, for example Featured, not its number.
			SquadCommandHandler.ApplyToSquad(new SquadCommandHandler.OnSuccessCallback(this.OnApplySuccess), new SquadCommandHandler.OnFailureCallback(this.OnApplyFailure), this.squad, this.requestInput.Text, this.sourceTab.ToString());
		}

		private void OnApplySuccess(AbstractResponse response, object cookie)
		{
			SquadCommandHandler.RemoveDelegates(new SquadCommandHandler.OnSuccessCallback(this.OnApplySuccess), new SquadCommandHandler.OnFailureCallback(this.OnApplyFailure), CommandType.Apply);
			this.Close(true);
		}

		private void OnApplyFailure(uint status, object cookie)
		{
			SquadCommandHandler.RemoveDelegates(new SquadCommandHandler.OnSuccessCallback(this.OnApplySuccess), new SquadCommandHandler.OnFailureCallback(this.OnApplyFailure), CommandType.Apply);
			// The screen isn't closed, so the player can change the message and send again.
			SquadCommandHandler.ShowAlertByType(status, CommandType.Apply);
		}
	}
}
