// Stand-in for the Unity engine's textures: blank images that only count the material passes blitted into them.
namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
        }

        /// <summary>How many material passes the image has been through since it was rendered.</summary>
        public int Passes { get; internal set; }

        public void DiscardContents()
        {
            this.Passes = 0;
        }
    }
}
