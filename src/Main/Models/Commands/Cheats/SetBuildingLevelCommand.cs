/*
 * Wraps a SetBuildingLevelRequest as a cheats.setBuildingLevel command that expects a
 * DefaultResponse.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;

namespace StaRTS.Main.Models.Commands.Cheats
{
	public class SetBuildingLevelCommand : GameCommand<SetBuildingLevelRequest, DefaultResponse>
	{
		public SetBuildingLevelCommand(SetBuildingLevelRequest request) : base("cheats.setBuildingLevel", request, new DefaultResponse())
		{
		}

		public const string ACTION = "cheats.setBuildingLevel";
	}
}
