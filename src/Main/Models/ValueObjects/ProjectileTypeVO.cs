using StaRTS.Utils.MetaData;

namespace StaRTS.Main.Models.ValueObjects
{
	/// <summary>
	/// A kind of shot that troops and starships fire.
	/// </summary>
	public class ProjectileTypeVO : IValueObject
	{
		public string Uid
		{
			get;
			set;
		}

		public int SplashRadius
		{
			get;
			set;
		}

		public void ReadRow(Row row)
		{
			this.Uid = row.TryGetString("uid");
			this.SplashRadius = row.TryGetInt("splashRadius");
		}
	}
}
