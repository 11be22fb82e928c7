using StaRTS.Chat.Consts;
using StaRTS.Utils.Json;

namespace StaRTS.Chat.Utils
{
    /// <summary>
    /// What a chat session grants: a player in one channel until an expiry time. ToString gives the
    /// JSON text that ChatTokenMaker signs.
    /// </summary>
    public class SignedChatSession
    {
        private string playerId;
        private string channelId;
        private string language;
        private string playerName;
        private string expires;
        private ChatType channel;

        public SignedChatSession(string playerId, string channelId, string language, string playerName, string expires, ChatType channel)
        {
            this.playerId = playerId;
            this.channelId = channelId;
            this.language = language;
            this.playerName = playerName;
            this.expires = expires;
            this.channel = channel;
        }

        public override string ToString()
        {
            return Serializer.Start().AddString("playerId", this.playerId).AddString("channelId", this.channelId).AddString("language", this.language).AddString("playerName", this.playerName).AddString("expires", this.expires).AddString("channel", this.channel.ToString()).End().ToString();
        }
    }
}
