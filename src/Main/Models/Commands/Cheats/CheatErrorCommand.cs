/*
 * Wraps a CheatErrorRequest as a cheats.error command that expects a DefaultResponse.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;

namespace StaRTS.Main.Models.Commands.Cheats
{
	public class CheatErrorCommand : GameCommand<CheatErrorRequest, DefaultResponse>
	{
		public CheatErrorCommand(CheatErrorRequest request) : base("cheats.error", request, new DefaultResponse())
		{
		}

		public const string ACTION = "cheats.error";
	}
}
