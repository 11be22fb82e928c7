/*
 * Command for the "guild.list.open" action: it sends a PlayerIdRequest and reads the reply into a
 * FeaturedSquadsResponse typed as Featured.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Commands.Squad.Responses;

namespace StaRTS.Main.Models.Commands.Squad
{
    public class GetFeaturedSquadsCommand : GameCommand<PlayerIdRequest, FeaturedSquadsResponse>
    {
        public const string ACTION = "guild.list.open";

        public GetFeaturedSquadsCommand(PlayerIdRequest request) : base("guild.list.open", request, new FeaturedSquadsResponse(SquadListType.Featured))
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
