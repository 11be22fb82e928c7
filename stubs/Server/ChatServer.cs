// Stand-in for the chat server: sessions signed with the chat secret, each channel's messages in memory, long polls and reports.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace StandIn
{
    /// <summary>
    /// Every request carries session=text.signature (URL-safe Base64 of the session JSON and of
    /// its HMAC-SHA256); a bad signature or a past "expires" is refused with 403.
    /// getChannel answers {"channelId","longPullUrl"}; postMessage adds message to the session's
    /// channel; reportUser records message and reported_user_id; the long-poll URL answers with the
    /// channel's messages the player has not had yet, as {"id","text"} objects back to back, text
    /// holding {"message","userId","name","timestamp"}.
    /// </summary>
    public class ChatServer
    {
        public const string Path = "/chat/v1/starts/";
        private const string Secret = "<chat-session-secret>";
        private const int Refused = 403;
        private readonly Dictionary<string, List<string>> channels = new Dictionary<string, List<string>>();
        private readonly Dictionary<string, int> had = new Dictionary<string, int>();

        public ChatServer(GameServer server)
        {
            server.Routes[Path + "getChannel"] = this.GetChannel;
            server.Routes[Path + "postMessage"] = this.PostMessage;
            server.Routes[Path + "reportUser"] = this.ReportUser;
            server.Routes[Path + "longPull"] = this.LongPull;
        }

        /// <summary>The reports received, each {"playerId","reportedUserId","message"}.</summary>
        public List<JsonObject> Reports { get; } = new List<JsonObject>();

        private string GetChannel(HttpListenerRequest request, string body)
        {
            JsonObject session = Session(request);
            string url = request.Url.GetLeftPart(UriPartial.Authority) + Path + "longPull?session=" + request.QueryString["session"];
            return new JsonObject { ["channelId"] = (string)session["channelId"], ["longPullUrl"] = url }.ToJsonString();
        }

        private string PostMessage(HttpListenerRequest request, string body)
        {
            JsonObject session = Session(request);
            JsonObject text = new JsonObject
            {
                ["message"] = request.QueryString["message"],
                ["userId"] = (string)session["playerId"],
                ["name"] = (string)session["playerName"],
                ["timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds()
            };
            lock (this.channels)
            {
                List<string> messages = this.Channel((string)session["channelId"]);
                messages.Add(new JsonObject { ["id"] = messages.Count + 1, ["text"] = text.ToJsonString() }.ToJsonString());
            }
            return string.Empty;
        }

        private string ReportUser(HttpListenerRequest request, string body)
        {
            JsonObject session = Session(request);
            lock (this.Reports)
            {
                this.Reports.Add(new JsonObject { ["playerId"] = (string)session["playerId"], ["reportedUserId"] = request.QueryString["reported_user_id"], ["message"] = request.QueryString["message"] });
            }
            return string.Empty;
        }

        private string LongPull(HttpListenerRequest request, string body)
        {
            JsonObject session = Session(request);
            string reader = (string)session["channelId"] + "/" + (string)session["playerId"];
            lock (this.channels)
            {
                List<string> messages = this.Channel((string)session["channelId"]);
                int from;
                this.had.TryGetValue(reader, out from);
                this.had[reader] = messages.Count;
                return string.Concat(messages.Skip(from));
            }
        }

        private List<string> Channel(string id)
        {
            List<string> messages;
            if (!this.channels.TryGetValue(id, out messages))
            {
                messages = new List<string>();
                this.channels[id] = messages;
            }
            return messages;
        }

        /// <summary>The session the request carries, or a 403 failure.</summary>
        private static JsonObject Session(HttpListenerRequest request)
        {
            string[] parts = (request.QueryString["session"] ?? string.Empty).Split('.');
            byte[] text = parts.Length == 2 ? FromUrlBase64(parts[0]) : null;
            if (text == null || !CryptographicOperations.FixedTimeEquals(FromUrlBase64(parts[1]) ?? new byte[0], HMACSHA256.HashData(Encoding.UTF8.GetBytes(Secret), text)))
            {
                throw new Failure(Refused);
            }
            JsonObject session = JsonNode.Parse(text).AsObject();
            if (long.Parse((string)session["expires"]) < DateTimeOffset.UtcNow.ToUnixTimeSeconds())
            {
                throw new Failure(Refused);
            }
            return session;
        }

        private static byte[] FromUrlBase64(string text)
        {
            string base64 = text.Replace('-', '+').Replace('_', '/');
            try
            {
                return Convert.FromBase64String(base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '='));
            }
            catch (FormatException)
            {
                return null;
            }
        }
    }
}
