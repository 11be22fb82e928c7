using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using System.Text;

namespace StaRTS.Main.Utils
{
	/// <summary>
	/// Game rules and formats shared by screens.
	/// </summary>
	public static class GameUtils
	{
		private static readonly int[] TIME_UNIT_SECONDS = new int[] { 86400, 3600, 60, 1 };

		private static readonly string[] TIME_UNIT_NAMES = new string[] { "d", "h", "m", "s" };

		/// <summary>
		/// A player's medals are the sum of the attack and defence ratings.
		/// </summary>
		public static int CalcuateMedals(int attackRating, int defenseRating)
		{
			return attackRating + defenseRating;
		}

		/// <summary>
		/// The two largest units of a length of time, for example "2d 5h", "3m 20s" or "45s".
		/// </summary>
		public static string GetTimeLabelFromSeconds(int totalSeconds)
		{
			StringBuilder stringBuilder = new StringBuilder();
			int units = 0;
			for (int i = 0; i < TIME_UNIT_SECONDS.Length && units < 2; i++)
			{
				int count = totalSeconds / TIME_UNIT_SECONDS[i];
				totalSeconds %= TIME_UNIT_SECONDS[i];
				if (count > 0 || units > 0 || i == TIME_UNIT_SECONDS.Length - 1)
				{
					stringBuilder.Append((units > 0) ? " " : string.Empty).Append(count).Append(TIME_UNIT_NAMES[i]);
					units++;
				}
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Finishing a wait with crystals costs one crystal for each minute begun.
		/// </summary>
		public static int SecondsToCrystals(int seconds)
		{
			return (seconds <= 0) ? 0 : ((seconds + 59) / 60);
		}

		public static bool CanAffordCrystals(int crystals)
		{
			return Service.Get<CurrentPlayer>().CurrentCrystalsAmount >= crystals;
		}
	}
}
