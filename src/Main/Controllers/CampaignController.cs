using StaRTS.Main.Models;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Utils;
using StaRTS.Utils.Core;
using StaRTS.Utils.Scheduling;
using System.Collections.Generic;

namespace StaRTS.Main.Controllers
{
	/// <summary>
	/// The player's spec-op campaigns. Each second it looks for campaigns that have gone live: one
	/// whose intro the player has not seen makes a new spec-op mission, and its intro story is
	/// pending until it is played.
	/// </summary>
	public class CampaignController : IViewClockTimeObserver
	{
		private List<string> liveCampaigns = new List<string>();

		public CampaignController()
		{
			Service.Set<CampaignController>(this);
			Service.Get<ViewTimeEngine>().RegisterClockTimeObserver(this, 1f);
		}

		public bool HasNewSpecOpMission { get; set; }

		public string PendingSpecOpIntro { get; set; }

		public void OnViewClockTime(float dt)
		{
			CampaignProgress progress = Service.Get<CurrentPlayer>().CampaignProgress;
			foreach (CampaignVO campaign in Service.Get<IDataController>().GetAll<CampaignVO>())
			{
				if (TimedEventUtils.GetState(campaign) == TimedEventState.Live && !this.liveCampaigns.Contains(campaign.Uid))
				{
					this.liveCampaigns.Add(campaign.Uid);
					if (!progress.HasSeenIntro(campaign.Uid))
					{
						this.HasNewSpecOpMission = true;
						this.PendingSpecOpIntro = campaign.IntroStory;
					}
				}
			}
		}

		public void RecordIntroWatched(ITimedEventVO campaign)
		{
			Service.Get<CurrentPlayer>().CampaignProgress.RecordIntroSeen(campaign.Uid);
		}
	}
}
