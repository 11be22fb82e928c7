namespace StaRTS.Main.Models.Player
{
	/// <summary>
	/// The player preferences kept on the server.
	/// </summary>
	public enum ServerPref
	{
		SquadIntroViewed,
		NewspaperArticlesViewed
	}
}
