// Stand-in for the Unity engine's Object: the base of game objects and components (not the engine's code).
namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                obj.OnDestroyed();
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)original.Clone();
        }

        internal virtual Object Clone()
        {
            return (Object)this.MemberwiseClone();
        }

        internal virtual void OnDestroyed()
        {
        }
    }
}
