/*
 * Sends and receives user-to-user notices through squad chat. SendSystemNotif packs an object key,
 * a location, a user name and a type into a prefixed JSON chat message. It publishes that message
 * through ChatServicesManager. CreateNotifObjects takes notices that have been received and, as
 * written, only logs each one.
 */
using StaRTS.Chat.Responses;
using StaRTS.Utils.Core;
using StaRTS.Utils.Diagnostics;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StaRTS.Chat.Utils
{
    internal class U2UNotificationHandler
    {
        public const string BALL_TEST_MESSAGE = "ball";
        private const string BASE_MSG_STRING = "system.u2u__";

        /// <summary>
        /// Registers itself as the U2UNotificationHandler service.
        /// </summary>
        public U2UNotificationHandler()
        {
            Service.Set<U2UNotificationHandler>(this);
        }

        public void SendSystemNotif(string objectKey, string userName, Vector3 location, string type)
        {
            if (string.IsNullOrEmpty(objectKey))
            {
                // A null or empty key is sent as "ball".
                objectKey = BALL_TEST_MESSAGE;
            }
            // Convert.ToString uses the current culture, so the decimal separator in each
            // coordinate follows the device settings.
            string y = Convert.ToString(location.y);
            string x = Convert.ToString(location.x);
            string z = Convert.ToString(location.z);
            // Builds a JSON object (literal braces escaped as {{ }}); the post escapes it for the URL.
            // The location is x, y and z joined by "x", so (1, 2, 3) gives "1x2x3". The type value
            // is not quoted, so it must already be valid JSON. userName is inserted as given.
            string message = string.Format("{0}{{\"{1}\":\"{2}\",\"{3}\":\"{4}\",\"{5}\":\"{6}\",\"{7}\":{8}}}", new object[]
            {
                U2UNotificationHandler.BASE_MSG_STRING,
                "ok",
                objectKey,
                "loc",
                x + "x" + y + "x" + z,
                "us",
                userName,
                "ty",
                type
            });
            Service.Get<ChatServicesManager>().PublishChatMessage(message);
        }

        public void CreateNotifObjects(List<UserToUserResponse> notifChatList)
        {
            // An empty list logs nothing.
            if (notifChatList.Count > 0)
            {
                foreach (UserToUserResponse notice in notifChatList)
                {
                    // An exception while building the log line for one notice is logged as an
                    // error, and the loop moves on to the next notice.
                    try
                    {
                        Service.Get<Logger>().Debug(string.Concat(new object[]
                        {
                            "Create Notif : ",
                            notice.ObjectKey,
                            " : ",
                            notice.UserName,
                            " : ",
                            notice.Location,
                            " : ",
                            notice.Timestamp,
                            " : ",
                            notice.Type
                        }));
                    }
                    catch (Exception)
                    {
                        Service.Get<Logger>().Error("Error while trying to create system / user 2 user notification");
                    }
                }
            }
        }
    }
}
