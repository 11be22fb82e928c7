using StaRTS.Main.Models.ValueObjects;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Utils
{
	/// <summary>
	/// Texts built from game data through the language strings.
	/// </summary>
	public static class LangUtils
	{
		public static string GetMissionFailureMessage(CampaignMissionVO mission)
		{
			return Service.Get<Lang>().Get(mission.FailureString, new object[0]);
		}

		public static string GetMissionGoal(CampaignMissionVO mission)
		{
			return Service.Get<Lang>().Get(mission.GoalString, new object[0]);
		}

		/// <summary>
		/// A change with its sign: "+12", "-3", "0".
		/// </summary>
		public static string GetDeltaString(int delta)
		{
			return (delta > 0) ? ("+" + delta) : delta.ToString();
		}
	}
}
