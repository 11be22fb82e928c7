using StaRTS.Utils.MetaData;

namespace StaRTS.Main.Models.ValueObjects
{
	/// <summary>
	/// A timed campaign event.
	/// </summary>
	public class CampaignVO : IValueObject, ITimedEventVO
	{
		public string Uid
		{
			get;
			set;
		}

		public void ReadRow(Row row)
		{
			this.Uid = row.TryGetString("uid");
		}
	}
}
