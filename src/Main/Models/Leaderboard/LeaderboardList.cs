using System.Collections.Generic;

namespace StaRTS.Main.Models.Leaderboard
{
	/// <summary>
	/// One leaderboard as the server last sent it. AlwaysRefresh marks a list that holds the
	/// player or the player's squad, so it goes stale when the player's squad changes.
	/// </summary>
	public class LeaderboardList<T>
	{
		public LeaderboardList()
		{
			this.List = new List<T>();
		}

		public List<T> List
		{
			get;
			private set;
		}

		public bool AlwaysRefresh
		{
			get;
			set;
		}
	}
}
