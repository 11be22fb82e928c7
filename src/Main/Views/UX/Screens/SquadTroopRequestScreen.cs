using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Main.Controllers;
using StaRTS.Main.Models;
using StaRTS.Main.Models.Commands.Squad;
using StaRTS.Main.Models.Entities.Nodes;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.Squad;
using StaRTS.Main.Utils;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Views.UX.Screens
{
	/// <summary>
	/// Asks the squad for troops with the text the player types, up to the squad building's
	/// capacity. Unless a request is free (canSendRequest), it skips the wait for crystals, taken
	/// once it is sent; the caller is called back then, and the request joins the squad feed.
	/// </summary>
	public class SquadTroopRequestScreen : ClosableScreen
	{
		public delegate void OnRequestSentCallBack();

		protected bool canSendRequest;

		protected OnRequestSentCallBack onRequestSent;

		private UXInput requestInput;

		private int crystals;

		private int capacity;

		public SquadTroopRequestScreen(bool canSendRequest, OnRequestSentCallBack onRequestSent) : base("gui_squad_troop_request")
		{
			this.canSendRequest = canSendRequest;
			this.onRequestSent = onRequestSent;
			this.crystals = canSendRequest ? 0 : Service.Get<ISquadManager>().GetCrystalCostOnSpeedUp();
			for (BuildingNode node = Service.Get<EntityController>().GetNodeList<BuildingNode>().Head; node != null; node = node.Next)
			{
				if (node.BuildingComp.BuildingType.Type == BuildingType.Squad)
				{
					this.capacity = node.BuildingComp.BuildingType.Storage;
				}
			}
		}

		protected override void OnScreenLoaded()
		{
			this.InitButtons();
			this.requestInput = base.GetElement<UXInput>("InputRequest");
			base.GetElement<UXLabel>("LabelBtnSend").Text = this.lang.Get("SQUAD_REQUEST_TROOPS");
			base.GetElement<UXElement>("Cost").Visible = !this.canSendRequest;
			base.GetElement<UXLabel>("CostLabel").Text = this.lang.ThousandsSeparated(this.crystals);
			UXButton sendBtn = base.GetElement<UXButton>("BtnSend");
			sendBtn.Enabled = GameUtils.CanAffordCrystals(this.crystals);
			sendBtn.OnClicked = new UXButtonClickedDelegate(this.OnSendClicked);
		}

		private void OnSendClicked(UXButton button)
		{
			SquadAudioUtil.PlaySound(this.canSendRequest ? SquadSounds.Send : SquadSounds.Credits);
			SquadCommandHandler.TroopRequestSquad(new SquadCommandHandler.OnSuccessCallback(this.OnRequestSuccess), new SquadCommandHandler.OnFailureCallback(this.OnRequestFailure), this.requestInput.Text, !this.canSendRequest, this.capacity);
		}

		private void OnRequestSuccess(AbstractResponse response, object cookie)
		{
			SquadCommandHandler.RemoveDelegates(new SquadCommandHandler.OnSuccessCallback(this.OnRequestSuccess), new SquadCommandHandler.OnFailureCallback(this.OnRequestFailure), CommandType.TroopRequest);
			Service.Get<CurrentPlayer>().Inventory.ModifyItemAmount("crystals", -this.crystals);
			Service.Get<ISquadManager>().CreateTroopRequestNotif(this.requestInput.Text, this.capacity);
			this.onRequestSent();
			this.Close(true);
		}

		private void OnRequestFailure(uint status, object cookie)
		{
			SquadCommandHandler.RemoveDelegates(new SquadCommandHandler.OnSuccessCallback(this.OnRequestSuccess), new SquadCommandHandler.OnFailureCallback(this.OnRequestFailure), CommandType.TroopRequest);
			SquadCommandHandler.ShowAlertByType(status, CommandType.TroopRequest);
		}
	}
}
