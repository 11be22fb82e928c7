using StaRTS.Chat.Responses;
using StaRTS.Main.Views.UX.Elements;

namespace StaRTS.Main.Views.UX.Tags
{
	/// <summary>
	/// Holds one row of the squad chat: the chat element and the labels that show it.
	/// </summary>
	public class SocialChatElementTag
	{
		public SubscribeResponseText ChatData
		{
			get;
			set;
		}

		public UXLabel NameLabel
		{
			get;
			set;
		}

		public UXLabel MessageLabel
		{
			get;
			set;
		}
	}
}
