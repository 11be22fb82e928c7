/*
 * Turns a dictionary of squad summaries into SquadEntity objects and appends each one with members
 * to the manager list chosen by the list type. Squads the manager already knows are reused as they
 * are; unknown ones are built from the summary fields, marked as lacking full details and added to
 * the manager's full list. The search list is cleared before filling, the full list is sorted
 * afterwards on every call, and the target list is sorted unless the type is Search or Squads.
 */
using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Main.Bootstrap;
using StaRTS.Main.Models.Squad;
using StaRTS.Main.Models.Squad.SquadEntities;
using StaRTS.Utils;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StaRTS.Main.Models.Commands.Squad.Responses
{
    public class FeaturedSquadsResponse : AbstractResponse
    {
        public SquadEntity SquadEnt
        {
            get;
            private set;
        }

        /// <summary>
        /// Fixed at construction; picks which manager list FromObject fills.
        /// </summary>
        private SquadListType squadListType;

        public FeaturedSquadsResponse(SquadListType listType)
        {
            this.squadListType = listType;
        }

        public override ISerializable FromObject(object obj)
        {
            ISquadManager sqManager = Service.Get<ISquadManager>();
            List<SquadEntity> squadList;
            // Search clears its list so new results replace the last search; Featured and every
            // other type, Squads included, go to the featured list.
            switch (squadListType)
            {
                case SquadListType.Featured:
                    squadList = sqManager.FeaturedSquadList;
                    break;
                case SquadListType.Search:
                    squadList = sqManager.SearchedSquadList;
                    squadList.Clear();
                    break;
                default:
                    squadList = sqManager.FeaturedSquadList;
                    break;
            }

            Dictionary<string, object> squadDict = obj as Dictionary<string, object>;
            foreach (string squadKey in squadDict.Keys)
            {
                Dictionary<string, object> squad = squadDict[squadKey] as Dictionary<string, object>;

                // With no "_id" the lookup and the new entity both use the empty string.
                string id = string.Empty;

                if (squad.ContainsKey("_id"))
                {
                    id = Convert.ToString(squad["_id"]);
                }

                // A known squad is kept unchanged; only its member count may be filled in below.
                SquadEnt = sqManager.GetSquadByID(id);

                if (SquadEnt == null)
                {
                    SquadEnt = new SquadEntity();
                    // False marks an entity built from this summary alone.
                    SquadEnt.DetailsPulled = false;
                    SquadEnt.SquadID = id;

                    if (squad.ContainsKey("faction"))
                    {
                        string faction = Convert.ToString(squad["faction"]);
                        SquadEnt.Faction = StringUtils.ParseEnum<FactionType>(faction);
                    }

                    if (squad.ContainsKey("name"))
                    {
                        // The name arrives URL-escaped, e.g. "Red%20Five" becomes "Red Five".
                        SquadEnt.SquadName = WWW.UnEscapeURL(Convert.ToString(squad["name"]));
                    }

                    if (squad.ContainsKey("created"))
                    {
                        SquadEnt.Created = Convert.ToInt32(squad["created"]);
                    }

                    if (squad.ContainsKey("icon"))
                    {
                        SquadEnt.Symbol = Convert.ToString(squad["icon"]);
                    }

                    if (squad.ContainsKey("minScore"))
                    {
                        SquadEnt.RequiredTrophies = Convert.ToInt32(squad["minScore"]);
                    }

                    if (squad.ContainsKey("score"))
                    {
                        SquadEnt.BattleScore = Convert.ToInt32(squad["score"]);
                    }

                    if (squad.ContainsKey("rank"))
                    {
                        SquadEnt.Rank = Convert.ToInt32(squad["rank"]);
                    }

                    if (squad.ContainsKey("openEnrollment"))
                    {
                        // True gives Open, false gives Request; without the key the default stays.
                        if (Convert.ToBoolean(squad["openEnrollment"]))
                        {
                            SquadEnt.InviteType = SquadInviteType.Open;
                        }
                        else
                        {
                            SquadEnt.InviteType = SquadInviteType.Request;
                        }
                    }

                    // Zero unless the reply gives a count, which keeps the squad out of the target
                    // list below.
                    SquadEnt.MemberCount = 0;
                    if (squad.ContainsKey("members"))
                    {
                        SquadEnt.MemberCount = Convert.ToInt32(squad["members"]);
                    }

                    sqManager.FullSquadList.Add(SquadEnt);
                }
                else if (SquadEnt.MemberCount == 0)
                {
                    // A known squad with no count takes it from its user list, e.g. 3 users give a
                    // count of 3.
                    SquadEnt.MemberCount = SquadEnt.UserList.Count;
                }

                // Squads with no members are still cached but never listed.
                if (SquadEnt.MemberCount > 0)
                {
                    squadList.Add(SquadEnt);
                }
            }

            sqManager.FullSquadList.Sort();

            if (squadListType != SquadListType.Search && squadListType != SquadListType.Squads)
                squadList.Sort();

            return this;
        }
    }
}
