/*
 * Holds one row of support metadata: a uid, product and backlog capacities, and an array of valid
 * contract ids, filled by ReadRow from named columns.
 */
using StaRTS.Utils;
using StaRTS.Utils.MetaData;

namespace StaRTS.Main.Models.ValueObjects
{
	public class SupportVO : IValueObject
	{

		public string Uid
		{
			get;
			set;
		}

		public int ProductCapacity
		{
			get;
			set;
		}

		public int BacklogCapacity
		{
			get;
			set;
		}

		public string[] ValidContracts
		{
			get;
			set;
		}

		public SupportVO()
		{
		}

		public void ReadRow(Row row)
		{
			this.Uid = row.TryGetString("uid");
			this.ProductCapacity = row.TryGetInt("productCapacity");
			this.BacklogCapacity = row.TryGetInt("backlogCapacity");
			this.ValidContracts = row.TryGetStringArray("validContracts");
		}
	}
}
