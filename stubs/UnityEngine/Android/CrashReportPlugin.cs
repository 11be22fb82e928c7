// Stand-in for the crash-report Android plug-in (an outside service, not rebuilt): keeps the user name and metadata it is given and writes each handled exception with them to the log.
using System.Collections.Generic;

namespace UnityEngine
{
    public class CrashReportPlugin
    {
        private static readonly CrashReportPlugin instance = new CrashReportPlugin();

        public static string UserName { get; private set; }

        public static Dictionary<string, string> MetaData { get; private set; }

        public static List<string> Reports { get; private set; }

        public object Context { get; private set; }

        public static CrashReportPlugin getInstance()
        {
            return instance;
        }

        public void SetContext(object context)
        {
            this.Context = context;
        }

        /// <summary>Starts a new reporting session: no user, no metadata, no reports yet.</summary>
        public void Init(string appId)
        {
            UserName = null;
            MetaData = new Dictionary<string, string>();
            Reports = new List<string>();
        }

        public static void SetUserName(string userName)
        {
            UserName = userName;
        }

        public static void SetMetaData(string[] keys, string[] values)
        {
            for (int i = 0; i < keys.Length; i++)
            {
                MetaData[keys[i]] = values[i];
            }
        }

        public static void LogHandledException(string source, string message, string stackTrace)
        {
            string report = "Crash report (user " + UserName + "; " + string.Join(", ", MetaData) + "): " + source + ": " + message;
            Reports.Add(report);
            Debug.Log(report);
        }
    }
}
