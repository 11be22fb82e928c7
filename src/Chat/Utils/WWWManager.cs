using System.Collections.Generic;
using UnityEngine;

namespace StaRTS.Chat.Utils
{
    /// <summary>
    /// The chat requests in flight.
    /// </summary>
    public static class WWWManager
    {
        private static List<WWW> requests = new List<WWW>();

        public static void Add(WWW www)
        {
            requests.Add(www);
        }

        /// <summary>
        /// False when the request is no longer tracked.
        /// </summary>
        public static bool Remove(WWW www)
        {
            return requests.Remove(www);
        }
    }
}
