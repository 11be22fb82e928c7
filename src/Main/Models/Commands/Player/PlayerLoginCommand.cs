using StaRTS.Externals.Manimal.TransferObjects.Request;

namespace StaRTS.Main.Models.Commands.Player
{
	/// <summary>
	/// Logs in to a saved game; the server answers with its player ({"playerModel":...}).
	/// </summary>
	public class PlayerLoginCommand : GameCommand<PlayerLoginRequest, PlayerModelResponse>
	{
		public const string ACTION = "player.login";

		public PlayerLoginCommand(PlayerLoginRequest request) : base(ACTION, request, new PlayerModelResponse())
		{
		}
	}
}
