using StaRTS.Utils.MetaData;

namespace StaRTS.Main.Models.ValueObjects
{
	/// <summary>
	/// What a reward gives: troops or heroes by their type uids, and crystals.
	/// </summary>
	public class RewardVO : IValueObject
	{
		public string Uid
		{
			get;
			set;
		}

		public string[] TroopRewards
		{
			get;
			set;
		}

		public int Crystals
		{
			get;
			set;
		}

		public void ReadRow(Row row)
		{
			this.Uid = row.TryGetString("uid");
			this.TroopRewards = row.TryGetStringArray("troopRewards");
			this.Crystals = row.TryGetInt("crystals");
		}
	}
}
