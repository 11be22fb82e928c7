using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Cheats
{
	// Token: 0x0200090C RID: 2316
	public class CheatErrorRequest : PlayerIdRequest
	{
		// Token: 0x060040AC RID: 16556 RVA: 0x001CACB2 File Offset: 0x001C90B2
		public CheatErrorRequest(int code)
		{
			// PlayerId is captured at construction from CurrentPlayer.
			base.PlayerId = Service.Get<CurrentPlayer>().PlayerId;
			this.code = code;
		}

		// Token: 0x060040AD RID: 16557 RVA: 0x001CACD0 File Offset: 0x001C90D0
		public override string ToJson()
		{
			// The JSON carries only playerId and code.
			return Serializer.Start().AddString("playerId", base.PlayerId).Add<int>("code", this.code).End().ToString();
		}

		// Token: 0x04002BD5 RID: 11221
		private int code;
	}
}
