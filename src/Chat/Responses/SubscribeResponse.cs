using System;
using System.Collections.Generic;

namespace StaRTS.Chat.Responses
{
    /// <summary>
    /// One record of a chat fetch: its id and its text, which holds the chat message as a JSON
    /// object.
    /// </summary>
    public class SubscribeResponse
    {
        public string Id { get; private set; }

        public string Text { get; private set; }

        public void FromDict(Dictionary<string, object> dict)
        {
            this.Id = Convert.ToString(dict["id"]);
            this.Text = dict.ContainsKey("text") ? dict["text"] as string : null;
        }
    }
}
