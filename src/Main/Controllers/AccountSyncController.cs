using StaRTS.Externals.Manimal;
using StaRTS.Main.Models.Commands.Player;
using StaRTS.Main.Models.Commands.Player.Account.External;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Controllers
{
	/// <summary>
	/// Sends account links to the server; loading another saved game logs in to it with its id
	/// and secret, and the running game goes on as that player on its base, its screens closed
	/// and the old base's contracts dropped.
	/// </summary>
	public class AccountSyncController : IAccountSyncController
	{
		public AccountSyncController()
		{
			Service.Set<IAccountSyncController>(this);
		}

		public void RegisterExternalAccount(RegisterExternalAccountRequest request)
		{
			Service.Get<ServerAPI>().Sync(new RegisterExternalAccountCommand(request));
		}

		public void LoadAccount(string playerId, string secret)
		{
			PlayerLoginCommand command = new PlayerLoginCommand(new PlayerLoginRequest(playerId, secret));
			command.AddSuccessCallback(new PlayerLoginCommand.OnSuccessCallback(this.OnAccountLoaded));
			Service.Get<ServerAPI>().Sync(command);
		}

		private void OnAccountLoaded(PlayerModelResponse response, object cookie)
		{
			Service.Get<ScreenController>().CloseAll();
			new CurrentPlayer(response.PlayerModel);
			Service.Get<SupportController>().ClearContracts();
			Service.Get<BuildingController>().AddPlayerBuildings();
		}
	}
}
