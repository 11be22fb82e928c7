using StaRTS.Externals.Manimal;
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Commands.Squad;
using StaRTS.Main.Models.Commands.Squad.Requests;
using StaRTS.Main.Models.Leaderboard;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.Squad.SquadEntities;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Controllers
{
	/// <summary>
	/// The leaderboards the leaderboard commands fill: top squads, top players, the player's
	/// friends and the tournament's leaders.
	/// </summary>
	public class LeaderboardController
	{
		public LeaderboardController()
		{
			Service.Set<LeaderboardController>(this);
			this.Squads = new LeaderboardList<SquadEntity>();
			this.Leaders = new LeaderboardList<PlayerLBEntity>();
			this.Friends = new LeaderboardList<PlayerLBEntity>();
			this.TournamentLeaders = new LeaderboardList<PlayerLBEntity>();
		}

		public LeaderboardList<SquadEntity> Squads
		{
			get;
			private set;
		}

		public LeaderboardList<PlayerLBEntity> Leaders
		{
			get;
			private set;
		}

		public LeaderboardList<PlayerLBEntity> Friends
		{
			get;
			private set;
		}

		public LeaderboardList<PlayerLBEntity> TournamentLeaders
		{
			get;
			private set;
		}

		public void OnSquadJoined()
		{
			this.RefreshPlayerLists();
		}

		public void OnSquadLeft()
		{
			this.RefreshPlayerLists();
		}

		/// <summary>
		/// The lists that hold the player or the player's squad show its old squad, so each is
		/// pulled again; the friends list asks for the friends it holds.
		/// </summary>
		private void RefreshPlayerLists()
		{
			string playerId = Service.Get<CurrentPlayer>().PlayerId;
			ServerAPI serverAPI = Service.Get<ServerAPI>();
			if (this.Squads.AlwaysRefresh)
			{
				serverAPI.Sync(new GetLeaderboardSquadsCommand(new PlayerIdRequest { PlayerId = playerId }));
			}
			if (this.Leaders.AlwaysRefresh)
			{
				serverAPI.Sync(new GetLeaderboardPlayersCommand(new PlayerIdRequest { PlayerId = playerId }));
			}
			if (this.TournamentLeaders.AlwaysRefresh)
			{
				serverAPI.Sync(new GetTournamentLeaderboardPlayersCommand(new PlayerIdRequest { PlayerId = playerId }));
			}
			if (this.Friends.AlwaysRefresh)
			{
				string friendIds = string.Join(",", this.Friends.List.ConvertAll(friend => friend.PlayerID).FindAll(id => id != playerId));
				serverAPI.Sync(new GetLeaderboardFriendsCommand(new FriendLBIDRequest { PlayerId = playerId, FriendIDs = friendIds }));
			}
		}
	}
}
