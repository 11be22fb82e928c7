using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;

namespace StaRTS.Externals.Manimal
{
	/// <summary>
	/// A game action that changes the player, so its arguments carry the inventory checksum.
	/// </summary>
	public class GameActionCommand<TRequest, TResponse> : GameCommand<TRequest, TResponse> where TRequest : PlayerIdChecksumRequest where TResponse : AbstractResponse
	{
		public GameActionCommand(string action, TRequest request, TResponse response) : base(action, request, response)
		{
		}
	}
}
