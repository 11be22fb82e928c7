/*
 * Request naming one building by ID, with the current player's ID captured at construction. ToJson
 * writes playerId and then buildingId.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Cheats
{
	public class InstantBuildingUpgradeRequest : PlayerIdRequest
	{
		public InstantBuildingUpgradeRequest(string buildingId)
		{
			this.buildingId = buildingId;
			base.PlayerId = Service.Get<CurrentPlayer>().PlayerId;
		}

		public override string ToJson()
		{
			return Serializer.Start().AddString("playerId", base.PlayerId).AddString("buildingId", this.buildingId).End().ToString();
		}

		private string buildingId;
	}
}
