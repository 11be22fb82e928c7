using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;

namespace StaRTS.Main.Models.Commands.Cheats
{
	// Token: 0x02000915 RID: 2325
	public class SetDeployableLevelCommad : GameCommand<SetDeployableLevelRequest, DefaultResponse>
	{
		// Token: 0x060040BC RID: 16572 RVA: 0x001CAF82 File Offset: 0x001C9382
		public SetDeployableLevelCommad(SetDeployableLevelRequest request) : base("cheats.setDeployableLevel", request, new DefaultResponse())
		{
		}

		// Token: 0x04002BE8 RID: 11240
		public const string ACTION = "cheats.setDeployableLevel";
	}
}
