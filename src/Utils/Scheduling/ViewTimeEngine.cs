using StaRTS.Utils.Core;
using System.Collections.Generic;

namespace StaRTS.Utils.Scheduling
{
    /// <summary>
    /// View time, advanced once a frame. Frame observers are called every frame; a clock observer
    /// is called each time its interval has passed, with the time since its last call.
    /// </summary>
    public class ViewTimeEngine
    {
        private class ClockObserver
        {
            public IViewClockTimeObserver Observer;
            public float Interval;
            public float Elapsed;
        }

        private readonly List<IViewFrameTimeObserver> frameObservers = new List<IViewFrameTimeObserver>();
        private readonly List<ClockObserver> clockObservers = new List<ClockObserver>();

        public ViewTimeEngine()
        {
            Service.Set<ViewTimeEngine>(this);
        }

        public void RegisterFrameTimeObserver(IViewFrameTimeObserver observer)
        {
            if (!this.frameObservers.Contains(observer))
            {
                this.frameObservers.Add(observer);
            }
        }

        public void UnregisterFrameTimeObserver(IViewFrameTimeObserver observer)
        {
            this.frameObservers.Remove(observer);
        }

        public void RegisterClockTimeObserver(IViewClockTimeObserver observer, float interval)
        {
            if (this.clockObservers.Find(c => c.Observer == observer) == null)
            {
                this.clockObservers.Add(new ClockObserver { Observer = observer, Interval = interval });
            }
        }

        public void UnregisterClockTimeObserver(IViewClockTimeObserver observer)
        {
            this.clockObservers.RemoveAll(c => c.Observer == observer);
        }

        public void OnUpdate(float dt)
        {
            foreach (IViewFrameTimeObserver observer in this.frameObservers.ToArray())
            {
                if (this.frameObservers.Contains(observer))
                {
                    observer.OnViewFrameTime(dt);
                }
            }
            foreach (ClockObserver clock in this.clockObservers.ToArray())
            {
                clock.Elapsed += dt;
                if (clock.Elapsed >= clock.Interval && this.clockObservers.Contains(clock))
                {
                    float elapsed = clock.Elapsed;
                    clock.Elapsed = 0f;
                    clock.Observer.OnViewClockTime(elapsed);
                }
            }
        }
    }
}
