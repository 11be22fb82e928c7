/*
 * Request to set a building type to a level for the current player. The player ID is read once in
 * the constructor, not at serialization, and ToJson writes playerId, buildingType and level.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Cheats
{
	public class SetBuildingLevelRequest : PlayerIdRequest
	{
		public SetBuildingLevelRequest(string type, int level)
		{
			this.buildingType = type;
			this.level = level;
			PlayerId = Service.Get<CurrentPlayer>().PlayerId;
		}

		public override string ToJson()
		{
			Serializer serializer = Serializer.Start();
			serializer.AddString("playerId", base.PlayerId);
			serializer.AddString("buildingType", this.buildingType);
			serializer.Add<int>("level", this.level);
			return serializer.End().ToString();
		}

		private string buildingType;

		private int level;
	}
}
