using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Utils.Json;
using System;
using System.Collections.Generic;

namespace StaRTS.Main.Models.Commands.Pvp
{
	/// <summary>
	/// The opponent the server chose and what can be looted from it:
	/// {"playerId", "credits", "materials", "contraband"}.
	/// </summary>
	public class PvpTarget : AbstractResponse
	{
		public string PlayerId { get; private set; }

		public int AvailableCredits { get; private set; }

		public int AvailableMaterials { get; private set; }

		public int AvailableContraband { get; private set; }

		public override ISerializable FromObject(object obj)
		{
			Dictionary<string, object> target = (Dictionary<string, object>)obj;
			this.PlayerId = (string)target["playerId"];
			this.AvailableCredits = Convert.ToInt32(target["credits"]);
			this.AvailableMaterials = Convert.ToInt32(target["materials"]);
			this.AvailableContraband = Convert.ToInt32(target["contraband"]);
			return this;
		}
	}
}
