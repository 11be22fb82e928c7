// Stand-in for the Unity engine's Camera: a component with its drawing order; nothing is rendered.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float depth;
    }
}
