/*
 * Wraps an InstantBuildingUpgradeRequest as a cheats.building.upgrade command that expects a
 * DefaultResponse.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;

namespace StaRTS.Main.Models.Commands.Cheats
{
	public class InstantBuildingUpgradeCommand : GameCommand<InstantBuildingUpgradeRequest, DefaultResponse>
	{
		public InstantBuildingUpgradeCommand(InstantBuildingUpgradeRequest request) : base("cheats.building.upgrade", request, new DefaultResponse())
		{
		}

		public const string ACTION = "cheats.building.upgrade";
	}
}
