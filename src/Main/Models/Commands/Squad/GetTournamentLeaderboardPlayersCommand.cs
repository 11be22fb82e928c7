/*
 * Requests the tournament leaderboard for a player; the reply is parsed into the tournament
 * leaders list, and failures still end as Ok.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Commands.Squad.Responses;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Models.Commands.Squad
{
    public class GetTournamentLeaderboardPlayersCommand : GameCommand<PlayerIdRequest, LeaderboardPlayersResponse>
    {
        public const string ACTION = "player.leaderboard.tournament.getLeaders";

        /// <summary>
        /// Building the response here clears the tournament leaders list as soon as the command is
        /// constructed, before any reply arrives.
        /// </summary>
        public GetTournamentLeaderboardPlayersCommand(PlayerIdRequest request)
            : base(ACTION, request, new LeaderboardPlayersResponse(SquadListType.TournamentLeaders))
        {
        }

        public override void OnSuccess()
        {
        }

        public override OnCompleteAction OnFailure(uint status)
        {
            base.OnFailure(status);
            return OnCompleteAction.Ok;
        }
    }
}
