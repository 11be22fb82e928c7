using StaRTS.Externals.Manimal;
using StaRTS.Main.Controllers;
using StaRTS.Main.Models;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Utils.Core;
using System.Collections.Generic;

namespace StaRTS.Main.Utils
{
	/// <summary>
	/// The timed events (tournaments and campaigns) against the server's clock.
	/// </summary>
	public static class TimedEventUtils
	{
		/// <summary>
		/// How strongly each state (by its position in TimedEventState) asks to be featured; 0 is
		/// never.
		/// </summary>
		private static readonly int[] FEATURE_PRIORITY = new int[] { 0, 0, 1, 3, 2 };

		/// <summary>
		/// The event to feature: a live one before a closing one before an upcoming one, and of two
		/// in the same state the one that ends first; null when every event is hidden.
		/// </summary>
		public static ITimedEventVO GetActiveTimedEvent()
		{
			IDataController dataController = Service.Get<IDataController>();
			List<ITimedEventVO> events = new List<ITimedEventVO>(dataController.GetAll<TournamentVO>());
			events.AddRange(dataController.GetAll<CampaignVO>());
			ITimedEventVO active = null;
			int activePriority = 0;
			foreach (ITimedEventVO vo in events)
			{
				int priority = FEATURE_PRIORITY[(int)GetState(vo)];
				if (priority > activePriority || (priority > 0 && priority == activePriority && vo.End < active.End))
				{
					active = vo;
					activePriority = priority;
				}
			}
			return active;
		}

		public static TimedEventState GetState(ITimedEventVO vo)
		{
			if (vo == null)
			{
				return TimedEventState.Invalid;
			}
			int now = Now();
			if (now < vo.Start)
			{
				return TimedEventState.Upcoming;
			}
			if (now < vo.End)
			{
				return TimedEventState.Live;
			}
			return (now < vo.StoreEnd) ? TimedEventState.Closing : TimedEventState.Hidden;
		}

		/// <summary>
		/// Seconds to the start before the event starts, else to its end.
		/// </summary>
		public static int GetSecondsRemaining(ITimedEventVO vo)
		{
			int now = Now();
			return ((now < vo.Start) ? vo.Start : vo.End) - now;
		}

		public static int GetStoreSecondsRemaining(ITimedEventVO vo)
		{
			return vo.StoreEnd - Now();
		}

		public static uint GetPoints(string eventUid)
		{
			return Service.Get<CurrentPlayer>().CampaignProgress.GetPoints(eventUid);
		}

		private static int Now()
		{
			return (int)ServerTime.Time;
		}
	}
}
