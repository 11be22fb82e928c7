/*
 * Parses one squad's full details into the manager's cached entity or a new one, stores it back in
 * the manager and, for the user's own squad, makes it the current player's squad.
 */
using StaRTS.Externals.Manimal.TransferObjects.Response;
using System;
using System.Collections.Generic;
using StaRTS.Utils.Json;
using StaRTS.Main.Models.Squad.SquadEntities;
using StaRTS.Utils.Core;
using StaRTS.Main.Models.Squad;
using StaRTS.Main.Models.Player;

namespace StaRTS.Main.Models.Commands.Squad.Responses
{
    public class SquadDetailsResponse : AbstractResponse
    {
        public SquadEntity SquadEnt
        {
            get;
            set;
        }

        private bool userSquad;

        public SquadDetailsResponse(bool usersSquad)
        {
            userSquad = usersSquad;
        }

        public override ISerializable FromObject(object obj)
        {
            ISquadManager sqManager = Service.Get<ISquadManager>();
            Dictionary<string, object> squad = obj as Dictionary<string, object>;

            // Here the key is "id", not "_id"; if absent the lookup uses the empty string.
            string id = string.Empty;

            if (squad.ContainsKey("id"))
            {
                id = Convert.ToString(squad["id"]);
            }

            SquadEnt = sqManager.GetSquadByID(id);

            if (SquadEnt == null)
            {
                SquadEnt = new SquadEntity();
            }

            SquadEnt.FromObject(obj);
            // The entity parses the whole object itself, so the id used here is its own SquadID,
            // not the local id.
            sqManager.SetDetailsByID(SquadEnt.SquadID, SquadEnt);

            if (userSquad)
            {
                Service.Get<CurrentPlayer>().Squad = SquadEnt;
            }

            return this;
        }
    }
}
