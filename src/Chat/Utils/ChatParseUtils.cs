/*
 * Turns raw chat server output into response objects: ParseServerChats splits a body of
 * back-to-back JSON objects into SubscribeResponse items, and ParseServerTextChat parses the JSON
 * held in one item's Text into a SubscribeResponseText.
 */
using StaRTS.Chat.Responses;
using StaRTS.Utils.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StaRTS.Chat.Utils
{
    public class ChatParseUtils
    {
        public static List<SubscribeResponse> ParseServerChats(WWW www)
        {
            string text = www.text;
            // The body holds JSON objects with nothing between them; inserting commas and adding
            // brackets makes one array, so {"a":1}{"b":2} becomes [{"a":1},{"b":2}].
            text = text.Replace("}{", "},{");
            text = "[" + text + "]";
            List<SubscribeResponse> responses = new List<SubscribeResponse>();
            if (text != string.Empty)
            {
                List<object> records = new JsonParser(text)
                    .Parse() as List<object>;
                for (int i = 0; i < records.Count; i++)
                {
                    Dictionary<string, object> dict = records[i] as Dictionary<string, object>;
                    SubscribeResponse item = new SubscribeResponse();
                    item.FromDict(dict);
                    responses.Add(item);
                }
            }
            return responses;
        }

        public static SubscribeResponseText ParseServerTextChat(SubscribeResponse response)
        {
            return ParseServerTextChat(response, false);
        }

        /// <summary>
        /// Returns null when the response has no Text. The Text JSON must have a "message" key, or
        /// the dictionary indexer throws; the chat ID is taken from the outer response.
        /// </summary>
        public static SubscribeResponseText ParseServerTextChat(SubscribeResponse response, bool ignoreNotifs)
        {
            if (response.Text != null)
            {
                Dictionary<string, object> chatDict = new JsonParser(response.Text)
                    .Parse() as Dictionary<string, object>;
                SubscribeResponseText chat = new SubscribeResponseText();
                chat.FromDict(chatDict);
                chat.Message = Convert.ToString(chatDict["message"]);
                chat.ChatID = response.Id;
                return chat;
            }
            return null;
        }
    }
}
