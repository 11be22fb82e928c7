/*
 * Serializes a replay share: player id, the battle to share and a message, in that key order.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Squad.Requests
{
    public class ShareReplayRequest : PlayerIdRequest
    {
        public string BattleId
        {
            get;
            set;
        }
        /// <summary>
        /// Message is passed straight to AddString with no check in this class.
        /// </summary>
        public string Message
        {
            get;
            set;
        }

        public override string ToJson()
        {
            Serializer serializer = Serializer.Start();
            serializer.AddString("playerId", PlayerId);
            serializer.AddString("battleId", BattleId);
            serializer.AddString("message", Message);
            return serializer.End().ToString();
        }
    }
}
