// Stand-in for the Unity engine's Screen: the image that image effects drew to the screen this frame.
namespace UnityEngine
{
    public static class Screen
    {
        public static RenderTexture image { get; internal set; }
    }
}
