/*
 * Looks up display text through the Lang service. Mission, tournament and campaign text uses the
 * string id stored on the value object. Building, troop and starship names use a fixed prefix plus
 * the upgrade group, so every level in a group shares one text. FormatTime and GetDeltaString
 * format numbers without Lang.
 */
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
			return Service.Get<Lang>().Get(mission.FailureString);
		}

		public static string GetMissionGoal(CampaignMissionVO mission)
		{
			return Service.Get<Lang>().Get(mission.GoalString);
		}

		public static string GetTournamentTitle(TournamentVO tournament)
		{
			return Service.Get<Lang>().Get(tournament.Title);
		}

		public static string GetCampaignTitle(CampaignVO campaign)
		{
			return Service.Get<Lang>().Get(campaign.Title);
		}

		/// <summary>
		/// A countdown: "02:03:04", or "1d 02:03:04" from a day up.
		/// </summary>
		public static string FormatTime(int seconds)
		{
			// Hours wrap at 24 because whole days go into the prefix: 93784 seconds gives 26
			// hours, which shows as 02 after "1d ", making "1d 02:03:04".
			string clock = string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600 % 24, seconds / 60 % 60, seconds % 60);
			return (seconds < 86400) ? clock : (seconds / 86400 + "d " + clock);
		}

		/// <summary>
		/// A change with its sign: "+12", "-3", "0".
		/// </summary>
		public static string GetDeltaString(int delta)
		{
			// Zero and negatives use ToString, which already writes the minus sign, so only
			// positive values need the plus.
			return (delta > 0) ? ("+" + delta) : delta.ToString();
		}

		public static string GetBuildingDisplayName(BuildingTypeVO building)
		{
			return Service.Get<Lang>().Get("bld_title_" + building.UpgradeGroup);
		}

		public static string GetTroopDisplayName(TroopTypeVO troop)
		{
			return Service.Get<Lang>().Get("trp_title_" + troop.UpgradeGroup);
		}

		public static string GetTroopDescription(TroopTypeVO troop)
		{
			return Service.Get<Lang>().Get("trp_desc_" + troop.UpgradeGroup);
		}

		public static string GetStarshipDisplayName(SpecialAttackTypeVO starship)
		{
			return Service.Get<Lang>().Get("shp_title_" + starship.UpgradeGroup);
		}

		public static string GetStarshipDescription(SpecialAttackTypeVO starship)
		{
			return Service.Get<Lang>().Get("shp_desc_" + starship.UpgradeGroup);
		}
	}
}
