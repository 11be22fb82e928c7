/*
 * Command for the "guild.notifications.get" action: it sends a GetSquadNotifsRequest and reads the
 * reply into a SquadNotificationsResponse.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Commands.Squad.Requests;
using StaRTS.Main.Models.Commands.Squad.Responses;

namespace StaRTS.Main.Models.Commands.Squad
{
    public class GetSquadNotifsCommand : GameCommand<GetSquadNotifsRequest, SquadNotificationsResponse>
    {
        public const string ACTION = "guild.notifications.get";

        /// <summary>
        /// isFirstResponse is passed straight to the SquadNotificationsResponse.
        /// </summary>
        public GetSquadNotifsCommand(GetSquadNotifsRequest request, bool isFirstResponse) : base("guild.notifications.get", request, new SquadNotificationsResponse(isFirstResponse))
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
