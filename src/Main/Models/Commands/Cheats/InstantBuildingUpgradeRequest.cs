using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Cheats
{
	// Token: 0x02000910 RID: 2320
	public class InstantBuildingUpgradeRequest : PlayerIdRequest
	{
		// Token: 0x060040B1 RID: 16561 RVA: 0x001CAD72 File Offset: 0x001C9172
		public InstantBuildingUpgradeRequest(string buildingId)
		{
			// PlayerId is captured at construction, so CurrentPlayer must be registered first.
			this.buildingId = buildingId;
			base.PlayerId = Service.Get<CurrentPlayer>().PlayerId;
		}

		// Token: 0x060040B2 RID: 16562 RVA: 0x001CAD91 File Offset: 0x001C9191
		public override string ToJson()
		{
			// buildingId is sent unchanged under "buildingId".
			return Serializer.Start().AddString("playerId", base.PlayerId).AddString("buildingId", this.buildingId).End().ToString();
		}

		// Token: 0x04002BD9 RID: 11225
		private string buildingId;
	}
}
