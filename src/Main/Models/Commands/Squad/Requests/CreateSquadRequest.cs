/*
 * Extends the squad edit body with a name. The constructor fills the inherited settings, and the
 * StartSerializer override adds the name right after playerId, before EditSquadRequest.ToJson
 * appends the remaining settings.
 */
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Squad.Requests
{
    /// <summary>
    /// An edit's settings with the new squad's name.
    /// </summary>
    public class CreateSquadRequest : EditSquadRequest
    {
        private string squadName;

        public CreateSquadRequest(string squadName, string squadDesc, string icon, int minTrophy, bool openSquad)
        {
            this.squadName = squadName;
            Desc = squadDesc;
            Icon = icon;
            MinTrophy = minTrophy;
            OpenSquad = openSquad;
        }

        protected override Serializer StartSerializer()
        {
            return base.StartSerializer().AddString("name", squadName);
        }
    }
}
