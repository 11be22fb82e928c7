using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;
using System.Collections.Generic;

namespace StaRTS.Externals.Manimal.TransferObjects.Request
{
	/// <summary>
	/// Commands sent to the server in one request by the current player:
	/// {"playerId":..., "commands":[...]}.
	/// </summary>
	public class Batch
	{
		public List<ICommand> Commands { get; set; }

		public string ToJson()
		{
			return Serializer.Start().AddString("playerId", Service.Get<CurrentPlayer>().PlayerId).Add<string>("commands", "[" + string.Join(",", this.Commands.ConvertAll(c => c.ToJson())) + "]").End().ToString();
		}
	}
}
