/*
 * Enumerates squad command kinds: membership, requests, edits, details, search, notifications,
 * rank changes, replays, troops and invites.
 */
namespace StaRTS.Main.Models.Commands.Squads
{
	public enum CommandType
	{
		Join,
		Apply,
		AcceptRequest,
		RejectRequest,
		Create,
		Edit,
		Details,
		PublicDetails,
		Featured,
		Search,
		Notifs,
		Promote,
		Demote,
		Leave,
		Replay,
		Remove,
		TroopDonate,
		TroopRequest,
		InviteSent,
		AcceptInvite,
		RejectInvite
	}
}
