/*
 * Cheat command whose request carries only a player ID, sent as cheats.unlockAllMissions with a
 * DefaultResponse.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;

namespace StaRTS.Main.Models.Commands.Cheats
{
	public class UnlockAllMissionsCommand : GameCommand<PlayerIdRequest, DefaultResponse>
	{
		public UnlockAllMissionsCommand(PlayerIdRequest request) : base("cheats.unlockAllMissions", request, new DefaultResponse())
		{
		}

		public const string ACTION = "cheats.unlockAllMissions";
	}
}
