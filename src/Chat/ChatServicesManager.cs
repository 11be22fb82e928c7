using StaRTS.Chat.Consts;
using StaRTS.Chat.Responses;
using StaRTS.Chat.Utils;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.Squad.SquadEntities;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace StaRTS.Chat
{
    /// <summary>
    /// The squad chat. It opens the session through ChatExternalUtils, keeps fetching from the
    /// long-poll URL of the session reply, turns each reply into chat elements (user-to-user
    /// notices go to U2UNotificationHandler instead), keeps squad notifications among the
    /// elements, and posts to the channel.
    /// </summary>
    public class ChatServicesManager
    {
        private const string U2U_PREFIX = "system.u2u__";
        private string longPullURL;

        public List<SubscribeResponseText> ChatElements { get; private set; }

        public ChatServicesManager()
        {
            Service.Set<ChatServicesManager>(this);
            this.ChatElements = new List<SubscribeResponseText>();
        }

        /// <summary>
        /// Opens the session on the player's squad channel unless it is open or opening.
        /// onSubscribed and onPublished, when given, also hear of the session and of each post.
        /// </summary>
        public void Subscribe(ChatExternalUtils.SubscribeCallBack onSubscribed, ChatExternalUtils.PublishCallBack onPublished)
        {
            ChatExternalUtils chat = Service.Get<ChatExternalUtils>();
            chat.SubscribeDelegate -= this.OnSubscribed;
            chat.SubscribeDelegate += this.OnSubscribed;
            chat.LongPullDelegate -= this.OnLongPull;
            chat.LongPullDelegate += this.OnLongPull;
            chat.SubscribeDelegate += onSubscribed;
            chat.PublishDelegate += onPublished;
            // A player outside a squad has no channel to open.
            if (!chat.Subscribed() && !chat.Subscribing() && Service.Get<CurrentPlayer>().Squad != null)
            {
                chat.SubscribeToChannel();
            }
        }

        public void PublishChatMessage(string message)
        {
            Service.Get<ChatExternalUtils>().PublishToChannel(message);
        }

        /// <summary>
        /// The session reply is {"channelId", "longPullUrl"}; the first fetch goes at once.
        /// </summary>
        private void OnSubscribed(WWW www)
        {
            Dictionary<string, object> reply = new JsonParser(www.text).Parse() as Dictionary<string, object>;
            this.longPullURL = Convert.ToString(reply["longPullUrl"]);
            Service.Get<ChatExternalUtils>().LongPullFromChannel(this.longPullURL, true);
        }

        /// <summary>
        /// Adds the fetched chats to the elements and hands the user-to-user notices on; a failed
        /// fetch adds nothing. Either way the next fetch is scheduled.
        /// </summary>
        private void OnLongPull(WWW www)
        {
            if (www.error == null)
            {
                List<UserToUserResponse> notices = new List<UserToUserResponse>();
                foreach (SubscribeResponse response in ChatParseUtils.ParseServerChats(www))
                {
                    SubscribeResponseText chat = ChatParseUtils.ParseServerTextChat(response);
                    if (chat == null)
                    {
                        continue;
                    }
                    if (chat.Message.StartsWith(U2U_PREFIX))
                    {
                        UserToUserResponse notice = new UserToUserResponse();
                        notice.FromDict(new JsonParser(chat.Message.Substring(U2U_PREFIX.Length)).Parse() as Dictionary<string, object>);
                        notice.Timestamp = chat.TimeSent;
                        notices.Add(notice);
                    }
                    else
                    {
                        this.ChatElements.Add(chat);
                    }
                }
                Service.Get<U2UNotificationHandler>().CreateNotifObjects(notices);
            }
            Service.Get<ChatExternalUtils>().LongPullFromChannel(this.longPullURL, false);
        }

        public void AddNotification(SquadNotificationEntity notif)
        {
            this.ChatElements.Add(ToChatElement(notif));
        }

        /// <summary>
        /// A filled troop request (filled true) leaves the feed; any other update refreshes the
        /// notification's element from it.
        /// </summary>
        public void UpdateNotification(SquadNotificationEntity notif, bool filled)
        {
            int i = this.ChatElements.FindIndex(element => element.ChatID == notif.NotifID);
            if (i < 0)
            {
                return;
            }
            if (filled)
            {
                this.ChatElements.RemoveAt(i);
            }
            else
            {
                this.ChatElements[i] = ToChatElement(notif);
            }
        }

        /// <summary>
        /// Puts the elements in the order they were sent, oldest first; elements sent in the same
        /// second keep their order.
        /// </summary>
        public void ReloadAndSortMessages()
        {
            this.ChatElements = this.ChatElements.OrderBy(element => element.TimeSent).ToList();
        }

        private static SubscribeResponseText ToChatElement(SquadNotificationEntity notif)
        {
            SubscribeResponseText element = new SubscribeResponseText();
            element.ChatID = notif.NotifID;
            // A troop request or shared battle shows its own message; any other notice says what happened.
            bool ownMessage = (notif.Type == MessageType.TroopRequest || notif.Type == MessageType.ShareBattle) && !string.IsNullOrEmpty(notif.Message);
            element.Message = ownMessage ? notif.Message : Service.Get<Lang>().Get("SQUAD_NOTICE_" + notif.Type.ToString().ToUpperInvariant(), notif.PlayerName);
            element.Layout = notif.Type;
            element.UserId = notif.PlayerID;
            element.UserName = notif.PlayerName;
            element.TimeSent = notif.TimeSent;
            return element;
        }
    }
}
