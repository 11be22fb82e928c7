/*
 * Command for the "player.leaderboard.getLeaders" action: it sends a PlayerIdRequest and reads the
 * reply into a LeaderboardPlayersResponse typed as Leaders.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Commands.Squad.Responses;

namespace StaRTS.Main.Models.Commands.Squad
{
    public class GetLeaderboardPlayersCommand : GameCommand<PlayerIdRequest, LeaderboardPlayersResponse>
    {
        public const string ACTION = "player.leaderboard.getLeaders";

        public GetLeaderboardPlayersCommand(PlayerIdRequest request) : base("player.leaderboard.getLeaders", request, new LeaderboardPlayersResponse(SquadListType.Leaders))
        {
        }

        /// <summary>
        /// Overridden to do nothing on success.
        /// </summary>
        public override void OnSuccess()
        {
        }

        /// <summary>
        /// Base failure handling runs first, then Ok is returned for any status.
        /// </summary>
        public override OnCompleteAction OnFailure(uint status)
        {
            base.OnFailure(status);
            return OnCompleteAction.Ok;
        }
    }
}
