/*
 * Plain data for a donated troop group; SquadManager multiplies Amount by the troop's Size to
 * count used capacity.
 */
namespace StaRTS.Main.Models.ValueObjects
{
	public class TroopDonateVO
	{

		public string TroopID
		{
			get;
			set;
		}

		public int Amount
		{
			get;
			set;
		}

		public string SenderID
		{
			get;
			set;
		}

		public TroopType Type
		{
			get;
			set;
		}

		public int Lvl
		{
			get;
			set;
		}

		public TroopDonateVO()
		{
		}
	}
}
