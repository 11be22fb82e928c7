/*
 * The one priority value that RegisterObserver accepts with a registration.
 */
namespace StaRTS.Main.Utils.Events
{
    public enum EventPriority
    {
        Default
    }
}
