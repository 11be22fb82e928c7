using StaRTS.Utils.MetaData;

namespace StaRTS.Main.Models.ValueObjects
{
	/// <summary>
	/// One entry of a static data sheet, keyed by its uid and filled from its row.
	/// </summary>
	public interface IValueObject
	{
		string Uid
		{
			get;
		}

		void ReadRow(Row row);
	}
}
