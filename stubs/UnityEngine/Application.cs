// Stand-in for the Unity engine's Application: the log callback hook, and opening a URL (written to the log).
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

        /// <summary>There is no browser here: the URL is written to the log.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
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
