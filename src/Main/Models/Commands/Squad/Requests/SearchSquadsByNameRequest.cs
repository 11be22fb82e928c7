/*
 * Serializes a squad name search: the player id and the search term under "searchTerm".
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Squad.Requests
{
    public class SearchSquadsByNameRequest : PlayerIdRequest
    {
        /// <summary>
        /// Sent as set; this class does no trimming or length check on it.
        /// </summary>
        public string SearchTerm
        {
            get;
            set;
        }

        public override string ToJson()
        {
            Serializer serializer = Serializer.Start();
            serializer.AddString("playerId", PlayerId);
            serializer.AddString("searchTerm", SearchTerm);
            return serializer.End().ToString();
        }
    }
}
