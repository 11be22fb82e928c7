/*
 * Command for the "guild.join.accept" action: it sends a PlayerIdRequest and fills a new
 * SquadMemberEntity from the reply.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Squad.SquadEntities;

namespace StaRTS.Main.Models.Commands.Squad
{
    public class AcceptSquadRequestCommand : GameCommand<PlayerIdRequest, SquadMemberEntity>
    {
        public const string ACTION = "guild.join.accept";

        public AcceptSquadRequestCommand(PlayerIdRequest request) : base("guild.join.accept", request, new SquadMemberEntity())
        {
        }

        /// <summary>
        /// Runs the base failure handling, then returns Ok whatever the status.
        /// </summary>
        public override OnCompleteAction OnFailure(uint status)
        {
            base.OnFailure(status);
            return OnCompleteAction.Ok;
        }
    }
}
