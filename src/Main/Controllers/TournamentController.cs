using StaRTS.Externals.Manimal;
using StaRTS.Main.Models.Player.Misc;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Controllers
{
	/// <summary>
	/// The player's tournaments.
	/// </summary>
	public class TournamentController
	{
		public TournamentController()
		{
			Service.Set<TournamentController>(this);
		}

		/// <summary>
		/// Whether the battle counted in a tournament that is still running.
		/// </summary>
		public bool IsBattleInCurrentTournament(BattleEntry battleEntry)
		{
			return battleEntry.TournamentEndServerTime > ServerTime.Time;
		}
	}
}
