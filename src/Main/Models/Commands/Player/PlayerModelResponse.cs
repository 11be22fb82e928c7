using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Utils.Json;
using System.Collections.Generic;

namespace StaRTS.Main.Models.Commands.Player
{
	/// <summary>
	/// A player as the server keeps it: {"playerModel":{...}} in the shape of the player file.
	/// </summary>
	public class PlayerModelResponse : AbstractResponse
	{
		public Dictionary<string, object> PlayerModel { get; private set; }

		public override ISerializable FromObject(object obj)
		{
			this.PlayerModel = (Dictionary<string, object>)((Dictionary<string, object>)obj)["playerModel"];
			return this;
		}
	}
}
