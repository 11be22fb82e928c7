using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Squad.Requests
{
    public class CreateSquadRequest : PlayerIdRequest
    {
        private string squadName;
        private string squadDesc;
        private string icon;
        private int minTrophy;
        private bool openSquad;

        public CreateSquadRequest(string squadName, string squadDesc, string icon, int minTrophy, bool openSquad)
        {
            this.squadName = squadName;
            this.squadDesc = squadDesc;
            this.icon = icon;
            this.minTrophy = minTrophy;
            this.openSquad = openSquad;
        }

        /// <summary>
        /// The keys are those of the squad details the server answers with.
        /// </summary>
        public override string ToJson()
        {
            Serializer serializer = Serializer.Start();
            serializer.AddString("playerId", PlayerId);
            serializer.AddString("name", squadName);
            serializer.AddString("description", squadDesc);
            serializer.AddString("icon", icon);
            serializer.Add("minScoreAtEnrollment", minTrophy);
            serializer.AddBool("openEnrollment", openSquad);
            return serializer.End().ToString();
        }
    }
}
