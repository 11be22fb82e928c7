using StaRTS.Chat.Responses;
using StaRTS.Utils.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StaRTS.Chat.Utils
{
    public class ChatParseUtils
    {
        public ChatParseUtils()
        {
        }

        /// <summary>
        /// The server sends JSON objects back to back with no separator. Inserting commas and
        /// wrapping the text in brackets makes one array, so {"a":1}{"b":2} becomes
        /// [{"a":1},{"b":2}]. Each object becomes one SubscribeResponse, in order.
        /// </summary>
        public static List<SubscribeResponse> ParseServerChats(WWW www)
        {
            string text = www.text;
            text = text.Replace("}{", "},{");
            text = "[" + text + "]";
            List<SubscribeResponse> list = new List<SubscribeResponse>();
            if (text != string.Empty)
            {
                object obj = new JsonParser(text)
                    .Parse();
                List<object> list2 = obj as List<object>;
                for (int i = 0; i < list2.Count; i++)
                {
                    Dictionary<string, object> dict = list2[i] as Dictionary<string, object>;
                    SubscribeResponse item = new SubscribeResponse();
                    item.FromDict(dict);
                    list.Add(item);
                }
            }
            return list;
        }

        public static SubscribeResponseText ParseServerTextChat(SubscribeResponse response)
        {
            return ParseServerTextChat(response, false);
        }

        /// <summary>
        /// Text holds a JSON object inside a string, and a null Text returns null. The object must
        /// have a "message" key, which is read separately from FromDict.
        /// </summary>
        public static SubscribeResponseText ParseServerTextChat(SubscribeResponse response, bool ignoreNotifs)
        {
            if (response.Text != null)
            {
                object obj = new JsonParser(response.Text)
                    .Parse();
                Dictionary<string, object> dictionary = obj as Dictionary<string, object>;
                SubscribeResponseText subscribeResponseText = new SubscribeResponseText();
                subscribeResponseText.FromDict(dictionary);
                subscribeResponseText.Message = Convert.ToString(dictionary["message"]);
                subscribeResponseText.ChatID = response.Id;
                return subscribeResponseText;
            }
            return null;
        }
    }
}
