/*
 * Command for the "guild.create" action: it sends a CreateSquadRequest and reads the reply into a
 * SquadDetailsResponse built with true.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Commands.Squad.Requests;
using StaRTS.Main.Models.Commands.Squad.Responses;

namespace StaRTS.Main.Models.Commands.Squad
{
    public class CreateSquadCommand : GameCommand<CreateSquadRequest, SquadDetailsResponse>
    {
        public const string ACTION = "guild.create";

        public CreateSquadCommand(CreateSquadRequest request) : base("guild.create", request, new SquadDetailsResponse(true))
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
