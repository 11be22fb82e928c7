using StaRTS.Utils.Core;

namespace StaRTS.Externals.Manimal
{
	/// <summary>
	/// The server's clock as ServerAPI knows it, in seconds.
	/// </summary>
	public static class ServerTime
	{
		public static uint Time
		{
			get
			{
				return Service.Get<ServerAPI>().ServerTime;
			}
		}
	}
}
