// Stand-in for the Unity engine's Debug log: writes each entry to the console and hands it to the log callback.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(Console.Out, string.Empty, message, LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Write(Console.Out, "Warning: ", message, LogType.Warning);
        }

        public static void LogError(object message)
        {
            Write(Console.Error, "Error: ", message, LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Write(Console.Error, "Exception: ", exception, LogType.Exception);
        }

        private static void Write(System.IO.TextWriter writer, string prefix, object message, LogType type)
        {
            writer.WriteLine(prefix + message);
            Application.OnLog(Convert.ToString(message), Environment.StackTrace, type);
        }
    }
}
