/*
 * Builds the JSON body of a points-setting request. The player id is read from CurrentPlayer in
 * the constructor, so the request names whoever was signed in when it was built.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Cheats
{
	/// <summary>
	/// Sets the player's points in a tournament: playerId, tournamentUid, points.
	/// </summary>
	public class CheatPointsRequest : PlayerIdRequest
	{
		private string tournamentUid;

		private int points;

		public CheatPointsRequest(string tournamentUid, int points)
		{
			base.PlayerId = Service.Get<CurrentPlayer>().PlayerId;
			this.tournamentUid = tournamentUid;
			this.points = points;
		}

		public override string ToJson()
		{
			// Points go out as a JSON number; the two ids go out as strings.
			return Serializer.Start().AddString("playerId", base.PlayerId).AddString("tournamentUid", this.tournamentUid).Add<int>("points", this.points).End().ToString();
		}
	}
}
