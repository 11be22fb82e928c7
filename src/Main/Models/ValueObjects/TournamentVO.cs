/*
 * Reads a tournament's row: the base class fills the uid, title and start, end and store-end
 * times, then the four texture names are read by column.
 */
using StaRTS.Utils.MetaData;

namespace StaRTS.Main.Models.ValueObjects
{
	/// <summary>
	/// A timed tournament event and the textures that show it.
	/// </summary>
	public class TournamentVO : TimedEventVO
	{
		public string PvpTextureName
		{
			get;
			set;
		}

		public string BackgroundTextureName
		{
			get;
			set;
		}

		public string ForegroundEmpireTextureName
		{
			get;
			set;
		}

		public string ForegroundRebelTextureName
		{
			get;
			set;
		}

		public override void ReadRow(Row row)
		{
			// The shared timed-event columns are read first, then the tournament's own.
			base.ReadRow(row);
			this.PvpTextureName = row.TryGetString("pvpTextureName");
			this.BackgroundTextureName = row.TryGetString("backgroundTextureName");
			this.ForegroundEmpireTextureName = row.TryGetString("foregroundEmpireTextureName");
			this.ForegroundRebelTextureName = row.TryGetString("foregroundRebelTextureName");
		}
	}
}
