/*
 * Fills one of the leaderboard controller's player lists from a server reply. The constructor
 * picks the list by type, empties it and records the current player's id; FromObject accepts
 * either an array or a dictionary of entries and parses each into a PlayerLBEntity. Parsed entries
 * are appended, one matching the current player sets the list's AlwaysRefresh, and failures are
 * logged and skipped.
 */
using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Main.Controllers;
using StaRTS.Main.Models.Leaderboard;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;
using StaRTS.Utils.Diagnostics;
using System.Collections.Generic;

namespace StaRTS.Main.Models.Commands.Squad.Responses
{
    public class LeaderboardPlayersResponse : AbstractResponse
    {
        /// <summary>
        /// A list owned by the controller; this response writes into it directly.
        /// </summary>
        private LeaderboardList<PlayerLBEntity> leaderboardList;
        private SquadListType squadListType;
        private string currentPlayerId;

        public LeaderboardPlayersResponse(SquadListType listType)
        {
            this.squadListType = listType;
            this.currentPlayerId = Service.Get<CurrentPlayer>().PlayerId;
            // Only Friends, Leaders and TournamentLeaders pick a list, and the Clear below needs
            // one.
            switch (squadListType)
            {
                case SquadListType.Friends:
                    leaderboardList = Service.Get<LeaderboardController>().Friends;
                    break;
                case SquadListType.Leaders:
                    leaderboardList = Service.Get<LeaderboardController>().Leaders;
                    break;
                case SquadListType.TournamentLeaders:
                    leaderboardList = Service.Get<LeaderboardController>().TournamentLeaders;
                    break;
            }

            leaderboardList.List.Clear();
        }

        public override ISerializable FromObject(object obj)
        {
            // An array is read first; for a dictionary only its values are used; anything else
            // adds nothing.
            List<object> leaderboardArray = obj as List<object>;
            if (leaderboardArray != null)
            {
                for (int i = 0; i < leaderboardArray.Count; i++)
                {
                    AddPlayerLBEntity(leaderboardArray[i]);
                }
            }
            else
            {
                Dictionary<string, object> responseDict = obj as Dictionary<string, object>;
                if (responseDict != null)
                {
                    foreach (string key in responseDict.Keys)
                    {
                        AddPlayerLBEntity(responseDict[key]);
                    }
                }
            }

            // Only the friends list is sorted; the other lists keep reply order.
            if (squadListType == SquadListType.Friends)
            {
                leaderboardList.List.Sort();
            }

            return this;
        }

        private void AddPlayerLBEntity(object lbPlayer)
        {
            PlayerLBEntity lbEnt = new PlayerLBEntity();
            // A null result from FromObject means the entry failed to parse.
            if (lbEnt.FromObject(lbPlayer) != null)
            {
                leaderboardList.List.Add(lbEnt);
                if (lbEnt.PlayerID == currentPlayerId)
                {
                    leaderboardList.AlwaysRefresh = true;
                }
            }
            else
            {
                Service.Get<Logger>().Error("Player Leaderboard Entry Failed to parse.");
            }
        }
    }
}
