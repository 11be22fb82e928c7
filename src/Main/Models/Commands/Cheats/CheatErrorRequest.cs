/*
 * Request carrying an error code with the current player's ID, read once at construction. It is
 * serialized as playerId and code.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Cheats
{
	public class CheatErrorRequest : PlayerIdRequest
	{
		public CheatErrorRequest(int code)
		{
			base.PlayerId = Service.Get<CurrentPlayer>().PlayerId;
			this.code = code;
		}

		public override string ToJson()
		{
			return Serializer.Start().AddString("playerId", base.PlayerId).Add<int>("code", this.code).End().ToString();
		}

		private int code;
	}
}
