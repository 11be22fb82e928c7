using StaRTS.Utils.Core;
using System.Collections.Generic;

namespace StaRTS.Utils.Scheduling
{
    /// <summary>
    /// Timers on view time. Ids start at 1, so 0 always means "no timer". A repeating timer fires
    /// every delay seconds until it is killed; any other fires once.
    /// </summary>
    public class ViewTimerManager : IViewFrameTimeObserver
    {
        private class ViewTimer
        {
            public uint Id;
            public float Delay;
            public float TimeLeft;
            public bool Repeat;
            public TimerDelegate Callback;
            public object Cookie;
        }

        private readonly List<ViewTimer> timers = new List<ViewTimer>();
        private uint nextId = 1u;

        public ViewTimerManager()
        {
            Service.Set<ViewTimerManager>(this);
            Service.Get<ViewTimeEngine>().RegisterFrameTimeObserver(this);
        }

        public uint CreateViewTimer(float delay, bool repeat, TimerDelegate callback, object cookie)
        {
            ViewTimer timer = new ViewTimer { Id = this.nextId++, Delay = delay, TimeLeft = delay, Repeat = repeat, Callback = callback, Cookie = cookie };
            this.timers.Add(timer);
            return timer.Id;
        }

        public void KillViewTimer(uint id)
        {
            this.timers.RemoveAll(t => t.Id == id);
        }

        public void OnViewFrameTime(float dt)
        {
            // A callback may create or kill timers, itself included.
            foreach (ViewTimer timer in this.timers.ToArray())
            {
                timer.TimeLeft -= dt;
                if (timer.TimeLeft > 0f || !this.timers.Contains(timer))
                {
                    continue;
                }
                if (timer.Repeat)
                {
                    timer.TimeLeft += timer.Delay;
                }
                else
                {
                    this.timers.Remove(timer);
                }
                timer.Callback(timer.Id, timer.Cookie);
            }
        }
    }
}
