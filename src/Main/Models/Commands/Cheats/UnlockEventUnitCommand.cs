using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;

namespace StaRTS.Main.Models.Commands.Cheats
{
	// Token: 0x02000919 RID: 2329
	public class UnlockEventUnitCommand : GameCommand<PlayerIdRequest, DefaultResponse>
	{
		// Token: 0x060040C1 RID: 16577 RVA: 0x001CB042 File Offset: 0x001C9442
		public UnlockEventUnitCommand(UnlockEventUnitRequest request) : base("cheats.unlockEventUnit", request, new DefaultResponse())
		{
		}

		// Token: 0x04002BED RID: 11245
		public const string ACTION = "cheats.unlockEventUnit";
	}
}
