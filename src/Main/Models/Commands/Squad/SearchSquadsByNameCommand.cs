/*
 * Sends a squad name search; the reply fills the manager's search list, and failures end as Ok
 * after the base handler.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Commands.Squad.Requests;
using StaRTS.Main.Models.Commands.Squad.Responses;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Models.Commands.Squad
{
    public class SearchSquadsByNameCommand : GameCommand<SearchSquadsByNameRequest, FeaturedSquadsResponse>
    {
        public const string ACTION = "guild.search.byName";

        /// <summary>
        /// The Search type clears earlier results and leaves the new list in reply order.
        /// </summary>
        public SearchSquadsByNameCommand(SearchSquadsByNameRequest request)
            : base(ACTION, request, new FeaturedSquadsResponse(SquadListType.Search))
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
