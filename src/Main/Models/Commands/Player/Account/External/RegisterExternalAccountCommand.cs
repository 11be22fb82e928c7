using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Main.Controllers;
using StaRTS.Main.Views.UX.Screens;
using StaRTS.Utils.Core;
using System.Collections.Generic;

namespace StaRTS.Main.Models.Commands.Player.Account.External
{
	/// <summary>
	/// Sends the link of the player's game to a sign-in provider's account. When another saved
	/// game holds that account, the server fails with STATUS_ACCOUNT_CONFLICT and the other game
	/// ({"playerId", "secret", "name", "scalars", "playerModel"}), which is offered for the player
	/// to choose between the two.
	/// </summary>
	public class RegisterExternalAccountCommand : GameCommand<RegisterExternalAccountRequest, DefaultResponse>
	{
		public const string ACTION = "player.account.external.register";

		public const uint STATUS_ACCOUNT_CONFLICT = 1900u;

		public RegisterExternalAccountCommand(RegisterExternalAccountRequest request) : base(ACTION, request, new DefaultResponse())
		{
		}

		public override OnCompleteAction OnFailure(uint status, object data)
		{
			if (status != STATUS_ACCOUNT_CONFLICT)
			{
				return base.OnFailure(status, data);
			}
			Dictionary<string, object> other = (Dictionary<string, object>)data;
			Service.Get<ScreenController>().AddScreen(new SocialAccountSyncScreen((string)other["playerId"], (string)other["secret"], other, this));
			return OnCompleteAction.Skip;
		}
	}
}
