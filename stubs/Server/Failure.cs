// Stand-in for the game server: the failure of one action, with the status its reply entry carries.
using System;
using System.Text.Json.Nodes;

namespace StandIn
{
    /// <summary>Ends an action with a non-zero status.</summary>
    public class Failure : Exception
    {
        public Failure(uint status)
        {
            this.Status = status;
        }

        /// <summary>Ends an action with a non-zero status and a result that tells the failure's details.</summary>
        public Failure(uint status, JsonNode result) : this(status)
        {
            this.Result = result;
        }

        public uint Status { get; private set; }

        public JsonNode Result { get; private set; }
    }
}
