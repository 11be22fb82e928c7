// Stand-in for the Unity engine's Graphics.Blit: copies what it is given and counts the material passes (nothing is drawn).
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(RenderTexture source, RenderTexture dest)
        {
            if (dest != null)
            {
                dest.Passes = source.Passes;
            }
        }

        public static void Blit(RenderTexture source, RenderTexture dest, Material material)
        {
            if (dest != null)
            {
                dest.Passes = source.Passes + 1;
            }
        }
    }
}
