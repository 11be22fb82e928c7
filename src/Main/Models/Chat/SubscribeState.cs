
/*
 * Three subscription states from Dormant through Subscribed; Dormant is the default.
 */
namespace StaRTS.Main.Models.Chat
{
	public enum SubscribeState
	{
		Dormant,
		Subscribing,
		Subscribed
	}
}
