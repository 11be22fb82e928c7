using StaRTS.Main.Models.ValueObjects;
using System.Collections.Generic;

namespace StaRTS.Main.Views.UX.Screens
{
	/// <summary>
	/// What the training screens tell of a troop.
	/// </summary>
	public static class TroopTrainingScreen
	{
		/// <summary>
		/// The kind of target the troop goes for most, the one of the highest weight.
		/// </summary>
		public static string GetHighestPreference(TroopTypeVO troop)
		{
			string highest = null;
			int highestWeight = int.MinValue;
			foreach (KeyValuePair<string, int> preference in troop.TargetPreferences)
			{
				if (preference.Value > highestWeight)
				{
					highest = preference.Key;
					highestWeight = preference.Value;
				}
			}
			return highest;
		}
	}
}
