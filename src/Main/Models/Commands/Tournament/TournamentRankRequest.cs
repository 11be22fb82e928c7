/*
 * Builds the rank request body that TournamentRankCommand sends. The player id comes from
 * CurrentPlayer at construction, and the tournament uid is the only other field.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Tournament
{
	/// <summary>
	/// Names the player and a tournament: playerId, tournamentUid.
	/// </summary>
	public class TournamentRankRequest : PlayerIdRequest
	{
		private string tournamentUid;

		public TournamentRankRequest(string tournamentUid)
		{
			base.PlayerId = Service.Get<CurrentPlayer>().PlayerId;
			this.tournamentUid = tournamentUid;
		}

		public override string ToJson()
		{
			// Both values go out as JSON strings.
			return Serializer.Start().AddString("playerId", base.PlayerId).AddString("tournamentUid", this.tournamentUid).End().ToString();
		}
	}
}
