using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Cheats
{
	// Token: 0x0200090A RID: 2314
	public class AddArmyRequest : PlayerIdRequest
	{
		// Token: 0x060040A9 RID: 16553 RVA: 0x001CAC10 File Offset: 0x001C9010
		public AddArmyRequest(string Uid, int amount)
		{
			// PlayerId is read from CurrentPlayer at construction, so that service must already be
			// registered.
			base.PlayerId = Service.Get<CurrentPlayer>().PlayerId;
			this.uid = Uid;
			this.amount = amount;
		}

		// Token: 0x060040AA RID: 16554 RVA: 0x001CAC38 File Offset: 0x001C9038
		public override string ToJson()
		{
			// The amount goes out as "quantity" and the uid as "troopUid".
			return Serializer.Start().AddString("playerId", base.PlayerId).Add<int>("quantity", this.amount).AddString("troopUid", this.uid).End().ToString();
		}

		// Token: 0x04002BD2 RID: 11218
		private string uid;

		// Token: 0x04002BD3 RID: 11219
		private int amount;
	}
}
