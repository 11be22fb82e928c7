using StaRTS.Utils.MetaData;

namespace StaRTS.Main.Models.ValueObjects
{
	/// <summary>
	/// A story told in order, one line (a language key) after another.
	/// </summary>
	public class StoryChainVO : IValueObject
	{
		public string Uid
		{
			get;
			set;
		}

		public string[] Lines
		{
			get;
			set;
		}

		public void ReadRow(Row row)
		{
			this.Uid = row.TryGetString("uid");
			this.Lines = row.TryGetStringArray("lines");
		}
	}
}
