/*
 * Keeps a list of observers for each event id, in registration order. SendEvent passes the id and
 * cookie to each observer in turn until one returns Eaten.
 */
using StaRTS.Utils.Core;
using System.Collections.Generic;

namespace StaRTS.Main.Utils.Events
{
    /// <summary>
    /// Hands each event to its observers in the order they registered, until one eats it.
    /// </summary>
    public class EventManager
    {
        private readonly Dictionary<EventId, List<IEventObserver>> observers = new Dictionary<EventId, List<IEventObserver>>();

        public EventManager()
        {
            // Constructing the manager registers it with Service under EventManager.
            Service.Set<EventManager>(this);
        }

        public void RegisterObserver(IEventObserver observer, EventId id, EventPriority priority)
        {
            List<IEventObserver> list;
            if (!this.observers.TryGetValue(id, out list))
            {
                list = new List<IEventObserver>();
                this.observers[id] = list;
            }
            // The Contains check keeps duplicates out, so an observer is called at most once per
            // event.
            if (!list.Contains(observer))
            {
                list.Add(observer);
            }
        }

        public void UnregisterObserver(IEventObserver observer, EventId id)
        {
            List<IEventObserver> list;
            if (this.observers.TryGetValue(id, out list))
            {
                // Removing an observer that is not in the list, or using an id with no list,
                // leaves everything unchanged.
                list.Remove(observer);
            }
        }

        public void SendEvent(EventId id, object cookie)
        {
            List<IEventObserver> list;
            if (!this.observers.TryGetValue(id, out list))
            {
                // An id that nobody has registered for returns without calling anyone.
                return;
            }
            // Observers may register or unregister while the event is handed on.
            foreach (IEventObserver observer in list.ToArray())
            {
                if (observer.OnEvent(id, cookie) == EatResponse.Eaten)
                {
                    // Observers later in the list never see an event that has been eaten.
                    break;
                }
            }
        }
    }
}
