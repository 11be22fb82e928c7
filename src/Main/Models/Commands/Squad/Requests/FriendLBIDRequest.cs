/*
 * Serializes a player id and one friend-ids string into a JSON body.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Squad.Requests
{
    public class FriendLBIDRequest : PlayerIdRequest
    {
        /// <summary>
        /// One string, not a collection; it is sent under "friendIds" exactly as set.
        /// </summary>
        public string FriendIDs
        {
            get;
            set;
        }

        public override string ToJson()
        {
            Serializer serializer = Serializer.Start();
            serializer.AddString("playerId", PlayerId);
            serializer.AddString("friendIds", FriendIDs);
            return serializer.End().ToString();
        }
    }
}
