/*
 * Declared over PlayerIdRequest but built from an UnlockEventUnitRequest, which also serializes
 * the unit uid.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;

namespace StaRTS.Main.Models.Commands.Cheats
{
	public class UnlockEventUnitCommand : GameCommand<PlayerIdRequest, DefaultResponse>
	{
		public UnlockEventUnitCommand(UnlockEventUnitRequest request) : base("cheats.unlockEventUnit", request, new DefaultResponse())
		{
		}

		public const string ACTION = "cheats.unlockEventUnit";
	}
}
