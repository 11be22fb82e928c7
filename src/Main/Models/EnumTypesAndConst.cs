/*
 * Small squad UI enums: create-or-edit layout, list sources, member roles including non-member,
 * and sound cues.
 */
namespace StaRTS.Main.Models
{
	public enum SquadCreateLayout
	{
		Create,
		Edit
	}

	public enum SquadListType
	{
		Featured,
		Search,
		Squads,
		Friends,
		Leaders,
		TournamentLeaders
	}

	public enum SquadRole
	{
		Member,
		Officer,
		Owner,
		NonMember
	}

	public enum SquadSounds
	{
		Send,
		Select,
		Edit,
		Next,
		FB,
		More,
		Credits
	}
}
