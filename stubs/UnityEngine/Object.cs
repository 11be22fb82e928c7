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

        internal virtual void OnDestroyed()
        {
        }
    }
}
