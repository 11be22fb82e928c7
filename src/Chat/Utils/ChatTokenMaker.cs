using System;
using System.Security.Cryptography;
using System.Text;

namespace StaRTS.Chat.Utils
{
    /// <summary>
    /// Signs session text for the chat service.
    /// </summary>
    public static class ChatTokenMaker
    {
        /// <summary>
        /// Gives the URL-safe token "text.signature": the session text and its HMAC-SHA256 under
        /// the secret, each in URL-safe Base64.
        /// </summary>
        public static string GetSessionString(string sessionText, string secret)
        {
            byte[] text = Encoding.UTF8.GetBytes(sessionText);
            byte[] signature = HMACSHA256.HashData(Encoding.UTF8.GetBytes(secret), text);
            return ToUrlBase64(text) + "." + ToUrlBase64(signature);
        }

        private static string ToUrlBase64(byte[] data)
        {
            return Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }
}
