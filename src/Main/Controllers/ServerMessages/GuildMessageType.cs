/*
 * Enumerates guild message kinds; Invalid is zero and so the default value.
 */
namespace StaRTS.Main.Controllers.ServerMessages
{
	public enum GuildMessageType
	{
		Invalid,
		Invite,
		InviteRejected,
		JoinRequestRejected,
		JoinRequestAccepted,
		Ejected,
		Promoted,
		Demoted,
		TroopsDonated
	}
}
