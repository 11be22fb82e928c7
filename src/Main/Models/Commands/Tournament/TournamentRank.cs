using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Utils.Json;
using System;
using System.Collections.Generic;

namespace StaRTS.Main.Models.Commands.Tournament
{
	/// <summary>
	/// The player's standing in a tournament as the server ranks it: {"percentile", "points"},
	/// the percentile being the share of the tournament's players ranked at or above
	/// the player. TierUid is the prize tier of that percentile, empty until the rank is known.
	/// </summary>
	public class TournamentRank : AbstractResponse
	{
		public int Percentile { get; private set; }

		public uint Points { get; private set; }

		public string TierUid { get; set; }

		public override ISerializable FromObject(object obj)
		{
			Dictionary<string, object> rank = (Dictionary<string, object>)obj;
			this.Percentile = Convert.ToInt32(rank["percentile"]);
			this.Points = Convert.ToUInt32(rank["points"]);
			return this;
		}
	}
}
