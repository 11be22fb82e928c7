/*
 * Command for the "player.leaderboard.getForFriends" action: it sends a FriendLBIDRequest and
 * reads the reply into a LeaderboardPlayersResponse typed as Friends.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Commands.Squad.Requests;
using StaRTS.Main.Models.Commands.Squad.Responses;

namespace StaRTS.Main.Models.Commands.Squad
{
    public class GetLeaderboardFriendsCommand : GameCommand<FriendLBIDRequest, LeaderboardPlayersResponse>
    {
        public const string ACTION = "player.leaderboard.getForFriends";

        public GetLeaderboardFriendsCommand(FriendLBIDRequest request) : base("player.leaderboard.getForFriends", request, new LeaderboardPlayersResponse(SquadListType.Friends))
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
