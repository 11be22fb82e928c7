/*
 * Squad operations a command can represent, from joining and searching to rank changes and troop
 * donations.
 */
namespace StaRTS.Main.Models.Commands.Squad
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
		TroopRequest
	}
}
