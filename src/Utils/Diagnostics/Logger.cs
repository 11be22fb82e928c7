using StaRTS.Utils.Core;

namespace StaRTS.Utils.Diagnostics
{
    /// <summary>
    /// Writes the game's log lines to the engine's log.
    /// </summary>
    public class Logger
    {
        public Logger()
        {
            Service.Set<Logger>(this);
        }

        public void Debug(string message)
        {
            UnityEngine.Debug.Log(message);
        }

        public void Warn(string message)
        {
            UnityEngine.Debug.LogWarning(message);
        }

        public void Error(string message)
        {
            UnityEngine.Debug.LogError(message);
        }

        public void ErrorFormat(string format, params object[] args)
        {
            this.Error(string.Format(format, args));
        }
    }
}
