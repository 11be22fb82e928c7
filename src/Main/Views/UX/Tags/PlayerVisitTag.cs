namespace StaRTS.Main.Views.UX.Tags
{
	/// <summary>
	/// What a VisitPlayer event tells: whose base is visited, from where, and whether the player
	/// is a squad mate or a friend.
	/// </summary>
	public class PlayerVisitTag
	{
		public PlayerVisitTag(bool isSquadMate, bool isFriend, string tabName, string playerId)
		{
			this.IsSquadMate = isSquadMate;
			this.IsFriend = isFriend;
			this.TabName = tabName;
			this.PlayerId = playerId;
		}

		public bool IsSquadMate
		{
			get;
			private set;
		}

		public bool IsFriend
		{
			get;
			private set;
		}

		public string TabName
		{
			get;
			private set;
		}

		public string PlayerId
		{
			get;
			private set;
		}
	}
}
