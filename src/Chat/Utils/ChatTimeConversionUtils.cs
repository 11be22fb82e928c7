using System;

namespace StaRTS.Chat.Utils
{
    public static class ChatTimeConversionUtils
    {
        /// <summary>
        /// Now, in seconds since 1970-01-01 UTC.
        /// </summary>
        public static uint ConvertToUnixTimestamp()
        {
            return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
