/*
 * Command for the "guild.leaderboard.getLeaders" action: it sends a PlayerIdRequest and reads the
 * reply into a LeaderboardSquadsResponse.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Commands.Squad.Responses;

namespace StaRTS.Main.Models.Commands.Squad
{
    public class GetLeaderboardSquadsCommand : GameCommand<PlayerIdRequest, LeaderboardSquadsResponse>
    {
        public const string ACTION = "guild.leaderboard.getLeaders";

        public GetLeaderboardSquadsCommand(PlayerIdRequest request) : base("guild.leaderboard.getLeaders", request, new LeaderboardSquadsResponse())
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
