/*
 * Wraps a SetDeployableLevelRequest as a cheats.setDeployableLevel command that expects a
 * DefaultResponse.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;

namespace StaRTS.Main.Models.Commands.Cheats
{
	public class SetDeployableLevelCommad : GameCommand<SetDeployableLevelRequest, DefaultResponse>
	{
		public SetDeployableLevelCommad(SetDeployableLevelRequest request) : base("cheats.setDeployableLevel", request, new DefaultResponse())
		{
		}

		public const string ACTION = "cheats.setDeployableLevel";
	}
}
