/*
 * Builds the JSON body for applying to a squad: player id, target squad and a message.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Squad.Requests
{
    public class ApplyToSquadRequest : PlayerIdRequest
    {
        public string SquadId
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
            Serializer serializer = Serializer.Start();
            serializer.AddString("playerId", PlayerId);
            // SquadId is written under the key "guildId", so the JSON keys do not match the
            // property names.
            serializer.AddString("guildId", SquadId);
            serializer.AddString("message", Message);
            return serializer.End().ToString();
        }
    }
}
