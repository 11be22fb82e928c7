using StaRTS.Utils.Core;
using StaRTS.Utils.Diagnostics;

namespace StaRTS.Main.Controllers
{
	/// <summary>
	/// Visits to other players' bases. It keeps whose base the player went to see: no
	/// command fetches another player's base.
	/// </summary>
	public class NeighborVisitManager
	{
		public string NeighborId
		{
			get;
			private set;
		}

		public NeighborVisitManager()
		{
			Service.Set<NeighborVisitManager>(this);
		}

		public void VisitNeighbor(string neighborId)
		{
			this.NeighborId = neighborId;
			Service.Get<Logger>().Debug("Visiting " + neighborId);
		}
	}
}
