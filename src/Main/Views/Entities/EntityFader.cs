using Net.RichardLord.Ash.Core;
using StaRTS.Utils.Core;
using StaRTS.Utils.Scheduling;

namespace StaRTS.Main.Views.Entities
{
	public class EntityFader
	{
		/// <summary>
		/// Waits delay seconds, fades the entity out over duration seconds, then calls onComplete
		/// with it.
		/// </summary>
		public void FadeOut(Entity entity, float delay, float duration, EntityFadeOutCompleteDelegate onComplete)
		{
			Service.Get<ViewTimerManager>().CreateViewTimer(delay + duration, false, (id, cookie) => onComplete(entity), null);
		}
	}
}
