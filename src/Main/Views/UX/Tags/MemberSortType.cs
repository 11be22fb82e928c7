/*
 * Member sort keys, with Invalid as the zero default ahead of them.
 */
namespace StaRTS.Main.Views.UX.Tags
{
	public enum MemberSortType
	{
		Invalid,
		Medals,
		Attacks,
		Defenses,
		Donated,
		Received,
		Active
	}
}
