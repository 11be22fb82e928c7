using StaRTS.Chat.Consts;
using System;
using System.Collections.Generic;

namespace StaRTS.Chat.Responses
{
    /// <summary>
    /// One element of the squad chat feed: a chat message (Layout Chat) or a squad notification
    /// (Layout its type), with its sender and the Unix time it was sent.
    /// </summary>
    public class SubscribeResponseText
    {
        public string Message { get; set; }

        public string ChatID { get; set; }

        public MessageType Layout { get; set; }

        public string UserId { get; set; }

        public string UserName { get; set; }

        public uint TimeSent { get; set; }

        /// <summary>
        /// Reads the sender and the time; the message itself is read by the caller.
        /// </summary>
        public void FromDict(Dictionary<string, object> dict)
        {
            this.UserId = Convert.ToString(dict["userId"]);
            this.UserName = Convert.ToString(dict["name"]);
            this.TimeSent = Convert.ToUInt32(dict["timestamp"]);
        }
    }
}
