namespace StaRTS.Main.Views.UX.Screens
{
	/// <summary>
	/// The tabs of the social screens: the squad's chat, and the lists of squads and players.
	/// </summary>
	public enum SocialTabs
	{
		Empty,
		Chat,
		Featured,
		Search,
		Friends,
		Squads,
		Leaders,
		LBFriends
	}
}
