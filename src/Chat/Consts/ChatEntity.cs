/*
 * Chat channel kinds and message kinds, covering plain chat, membership changes, join requests,
 * replays and troop traffic.
 */
namespace StaRTS.Chat.Consts
{
	public enum ChatType
	{
		Shard,
		Alliance,
		Raid
	}

	public enum MessageType
	{
		Chat,
		Demotion,
		Ejected,
		Join,
		JoinRequest,
		JoinRequestAccepted,
		JoinRequestRejected,
		Leave,
		NotifUpdate,
		Promotion,
		ReplayRequest,
		ShareBattle,
		TroopRequest,
		TroopDonation,
		TroopDonationMessage
	}
}
