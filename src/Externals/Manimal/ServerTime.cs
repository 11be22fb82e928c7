using System;

namespace StaRTS.Externals.Manimal
{
	/// <summary>
	/// The server's clock, in seconds since 1970 (UTC).
	/// </summary>
	public static class ServerTime
	{
		public static uint Time
		{
			get
			{
				return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			}
		}
	}
}
