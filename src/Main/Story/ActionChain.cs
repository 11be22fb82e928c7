using StaRTS.Main.Controllers;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Utils.Events;
using StaRTS.Utils.Core;
using StaRTS.Utils.Scheduling;

namespace StaRTS.Main.Story
{
	/// <summary>
	/// Plays a story chain: each line is shown in the player instructions for LINE_SECONDS, one
	/// after another, and when the last is done StoryChainCompleted is sent with the chain's uid.
	/// </summary>
	public class ActionChain
	{
		private const float LINE_SECONDS = 3f;

		private StoryChainVO chain;

		public ActionChain(string storyChainUid)
		{
			this.chain = Service.Get<IDataController>().Get<StoryChainVO>(storyChainUid);
			this.PlayLine(0u, 0);
		}

		private void PlayLine(uint id, object cookie)
		{
			int line = (int)cookie;
			if (line == this.chain.Lines.Length)
			{
				Service.Get<EventManager>().SendEvent(EventId.StoryChainCompleted, this.chain.Uid);
				return;
			}
			string text = Service.Get<Lang>().Get(this.chain.Lines[line]);
			Service.Get<UXController>().MiscElementsManager.ShowPlayerInstructions(text, 0f, LINE_SECONDS);
			Service.Get<ViewTimerManager>().CreateViewTimer(LINE_SECONDS, false, new TimerDelegate(this.PlayLine), line + 1);
		}
	}
}
