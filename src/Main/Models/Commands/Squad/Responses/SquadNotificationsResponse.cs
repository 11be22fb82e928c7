/*
 * Applies a batch of squad notifications. Donation entries update the troop request records and
 * are held back; the others are added to the manager. After the loop the held donations update
 * notification details, the last-notification time is updated, the input list is emptied, and chat
 * is reloaded and sorted when this is the first response or a notification was added.
 */
using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Main.Models.Squad;
using StaRTS.Main.Models.Squad.SquadEntities;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;
using StaRTS.Chat;
using StaRTS.Chat.Consts;
using System.Collections.Generic;

namespace StaRTS.Main.Models.Commands.Squad.Responses
{
    public class SquadNotificationsResponse : AbstractResponse
    {
        public SquadNotificationEntity NotifEntity
        {
            get;
            private set;
        }

        private bool firstResponse;

        public SquadNotificationsResponse(bool isFirstResponse)
        {
            this.firstResponse = isFirstResponse;
        }

        public override ISerializable FromObject(object obj)
        {
            ISquadManager squadManager = Service.Get<ISquadManager>();
            ChatServicesManager chatManager = Service.Get<ChatServicesManager>();

            List<object> squadNotifsArray = obj as List<object>;

            List<SquadNotificationEntity> troopNotifEntities = new List<SquadNotificationEntity>();
            // A first response always reloads chat, even if nothing new was added.
            bool sortListFlag = firstResponse;

            for (int i = 0; i < squadNotifsArray.Count; i++)
            {
                SquadNotificationEntity notifEnt = new SquadNotificationEntity().FromObject(squadNotifsArray[i]) as SquadNotificationEntity;

                if (notifEnt.Type != MessageType.TroopDonation)
                {
                    if (squadManager.AddSquadNotificationEntity(notifEnt, false))
                    {
                        sortListFlag = true;
                    }
                }
                else
                {
                    // Donations are not added as notifications here; they update the request
                    // records and wait for the second loop.
                    squadManager.UpdateTroopRequestDict(notifEnt);
                    troopNotifEntities.Add(notifEnt);
                }
            }

            // Runs after the whole batch, so every request update from this reply is in place
            // first.
            for (int i = 0; i < troopNotifEntities.Count; i++)
            {
                SquadNotificationEntity squadNotifEntity = troopNotifEntities[i];
                if (squadNotifEntity.Type == MessageType.TroopDonation)
                {
                    squadManager.UpdateNotificationDetails(squadNotifEntity);
                }
            }
            squadManager.UpdatedLastNotifTimestamp();
            // Empties the caller's list in place, so the parsed reply can't be read again.
            squadNotifsArray.Clear();
            troopNotifEntities.Clear();

            if (sortListFlag)
            {
                chatManager.ReloadAndSortMessages();
            }

            return this;
        }
    }
}
