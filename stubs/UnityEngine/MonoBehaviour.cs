// Stand-in for the Unity engine's MonoBehaviour: a script component run by the player loop, hosting coroutines.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool Started { get; set; }

        internal bool Removed { get; private set; }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return PlayerLoop.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            PlayerLoop.StopCoroutines(this, routine);
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.StopCoroutines(this, null);
        }

        internal override void OnRemoved()
        {
            this.Removed = true;
            this.StopAllCoroutines();
        }
    }
}
