/*
 * Serializes a player id and a squad id, the body JoinSquadCommand sends.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Squad.Requests
{
    public class SquadIDRequest : PlayerIdRequest
    {
        public string SquadId
        {
            get;
            set;
        }

        public override string ToJson()
        {
            Serializer serializer = Serializer.Start();
            serializer.AddString("playerId", PlayerId);
            // The squad id goes out under "guildId", matching ApplyToSquadRequest.
            serializer.AddString("guildId", SquadId);
            return serializer.End().ToString();
        }
    }
}
