namespace StaRTS.Main.Views.UX.Screens
{
	/// <summary>
	/// Asks the squad for troops; whether a request may go out for free is given, and the caller is
	/// called back once one is sent.
	/// </summary>
	public class SquadTroopRequestScreen : ClosableScreen
	{
		public delegate void OnRequestSentCallBack();

		protected bool canSendRequest;

		protected OnRequestSentCallBack onRequestSent;

		public SquadTroopRequestScreen(bool canSendRequest, OnRequestSentCallBack onRequestSent) : base("gui_squad_troop_request")
		{
			this.canSendRequest = canSendRequest;
			this.onRequestSent = onRequestSent;
		}

		protected override void OnScreenLoaded()
		{
			this.InitButtons();
		}
	}
}
