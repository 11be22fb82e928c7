/*
 * Serializes a one-mission request body. The player id is taken from CurrentPlayer when the
 * request is built, not when ToJson later runs.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Missions
{
	/// <summary>
	/// Names one mission: playerId, missionUid.
	/// </summary>
	public class MissionIdRequest : PlayerIdRequest
	{
		private string missionUid;

		public MissionIdRequest(string missionUid)
		{
			base.PlayerId = Service.Get<CurrentPlayer>().PlayerId;
			this.missionUid = missionUid;
		}

		public override string ToJson()
		{
			// Keys are written in the order playerId, missionUid.
			return Serializer.Start().AddString("playerId", base.PlayerId).AddString("missionUid", this.missionUid).End().ToString();
		}
	}
}
