using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;

namespace StaRTS.Main.Models.Commands.Player
{
	/// <summary>
	/// Saves the player's prefs on the server ("player.prefs.set"); with replace false they are
	/// merged into the prefs the server keeps.
	/// </summary>
	public class SetPrefsCommand : GameCommand<SetPrefsRequest, DefaultResponse>
	{
		public const string ACTION = "player.prefs.set";

		public SetPrefsCommand(bool replace) : base(ACTION, new SetPrefsRequest(replace), new DefaultResponse())
		{
		}
	}
}
