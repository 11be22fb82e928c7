using System;
using System.Collections.Generic;

namespace StaRTS.Chat.Responses
{
    /// <summary>
    /// One received player-to-player notice, read from the JSON object after the "system.u2u__"
    /// prefix of a chat message: ok (object key), us (user name), loc (location) and ty (type).
    /// </summary>
    public class UserToUserResponse
    {
        public string ObjectKey { get; private set; }

        public string UserName { get; private set; }

        public string Location { get; private set; }

        /// <summary>
        /// The time of the chat message that carried the notice.
        /// </summary>
        public uint Timestamp { get; set; }

        public string Type { get; private set; }

        public void FromDict(Dictionary<string, object> dict)
        {
            this.ObjectKey = Convert.ToString(dict["ok"]);
            this.UserName = Convert.ToString(dict["us"]);
            this.Location = Convert.ToString(dict["loc"]);
            this.Type = Convert.ToString(dict["ty"]);
        }
    }
}
