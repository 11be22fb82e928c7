/*
 * Shares a battle replay with the squad through the guild.battle.share action; success does
 * nothing more and failures end as Ok.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Main.Models.Commands.Squad.Requests;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Models.Commands.Squad
{
    public class ShareReplayCommand : GameCommand<ShareReplayRequest, DefaultResponse>
    {
        public const string ACTION = "guild.battle.share";

        /// <summary>
        /// The request carries the battle id and message; the reply uses DefaultResponse.
        /// </summary>
        public ShareReplayCommand(ShareReplayRequest request)
            : base(ACTION, request, new DefaultResponse())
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
