/*
 * Enumerates the three external account providers a player command can name.
 */
namespace StaRTS.Main.Models.Commands.Player
{
	public enum AccountProvider
	{
		FACEBOOK,
		GAMECENTER,
		GOOGLEPLAY
	}
}
