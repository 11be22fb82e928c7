namespace StaRTS.Main.Models.ValueObjects
{
	public class TroopTypeVO
	{
		public int MaxSpeed { get; set; }

		/// <summary>
		/// Milliseconds a shooter of this type takes to arm before it attacks.
		/// </summary>
		public uint ArmingDelay { get; set; }
	}
}
