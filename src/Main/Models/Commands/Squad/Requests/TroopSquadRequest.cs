/*
 * Builds a troop request body from the checksum base's started serializer, adding the pay-to-skip
 * flag and a message.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Squad.Requests
{
    public class TroopSquadRequest : PlayerIdChecksumRequest
    {
        public bool PayToSkip
        {
            get;
            set;
        }

        public string Message
        {
            get;
            set;
        }

        public override string ToJson()
        {
            Serializer serializer = GetStartedSerializer();
            // PayToSkip is written with AddBool, so it stays a boolean in the JSON.
            serializer.AddBool("payToSkip", PayToSkip);
            serializer.AddString("message", Message);
            return serializer.End().ToString();
        }
    }
}
