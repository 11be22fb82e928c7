using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Squad.Requests
{
    public class EditSquadRequest : PlayerIdRequest
    {
        public string Desc
        {
            get;
            set;
        }

        public string Icon
        {
            get;
            set;
        }

        public bool OpenSquad
        {
            get;
            set;
        }

        public int MinTrophy
        {
            get;
            set;
        }

        /// <summary>
        /// The same keys as CreateSquadRequest, less the name, which an edit keeps.
        /// </summary>
        public override string ToJson()
        {
            Serializer serializer = Serializer.Start();
            serializer.AddString("playerId", PlayerId);
            serializer.AddString("description", Desc);
            serializer.AddString("icon", Icon);
            serializer.Add("minScoreAtEnrollment", MinTrophy);
            serializer.AddBool("openEnrollment", OpenSquad);
            return serializer.End().ToString();
        }
    }
}
