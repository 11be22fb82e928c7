using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Main.Models.Commands.Missions;

namespace StaRTS.Main.Models.Commands.Cheats
{
	// Token: 0x02000917 RID: 2327
	public class StartMissionCommand : GameCommand<MissionIdRequest, DefaultResponse>
	{
		// Token: 0x060040BF RID: 16575 RVA: 0x001CB016 File Offset: 0x001C9416
		public StartMissionCommand(MissionIdRequest request) : base("cheats.unlockSingleMission", request, new DefaultResponse())
		{
		}

		// Token: 0x04002BEB RID: 11243
		public const string ACTION = "cheats.unlockSingleMission";
	}
}
