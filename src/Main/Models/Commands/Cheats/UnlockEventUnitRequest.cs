/*
 * Same JSON shape as AddArmyRequest, but with quantity fixed at one. It writes playerId, quantity
 * and troopUid, with the player ID read at construction.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Cheats
{
	public class UnlockEventUnitRequest : PlayerIdRequest
	{
		public UnlockEventUnitRequest(string Uid)
		{
			base.PlayerId = Service.Get<CurrentPlayer>().PlayerId;
			this.uid = Uid;
			this.amount = 1;
		}

		public override string ToJson()
		{
			return Serializer.Start().AddString("playerId", base.PlayerId).Add<int>("quantity", this.amount).AddString("troopUid", this.uid).End().ToString();
		}

		private string uid;

		private int amount;
	}
}
