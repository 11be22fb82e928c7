/*
 * Compile-time limits and amounts used across the game. ADCOLONY_ENABLED alone is a mutable
 * static, so it can be changed at run time.
 */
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

		public const int SQUAD_MEMBER_LIMIT = 50;

		public const int MAX_PER_USER_TROOP_DONATION = 5;

		public const int SQUAD_TROOP_REQUEST_THROTTLE_MINUTES = 20;

		public const int FB_CONNECT_REWARD = 50;

		public static bool ADCOLONY_ENABLED = true;
	}
}
