/*
 * Command for the "guild.get.public" action: it sends a SquadIDRequest and reads the reply into a
 * SquadDetailsResponse built with false.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Commands.Squad.Requests;
using StaRTS.Main.Models.Commands.Squad.Responses;

namespace StaRTS.Main.Models.Commands.Squad
{
    public class GetPublicSquadCommand : GameCommand<SquadIDRequest, SquadDetailsResponse>
    {
        public const string ACTION = "guild.get.public";

        public GetPublicSquadCommand(SquadIDRequest request) : base("guild.get.public", request, new SquadDetailsResponse(false))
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
