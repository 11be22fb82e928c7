/*
 * Sends a leave-squad action keyed by player id, with a DefaultResponse and an empty success hook.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Models.Commands.Squad
{
    public class LeaveSquadCommand : GameCommand<PlayerIdRequest, DefaultResponse>
    {
        public const string ACTION = "guild.leave";

        public LeaveSquadCommand(PlayerIdRequest request)
            : base(ACTION, request, new DefaultResponse())
        {
        }

        public override void OnSuccess()
        {
        }

        public override OnCompleteAction OnFailure(uint status)
        {
            // The status goes to the base handler first; the override then returns Ok for every
            // status.
            base.OnFailure(status);
            return OnCompleteAction.Ok;
        }
    }
}
