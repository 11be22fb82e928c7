using StaRTS.Externals.Manimal;
using StaRTS.Main.Models;
using StaRTS.Main.Models.Commands.Tournament;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.Player.Misc;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Utils;
using StaRTS.Utils.Core;
using StaRTS.Utils.Scheduling;
using System.Collections.Generic;

namespace StaRTS.Main.Controllers
{
	/// <summary>
	/// The player's tournaments. The current tournament is the featured timed event when that is a
	/// tournament, brought up to date each second. The player is in a tournament once it holds
	/// points in it; its rank comes from the server, and a rank that arrives after the tournament's
	/// end is its final rank.
	/// </summary>
	public class TournamentController : IViewClockTimeObserver
	{
		public delegate void PlayerRankUpdatedCallback(TournamentRank rank);

		private TournamentVO currentTournament;

		private TournamentRank finalRank = new TournamentRank();

		private List<string> viewedTournaments = new List<string>();

		public TournamentController()
		{
			Service.Set<TournamentController>(this);
			Service.Get<ViewTimeEngine>().RegisterClockTimeObserver(this, 1f);
		}

		/// <summary>
		/// Set when the final rank of an ended tournament arrives, until the player has been told.
		/// </summary>
		public bool NeedNotifyTournamentEnded { get; set; }

		/// <summary>
		/// Whether the battle counted in a tournament that is still running.
		/// </summary>
		public bool IsBattleInCurrentTournament(BattleEntry battleEntry)
		{
			return battleEntry.TournamentEndServerTime > ServerTime.Time;
		}

		public void UpdateCurrentTournament()
		{
			TournamentVO tournament = TimedEventUtils.GetActiveTimedEvent() as TournamentVO;
			if (tournament != this.currentTournament)
			{
				this.currentTournament = tournament;
				this.finalRank = new TournamentRank();
			}
		}

		public void OnViewClockTime(float dt)
		{
			this.UpdateCurrentTournament();
		}

		public bool HasNewTournament()
		{
			return this.currentTournament != null && !this.viewedTournaments.Contains(this.currentTournament.Uid);
		}

		public void OnTournamentViewed()
		{
			this.viewedTournaments.Add(this.currentTournament.Uid);
		}

		public bool IsInCurrentTournament()
		{
			return this.currentTournament != null && Service.Get<CurrentPlayer>().CampaignProgress.HasJoined(this.currentTournament.Uid);
		}

		public TournamentRank GetFinalRankForCurrentTournament()
		{
			return this.finalRank;
		}

		/// <summary>
		/// Asks the server for the player's rank in the current tournament; the reply brings the
		/// player's points there up to date and is handed to the callback with its tier.
		/// </summary>
		public void UpdatePlayerRank(PlayerRankUpdatedCallback callback)
		{
			TournamentVO tournament = this.currentTournament;
			TournamentRankCommand command = new TournamentRankCommand(new TournamentRankRequest(tournament.Uid));
			command.AddSuccessCallback((rank, cookie) =>
			{
				Service.Get<CurrentPlayer>().CampaignProgress.SetPoints(tournament.Uid, rank.Points);
				rank.TierUid = this.GetTierUid(rank.Percentile);
				if (tournament == this.currentTournament && TimedEventUtils.GetState(tournament) == TimedEventState.Closing)
				{
					this.finalRank = rank;
					this.NeedNotifyTournamentEnded = true;
				}
				callback(rank);
			});
			Service.Get<ServerAPI>().Sync(command);
		}

		/// <summary>
		/// The narrowest tier whose percentage holds the percentile.
		/// </summary>
		private string GetTierUid(int percentile)
		{
			TournamentTierVO tier = null;
			foreach (TournamentTierVO vo in Service.Get<IDataController>().GetAll<TournamentTierVO>())
			{
				if (percentile <= vo.Percentage && (tier == null || vo.Percentage < tier.Percentage))
				{
					tier = vo;
				}
			}
			return tier.Uid;
		}

		/// <summary>
		/// Tier icons are drawn for each faction: "tierTop10_rebel".
		/// </summary>
		public string GetTierIconName(TournamentTierVO tier)
		{
			return tier.Uid + "_" + Service.Get<CurrentPlayer>().Faction.ToString().ToLower();
		}
	}
}
