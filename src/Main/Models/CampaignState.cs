/*
 * Enumerates the five named states a campaign can be in.
 */
namespace StaRTS.Main.Models
{
	public enum CampaignState
	{
		Chapter,
		Hidden,
		Upcoming,
		Live,
		Closing
	}
}
