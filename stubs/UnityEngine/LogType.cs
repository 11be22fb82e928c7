// Stand-in for the Unity engine's LogType: the severity of a log entry.
namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }
}
