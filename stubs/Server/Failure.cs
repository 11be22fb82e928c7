// Stand-in for the game server: the failure of one action, with the status its reply entry carries.
using System;

namespace StandIn
{
    /// <summary>Ends an action with a non-zero status.</summary>
    public class Failure : Exception
    {
        public Failure(uint status)
        {
            this.Status = status;
        }

        public uint Status { get; private set; }
    }
}
