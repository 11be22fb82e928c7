using StaRTS.Utils.MetaData;

namespace StaRTS.Main.Models.ValueObjects
{
	/// <summary>
	/// One level of a starship strike.
	/// </summary>
	public class SpecialAttackTypeVO : DeployableTypeVO
	{
		public string SpecialAttackID
		{
			get;
			set;
		}

		public override void ReadRow(Row row)
		{
			base.ReadRow(row);
			this.SpecialAttackID = row.TryGetString("specialAttackID");
		}
	}
}
