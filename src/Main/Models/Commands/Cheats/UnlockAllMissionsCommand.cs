using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;

namespace StaRTS.Main.Models.Commands.Cheats
{
	// Token: 0x02000918 RID: 2328
	public class UnlockAllMissionsCommand : GameCommand<PlayerIdRequest, DefaultResponse>
	{
		// Token: 0x060040C0 RID: 16576 RVA: 0x001CB02C File Offset: 0x001C942C
		public UnlockAllMissionsCommand(PlayerIdRequest request) : base("cheats.unlockAllMissions", request, new DefaultResponse())
		{
		}

		// Token: 0x04002BEC RID: 11244
		public const string ACTION = "cheats.unlockAllMissions";
	}
}
