using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Commands.Player;

namespace StaRTS.Main.Models.Commands.Cheats
{
	// Token: 0x0200090E RID: 2318
	public class FillCurrencyStorageCommand : GameCommand<PlayerIdRequest, RefreshPlayerCurrenciesResponse>
	{
		// Token: 0x060040AF RID: 16559 RVA: 0x001CAD36 File Offset: 0x001C9136
		public FillCurrencyStorageCommand(PlayerIdRequest request) : base("cheats.fillCurrencyStorage", request, new RefreshPlayerCurrenciesResponse())
		{
		}

		// Token: 0x04002BD7 RID: 11223
		public const string ACTION = "cheats.fillCurrencyStorage";
	}
}
