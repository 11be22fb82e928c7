// Stand-in for the Unity engine's Component and Behaviour: parts attached to a GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return this.gameObject.transform; }
        }

        public T GetComponent<T>() where T : class
        {
            return this.gameObject.GetComponent<T>();
        }

        internal virtual void OnRemoved()
        {
        }

        internal override void OnDestroyed()
        {
            this.OnRemoved();
            this.gameObject.Detach(this);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Unlike Unity, setting it sends no OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }
}
