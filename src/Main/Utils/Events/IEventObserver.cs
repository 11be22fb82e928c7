/*
 * EventManager calls OnEvent; returning Eaten stops later observers.
 */
namespace StaRTS.Main.Utils.Events
{
    public interface IEventObserver
    {
        EatResponse OnEvent(EventId id, object cookie);
    }
}
