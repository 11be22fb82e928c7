using StaRTS.Utils;
using StaRTS.Utils.MetaData;

namespace StaRTS.Main.Models.ValueObjects
{
	/// <summary>
	/// The rows of a timed event: its title and the dates it starts, ends and closes its store.
	/// </summary>
	public abstract class TimedEventVO : IValueObject, ITimedEventVO
	{
		public string Uid
		{
			get;
			set;
		}

		public string Title
		{
			get;
			set;
		}

		public int Start
		{
			get;
			set;
		}

		public int End
		{
			get;
			set;
		}

		public int StoreEnd
		{
			get;
			set;
		}

		public virtual void ReadRow(Row row)
		{
			this.Uid = row.TryGetString("uid");
			this.Title = row.TryGetString("title");
			this.Start = DateUtils.GetSecondsFromEpoch(row.TryGetString("startDate"));
			this.End = DateUtils.GetSecondsFromEpoch(row.TryGetString("endDate"));
			this.StoreEnd = DateUtils.GetSecondsFromEpoch(row.TryGetString("storeEndDate"));
		}
	}
}
