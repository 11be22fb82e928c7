using StaRTS.Utils.MetaData;

namespace StaRTS.Main.Models.ValueObjects
{
	/// <summary>
	/// A timed tournament event and the textures that show it.
	/// </summary>
	public class TournamentVO : IValueObject, ITimedEventVO
	{
		public string Uid
		{
			get;
			set;
		}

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

		public void ReadRow(Row row)
		{
			this.Uid = row.TryGetString("uid");
			this.PvpTextureName = row.TryGetString("pvpTextureName");
			this.BackgroundTextureName = row.TryGetString("backgroundTextureName");
			this.ForegroundEmpireTextureName = row.TryGetString("foregroundEmpireTextureName");
			this.ForegroundRebelTextureName = row.TryGetString("foregroundRebelTextureName");
		}
	}
}
