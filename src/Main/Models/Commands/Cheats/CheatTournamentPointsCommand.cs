/*
 * Wraps a CheatPointsRequest as a cheats.setTournamentPoints command that expects a
 * DefaultResponse.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;

namespace StaRTS.Main.Models.Commands.Cheats
{
	public class CheatTournamentPointsCommand : GameCommand<CheatPointsRequest, DefaultResponse>
	{
		public CheatTournamentPointsCommand(CheatPointsRequest request) : base("cheats.setTournamentPoints", request, new DefaultResponse())
		{
		}

		public const string ACTION = "cheats.setTournamentPoints";
	}
}
