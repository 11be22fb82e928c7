using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Utils.Json;
using System;
using System.Collections.Generic;

namespace StaRTS.Main.Controllers.ServerMessages
{
	/// <summary>
	/// A squad event the server hands the player with a reply: {"eventId", "guildId", "guildName"},
	/// eventId naming a GuildMessageType. ServerAPI sends each as EventId.SquadMessage.
	/// </summary>
	public class GuildMessage : AbstractResponse
	{
		public string eventId;

		public string guildId;

		public string guildName;

		public override ISerializable FromObject(object obj)
		{
			Dictionary<string, object> dictionary = (Dictionary<string, object>)obj;
			this.eventId = Convert.ToString(dictionary["eventId"]);
			this.guildId = Convert.ToString(dictionary["guildId"]);
			this.guildName = Convert.ToString(dictionary["guildName"]);
			return this;
		}
	}
}
