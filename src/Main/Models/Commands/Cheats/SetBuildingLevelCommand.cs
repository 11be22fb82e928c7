using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;

namespace StaRTS.Main.Models.Commands.Cheats
{
	// Token: 0x02000911 RID: 2321
	public class SetBuildingLevelCommand : GameCommand<SetBuildingLevelRequest, DefaultResponse>
	{
		// Token: 0x060040B3 RID: 16563 RVA: 0x001CADB9 File Offset: 0x001C91B9
		public SetBuildingLevelCommand(SetBuildingLevelRequest request) : base("cheats.setBuildingLevel", request, new DefaultResponse())
		{
		}

		// Token: 0x04002BDA RID: 11226
		public const string ACTION = "cheats.setBuildingLevel";
	}
}
