/*
 * Command for the "guild.edit" action: it sends an EditSquadRequest and reads the reply into a
 * DefaultResponse.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Main.Models.Commands.Squad.Requests;

namespace StaRTS.Main.Models.Commands.Squad
{
    public class EditSquadCommand : GameCommand<EditSquadRequest, DefaultResponse>
    {
        public const string ACTION = "guild.edit";

        public EditSquadCommand(EditSquadRequest request) : base("guild.edit", request, new DefaultResponse())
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
