/*
 * Builds the JSON body naming the current player and one opponent. PlayerId is taken from
 * CurrentPlayer in the constructor, so it reflects the player signed in at that moment.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Pvp
{
	/// <summary>
	/// Asks for a battle against the given opponent: playerId, opponentId.
	/// </summary>
	public class PvpRevengeRequest : PlayerIdRequest
	{
		private string opponentId;

		public PvpRevengeRequest(string opponentId)
		{
			base.PlayerId = Service.Get<CurrentPlayer>().PlayerId;
			this.opponentId = opponentId;
		}

		public override string ToJson()
		{
			return Serializer.Start().AddString("playerId", base.PlayerId).AddString("opponentId", this.opponentId).End().ToString();
		}
	}
}
