// Stand-in for the Unity engine's player loop: Awake on add, Start on the first frame, Update each frame, then coroutines.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private const BindingFlags MessageFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal static void Add(MonoBehaviour behaviour)
        {
            behaviours.Add(behaviour);
            SendMessage(behaviour, "Awake");
        }

        /// <summary>Runs one frame that advances the clock by deltaTime seconds.</summary>
        public static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            behaviours.RemoveAll(b => b.Removed || b.gameObject.Destroyed);
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.Removed || !behaviour.enabled || !behaviour.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (!behaviour.Started)
                {
                    behaviour.Started = true;
                    SendMessage(behaviour, "Start");
                }
                SendMessage(behaviour, "Update");
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                coroutine.Step();
            }
            coroutines.RemoveAll(c => c.Done);
            Camera.RenderAll();
        }

        /// <summary>Runs frames in real time, at about frameRate a second, until the token is cancelled.</summary>
        public static void Run(int frameRate, CancellationToken token)
        {
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            double last = 0.0;
            while (!token.IsCancellationRequested)
            {
                double now = clock.Elapsed.TotalSeconds;
                RunFrame((float)(now - last));
                last = now;
                token.WaitHandle.WaitOne(1000 / frameRate);
            }
        }

        /// <summary>Forgets every behaviour and coroutine, as when the player quits.</summary>
        public static void Reset()
        {
            behaviours.Clear();
            coroutines.Clear();
            Camera.Reset();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(owner, routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine coroutine in coroutines)
            {
                if (coroutine.Owner == owner && (routine == null || coroutine.Routine == routine))
                {
                    coroutine.Done = true;
                }
            }
        }

        /// <summary>Calls the behaviour's method of that name taking as many arguments, if it has one.</summary>
        internal static void SendMessage(MonoBehaviour behaviour, string message, params object[] args)
        {
            foreach (MethodInfo method in behaviour.GetType().GetMethods(MessageFlags))
            {
                if (method.Name == message && method.GetParameters().Length == args.Length)
                {
                    method.Invoke(behaviour, args);
                    return;
                }
            }
        }
    }
}
