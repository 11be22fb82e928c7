/*
 * Wraps a MissionIdRequest as a cheats.unlockSingleMission command that expects a DefaultResponse.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Main.Models.Commands.Missions;

namespace StaRTS.Main.Models.Commands.Cheats
{
	public class StartMissionCommand : GameCommand<MissionIdRequest, DefaultResponse>
	{
		public StartMissionCommand(MissionIdRequest request) : base("cheats.unlockSingleMission", request, new DefaultResponse())
		{
		}

		public const string ACTION = "cheats.unlockSingleMission";
	}
}
