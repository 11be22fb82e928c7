using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Cheats
{
	// Token: 0x0200091A RID: 2330
	public class UnlockEventUnitRequest : PlayerIdRequest
	{
		// Token: 0x060040C2 RID: 16578 RVA: 0x001CB060 File Offset: 0x001C9460
		public UnlockEventUnitRequest(string Uid)
		{
			base.PlayerId = Service.Get<CurrentPlayer>().PlayerId;
			this.uid = Uid;
			// The quantity is fixed at 1. The JSON has the same keys as AddArmyRequest.
			this.amount = 1;
		}

		// Token: 0x060040C3 RID: 16579 RVA: 0x001CB088 File Offset: 0x001C9488
		public override string ToJson()
		{
			return Serializer.Start().AddString("playerId", base.PlayerId).Add<int>("quantity", this.amount).AddString("troopUid", this.uid).End().ToString();
		}

		// Token: 0x04002BEE RID: 11246
		private string uid;

		// Token: 0x04002BEF RID: 11247
		private int amount;
	}
}
