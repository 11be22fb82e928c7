using StaRTS.Utils.Core;
using StaRTS.Utils.Diagnostics;

namespace StaRTS.Externals.BI
{
	/// <summary>
	/// Tracks player actions for analytics. The analytics service is not part of this project, so
	/// each tracked action is written to the log.
	/// </summary>
	public class BILoggingController
	{
		public BILoggingController()
		{
			Service.Set<BILoggingController>(this);
		}

		public void TrackGameAction(string context, string action, string message, string trackingId, int count)
		{
			Service.Get<Logger>().Debug(string.Format("BI {0}|{1}|{2}|{3}|{4}", context, action, message, trackingId, count));
		}
	}
}
