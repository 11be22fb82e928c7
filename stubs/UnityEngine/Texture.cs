// Stand-in for the Unity engine's Texture: an image known by its name; its pixels are art, left blank.
namespace UnityEngine
{
    public class Texture : Object
    {
    }
}
