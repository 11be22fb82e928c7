/*
 * Enumerates squad list kinds, from featured and search to invites.
 */
namespace StaRTS.Main.Models.Squads
{
	public enum SquadListType
	{
		Featured,
		Search,
		Squads,
		Friends,
		Leaders,
		TournamentLeaders,
		Invites
	}
}
