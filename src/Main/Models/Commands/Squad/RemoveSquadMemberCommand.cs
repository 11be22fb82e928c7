/*
 * Sends the eject action for the player id in the request, with an empty success hook.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Models.Commands.Squad
{
    public class RemoveSquadMemberCommand : GameCommand<PlayerIdRequest, DefaultResponse>
    {
        public const string ACTION = "guild.eject";

        /// <summary>
        /// Takes the same request shape as the promote and leave commands; only ACTION differs.
        /// </summary>
        public RemoveSquadMemberCommand(PlayerIdRequest request)
          : base(ACTION, request, new DefaultResponse())
        {
        }

        public override void OnSuccess()
        {
        }

        public override OnCompleteAction OnFailure(uint status)
        {
            // The base handler sees the status before Ok is returned.
            base.OnFailure(status);
            return OnCompleteAction.Ok;
        }
    }
}
