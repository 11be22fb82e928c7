/*
 * Asks the server to join a squad and parses the reply as full squad details; a failure passes to
 * the base handler, then reports Ok.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Main.Models.Commands.Squad.Requests;
using StaRTS.Main.Models.Commands.Squad.Responses;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Models.Commands.Squad
{
    public class JoinSquadCommand : GameCommand<SquadIDRequest, SquadDetailsResponse>
    {
        public const string ACTION = "guild.join";

        /// <summary>
        /// The true flag makes the parsed squad become the current player's squad.
        /// </summary>
        public JoinSquadCommand(SquadIDRequest request)
            : base(ACTION, request, new SquadDetailsResponse(true))
        {
        }

        public override void OnSuccess()
        {
        }

        public override OnCompleteAction OnFailure(uint status)
        {
            base.OnFailure(status);
            return OnCompleteAction.Ok;
        }
    }
}
