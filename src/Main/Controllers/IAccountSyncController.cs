using StaRTS.Main.Models.Commands.Player.Account.External;

namespace StaRTS.Main.Controllers
{
	/// <summary>
	/// Links the player's game to a sign-in provider's account, or switches to another saved game.
	/// </summary>
	public interface IAccountSyncController
	{
		void RegisterExternalAccount(RegisterExternalAccountRequest request);

		void LoadAccount(string playerId, string secret);
	}
}
