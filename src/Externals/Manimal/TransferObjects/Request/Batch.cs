using System.Collections.Generic;

namespace StaRTS.Externals.Manimal.TransferObjects.Request
{
	/// <summary>
	/// Commands sent to the server in one request: {"commands":[...]}.
	/// </summary>
	public class Batch
	{
		public List<ICommand> Commands { get; set; }

		public string ToJson()
		{
			return "{\"commands\":[" + string.Join(",", this.Commands.ConvertAll(c => c.ToJson())) + "]}";
		}
	}
}
