using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Player.Account.External
{
	/// <summary>
	/// Links the current player's game to an account of a sign-in provider. With
	/// OverrideExistingAccountRegistration the link moves here from the game that holds it.
	/// </summary>
	public class RegisterExternalAccountRequest : PlayerIdRequest
	{
		public RegisterExternalAccountRequest(AccountProvider provider, string externalAccountId)
		{
			base.PlayerId = Service.Get<CurrentPlayer>().PlayerId;
			this.Provider = provider;
			this.ExternalAccountId = externalAccountId;
		}

		public AccountProvider Provider { get; private set; }

		public string ExternalAccountId { get; private set; }

		public bool OverrideExistingAccountRegistration { get; set; }

		public override string ToJson()
		{
			return Serializer.Start().AddString("playerId", base.PlayerId).AddString("providerId", this.Provider.ToString()).AddString("externalAccountId", this.ExternalAccountId).AddBool("overrideExistingAccountRegistration", this.OverrideExistingAccountRegistration).End().ToString();
		}
	}
}
