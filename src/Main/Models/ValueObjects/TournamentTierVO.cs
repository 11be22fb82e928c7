using StaRTS.Utils.MetaData;

namespace StaRTS.Main.Models.ValueObjects
{
	/// <summary>
	/// A tournament prize tier; RankName is a language key.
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

		public void ReadRow(Row row)
		{
			this.Uid = row.TryGetString("uid");
			this.RankName = row.TryGetString("rankName");
		}
	}
}
