/*
 * Request for adding units that reads the player ID from the current player at construction. It
 * serializes playerId, the amount as quantity and the uid as troopUid.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Cheats
{
	public class AddArmyRequest : PlayerIdRequest
	{
		public AddArmyRequest(string Uid, int amount)
		{
			base.PlayerId = Service.Get<CurrentPlayer>().PlayerId;
			this.uid = Uid;
			this.amount = amount;
		}

		public override string ToJson()
		{
			return Serializer.Start().AddString("playerId", base.PlayerId).Add<int>("quantity", this.amount).AddString("troopUid", this.uid).End().ToString();
		}

		private string uid;

		private int amount;
	}
}
