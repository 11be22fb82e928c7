/*
 * Builds the notifications request body: player id, a since value and a battle version string.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Squad.Requests
{
    public class GetSquadNotifsRequest : PlayerIdRequest
    {
        public uint Since
        {
            get;
            set;
        }

        public string BattleVersion
        {
            get;
            set;
        }

        public override string ToJson()
        {
            Serializer serializer = Serializer.Start();
            serializer.AddString("playerId", PlayerId);
            // Since, a uint, goes through Add while the two string fields use AddString.
            serializer.Add("since", Since);
            serializer.AddString("battleVersion", BattleVersion);
            return serializer.End().ToString();
        }
    }
}
