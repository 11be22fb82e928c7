/*
 * Request to set a unit type to a level for the current player. The player ID is read once in the
 * constructor, and ToJson writes playerId, unitTypeId and level.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Cheats
{
	public class SetDeployableLevelRequest : PlayerIdRequest
	{
		public SetDeployableLevelRequest(string unitTypeId, int level)
		{
			this.unitTypeId = unitTypeId;
			this.level = level;
			PlayerId = Service.Get<CurrentPlayer>().PlayerId;
		}

		public override string ToJson()
		{
			Serializer serializer = Serializer.Start();
			serializer.AddString("playerId", base.PlayerId);
			serializer.AddString("unitTypeId", this.unitTypeId);
			serializer.Add<int>("level", this.level);
			return serializer.End().ToString();
		}

		private string unitTypeId;

		private int level;
	}
}
