using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;

namespace StaRTS.Main.Models.Commands.Cheats
{
	// Token: 0x0200090D RID: 2317
	public class CheatTournamentPointsCommand : GameCommand<CheatPointsRequest, DefaultResponse>
	{
		// Token: 0x060040AE RID: 16558 RVA: 0x001CAD1E File Offset: 0x001C911E
		public CheatTournamentPointsCommand(CheatPointsRequest request) : base("cheats.setTournamentPoints", request, new DefaultResponse())
		{
		}

		// Token: 0x04002BD6 RID: 11222
		public const string ACTION = "cheats.setTournamentPoints";
	}
}
