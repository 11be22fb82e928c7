// Stand-in for the Unity engine's Application: the log callback hook.
namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static LogCallback logCallback;

        public static void RegisterLogCallback(LogCallback handler)
        {
            logCallback = handler;
        }

        internal static void OnLog(string condition, string stackTrace, LogType type)
        {
            if (logCallback != null)
            {
                logCallback(condition, stackTrace, type);
            }
        }
    }
}
