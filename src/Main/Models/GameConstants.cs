namespace StaRTS.Main.Models
{
	/// <summary>
	/// Fixed game values.
	/// </summary>
	public static class GameConstants
	{
		public const int AGE_GATE_MIN_AGE = 5;

		public const int AGE_GATE_MAX_AGE = 99;

		public const int AGE_GATE_DEFAULT_AGE = 18;
	}
}
