using System;
using System.Collections.Generic;

namespace StaRTS.Main.Models.Player
{
	/// <summary>
	/// The player's progress in timed events, from the player's "campaignProgress":
	/// {"points": {eventUid: points}, "introsSeen": [campaignUid, ...]}. A player holds points in
	/// the campaigns and tournaments it has joined.
	/// </summary>
	public class CampaignProgress
	{
		private Dictionary<string, uint> points = new Dictionary<string, uint>();

		private List<string> introsSeen = new List<string>();

		public CampaignProgress(object obj)
		{
			Dictionary<string, object> progress = (Dictionary<string, object>)obj;
			foreach (KeyValuePair<string, object> entry in (Dictionary<string, object>)progress["points"])
			{
				this.points[entry.Key] = Convert.ToUInt32(entry.Value);
			}
			foreach (object uid in (List<object>)progress["introsSeen"])
			{
				this.introsSeen.Add((string)uid);
			}
		}

		public bool HasJoined(string eventUid)
		{
			return this.points.ContainsKey(eventUid);
		}

		public uint GetPoints(string eventUid)
		{
			uint amount;
			this.points.TryGetValue(eventUid, out amount);
			return amount;
		}

		public void SetPoints(string eventUid, uint amount)
		{
			this.points[eventUid] = amount;
		}

		public bool HasSeenIntro(string campaignUid)
		{
			return this.introsSeen.Contains(campaignUid);
		}

		public void RecordIntroSeen(string campaignUid)
		{
			this.introsSeen.Add(campaignUid);
		}
	}
}
