using StaRTS.Utils.MetaData;

namespace StaRTS.Main.Models.ValueObjects
{
	/// <summary>
	/// A tournament prize tier; RankName is a language key. The tier holds the players ranked within its
	/// Percentage of the tournament.
	/// </summary>
	public class TournamentTierVO : IValueObject
	{
		public string Uid
		{
			get;
			set;
		}

		public string RankName
		{
			get;
			set;
		}

		public int Percentage
		{
			get;
			set;
		}

		public void ReadRow(Row row)
		{
			this.Uid = row.TryGetString("uid");
			this.RankName = row.TryGetString("rankName");
			this.Percentage = row.TryGetInt("percentage");
		}
	}
}
