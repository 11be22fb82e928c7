using StaRTS.Utils.Core;
using StaRTS.Utils.Diagnostics;

namespace StaRTS.Main.Controllers
{
	/// <summary>
	/// Player-against-player battles. It hears why a revenge attack could not start.
	/// </summary>
	public class PvpManager
	{
		public PvpManager()
		{
			Service.Set<PvpManager>(this);
		}

		public void OnPvpRevengeFailure(uint status)
		{
			Service.Get<Logger>().Warn("Revenge attack refused by the server, status " + status);
		}
	}
}
