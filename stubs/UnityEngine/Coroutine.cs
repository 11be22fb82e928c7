// Stand-in for the Unity engine's coroutines: Coroutine, YieldInstruction, WaitForSeconds and CustomYieldInstruction.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingOn;

        internal MonoBehaviour Owner { get; private set; }

        internal IEnumerator Routine { get; private set; }

        internal bool Done { get; set; }

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.Owner = owner;
            this.Routine = routine;
            this.stack.Push(routine);
        }

        /// <summary>Runs the coroutine until it yields something that is not ready yet, or ends.</summary>
        internal void Step()
        {
            while (!this.Done && this.IsReady())
            {
                this.waitingOn = null;
                IEnumerator top = this.stack.Peek();
                if (!top.MoveNext())
                {
                    this.stack.Pop();
                    this.Done = this.stack.Count == 0;
                    continue;
                }
                object current = top.Current;
                IEnumerator nested = current as IEnumerator;
                if (nested != null)
                {
                    this.stack.Push(nested);
                    continue;
                }
                WaitForSeconds wait = current as WaitForSeconds;
                this.waitingOn = wait != null ? (object)(Time.time + wait.Seconds) : current;
                // Anything else, null included, resumes on the next frame.
                return;
            }
        }

        private bool IsReady()
        {
            if (this.waitingOn is float)
            {
                return Time.time >= (float)this.waitingOn;
            }
            CustomYieldInstruction custom = this.waitingOn as CustomYieldInstruction;
            if (custom != null)
            {
                return !custom.keepWaiting;
            }
            Coroutine other = this.waitingOn as Coroutine;
            return other == null || other.Done;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float Seconds { get; private set; }

        public WaitForSeconds(float seconds)
        {
            this.Seconds = seconds;
        }
    }

    /// <summary>A yield that holds the coroutine while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction
    {
        /// <summary>
        /// Unlike Unity's CustomYieldInstruction, this class is not an IEnumerator, so Step reads
        /// keepWaiting itself through IsReady on each step.
        /// </summary>
        public abstract bool keepWaiting { get; }
    }
}
