/*
 * Builds a troop donation body on top of the checksum base's pre-started serializer, adding the
 * recipient and the donated troops.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Squad.Requests
{
    public class TroopDonateRequest : PlayerIdChecksumRequest
    {
        public string Troops
        {
            get;
            set;
        }

        public string RecipientId
        {
            get;
            set;
        }

        public override string ToJson()
        {
            Serializer serializer = GetStartedSerializer();
            serializer.AddString("recipientId", RecipientId);
            // Troops goes through Add, not AddString as RecipientId does.
            serializer.Add("troopsDonated", Troops);
            return serializer.End().ToString();
        }
    }
}
