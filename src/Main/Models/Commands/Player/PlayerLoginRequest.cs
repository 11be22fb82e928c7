using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Player
{
	/// <summary>
	/// A saved game's player id with the secret that proves the right to play it.
	/// </summary>
	public class PlayerLoginRequest : PlayerIdRequest
	{
		private readonly string secret;

		public PlayerLoginRequest(string playerId, string secret)
		{
			base.PlayerId = playerId;
			this.secret = secret;
		}

		public override string ToJson()
		{
			return Serializer.Start().AddString("playerId", base.PlayerId).AddString("secret", this.secret).End().ToString();
		}
	}
}
