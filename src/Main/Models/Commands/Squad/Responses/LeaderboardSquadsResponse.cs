/*
 * Rebuilds the controller's squad leaderboard from an array in the reply. The constructor takes
 * the controller's list, empties it and notes the current player's squad id, if any. For each
 * entry FromObject reuses the manager's entity or makes one, overwrites rank, percentile, score
 * and the nested name, icon, member count and membership rules, stores it back in the manager and
 * appends it. An entry for the player's own squad sets AlwaysRefresh on the leaderboard.
 */
using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Main.Controllers;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.Squad;
using StaRTS.Main.Models.Squad.SquadEntities;
using StaRTS.Utils;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;
using System;
using System.Collections.Generic;

namespace StaRTS.Main.Models.Commands.Squad.Responses
{
    public class LeaderboardSquadsResponse : AbstractResponse
    {
        public SquadEntity SquadEnt
        {
            get;
            private set;
        }

        /// <summary>
        /// The controller's own list, so appends here change the leaderboard in place.
        /// </summary>
        private List<SquadEntity> squadList;
        private ISquadManager squadManager;
        /// <summary>
        /// Left null when the current player has no squad.
        /// </summary>
        private string currentPlayerSquadId;
        public LeaderboardSquadsResponse()
        {
            squadManager = Service.Get<ISquadManager>();
            squadList = Service.Get<LeaderboardController>().Squads.List;
            SquadEntity squad = Service.Get<CurrentPlayer>().Squad;

            if (squad != null)
            {
                currentPlayerSquadId = squad.SquadID;
            }

            // Emptied at construction, before any reply arrives.
            squadList.Clear();
        }

        public override ISerializable FromObject(object obj)
        {
            // Any input other than a list leaves the leaderboard empty.
            List<object> squadArray = obj as List<object>;

            if (squadArray != null)
            {
                for (int i = 0; i < squadArray.Count; i++)
                {
                    // Each element is expected to be a dictionary of one squad's fields.
                    Dictionary<string, object> squad = squadArray[i] as Dictionary<string, object>;
                    // Each entry starts without an id, so one lacking "_id" never takes the
                    // previous entry's.
                    string id = null;

                    if (squad.ContainsKey("_id"))
                    {
                        id = Convert.ToString(squad["_id"]);
                    }

                    // Unlike the featured parse, a known squad is updated in place with the fields
                    // below.
                    SquadEnt = squadManager.GetSquadByID(id);

                    if (SquadEnt == null)
                    {
                        SquadEnt = new SquadEntity();
                        // A new entity starts without full details and holds only the leaderboard
                        // fields.
                        SquadEnt.DetailsPulled = false;
                        SquadEnt.SquadID = id;
                    }

                    if (squad.ContainsKey("rank"))
                    {
                        SquadEnt.Rank = Convert.ToInt32(squad["rank"]);
                    }

                    if (squad.ContainsKey("percentile"))
                    {
                        SquadEnt.Percentile = Convert.ToInt32(squad["percentile"]);
                    }

                    // "value" is the leaderboard score and lands in BattleScore.
                    if (squad.ContainsKey("value"))
                    {
                        SquadEnt.BattleScore = Convert.ToInt32(squad["value"]);
                    }

                    // Name, icon and member count sit under account, then manimal, then data, each
                    // level checked before descending, e.g.
                    // {"account":{"manimal":{"data":{"name":"X"}}}}.
                    if (squad.ContainsKey("account"))
                    {
                        Dictionary<string, object> account = squad["account"] as Dictionary<string, object>;
                        if (account.ContainsKey("manimal"))
                        {
                            Dictionary<string, object> manimal = account["manimal"] as Dictionary<string, object>;
                            if (manimal.ContainsKey("data"))
                            {
                                Dictionary<string, object> data = manimal["data"] as Dictionary<string, object>;
                                if (data.ContainsKey("name"))
                                {
                                    // Taken as is, without the URL unescaping the featured parse
                                    // applies.
                                    SquadEnt.SquadName = Convert.ToString(data["name"]);
                                }

                                if (data.ContainsKey("icon"))
                                {
                                    SquadEnt.Symbol = Convert.ToString(data["icon"]);
                                }

                                if (data.ContainsKey("memberCount"))
                                {
                                    SquadEnt.MemberCount = Convert.ToInt32(data["memberCount"]);
                                }

                                // Holds faction, minimum score at enrollment and open enrollment.
                                if (data.ContainsKey("membershipRestrictions"))
                                {
                                    Dictionary<string, object> membershipRestrictions = data["membershipRestrictions"] as Dictionary<string, object>;
                                    if (membershipRestrictions.ContainsKey("faction"))
                                    {
                                        string faction = Convert.ToString(membershipRestrictions["faction"]);
                                        SquadEnt.Faction = StringUtils.ParseEnum<FactionType>(faction);
                                    }

                                    if (membershipRestrictions.ContainsKey("minScoreAtEnrollment"))
                                    {
                                        SquadEnt.RequiredTrophies = Convert.ToInt32(membershipRestrictions["minScoreAtEnrollment"]);
                                    }

                                    if (membershipRestrictions.ContainsKey("openEnrollment"))
                                    {
                                        // True gives Open, false gives Request; a missing key
                                        // leaves the type alone.
                                        if (Convert.ToBoolean(membershipRestrictions["openEnrollment"]))
                                        {
                                            SquadEnt.InviteType = SquadInviteType.Open;
                                        }
                                        else
                                        {
                                            SquadEnt.InviteType = SquadInviteType.Request;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Hands the updated entity back to the manager under the entry's id.
                    squadManager.SetDetailsByID(id, SquadEnt);
                    // Every entry is appended, whatever its member count, unlike the featured
                    // parse.
                    squadList.Add(SquadEnt);

                    // Marks the leaderboard for refresh when it contains the player's own squad.
                    if (id == currentPlayerSquadId)
                    {
                        // Set on the controller's Squads list, whose List field is squadList.
                        Service.Get<LeaderboardController>().Squads.AlwaysRefresh = true;
                    }
                }
            }

            return this;
        }
    }
}
