using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;

namespace StaRTS.Main.Models.Commands.Cheats
{
	// Token: 0x0200090F RID: 2319
	public class InstantBuildingUpgradeCommand : GameCommand<InstantBuildingUpgradeRequest, DefaultResponse>
	{
		// Token: 0x060040B0 RID: 16560 RVA: 0x001CAD54 File Offset: 0x001C9154
		public InstantBuildingUpgradeCommand(InstantBuildingUpgradeRequest request) : base("cheats.building.upgrade", request, new DefaultResponse())
		{
		}

		// Token: 0x04002BD8 RID: 11224
		public const string ACTION = "cheats.building.upgrade";
	}
}
