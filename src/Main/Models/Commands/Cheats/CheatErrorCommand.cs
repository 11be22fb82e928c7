using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;

namespace StaRTS.Main.Models.Commands.Cheats
{
	// Token: 0x0200090B RID: 2315
	public class CheatErrorCommand : GameCommand<CheatErrorRequest, DefaultResponse>
	{
		// Token: 0x060040AB RID: 16555 RVA: 0x001CAC9A File Offset: 0x001C909A
		public CheatErrorCommand(CheatErrorRequest request) : base("cheats.error", request, new DefaultResponse())
		{
		}

		// Token: 0x04002BD4 RID: 11220
		public const string ACTION = "cheats.error";
	}
}
