/*
 * Command for the "guild.demote" action: it sends a PlayerIdRequest and reads the reply into a
 * DefaultResponse.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;

namespace StaRTS.Main.Models.Commands.Squad
{
    public class DemoteSquadMemberCommand : GameCommand<PlayerIdRequest, DefaultResponse>
    {
        public const string ACTION = "guild.demote";

        public DemoteSquadMemberCommand(PlayerIdRequest request) : base("guild.demote", request, new DefaultResponse())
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
