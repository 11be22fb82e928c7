// Stand-in for the Unity engine's resource loading: reads the Resources folder beside the program.
using System;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>Loads Resources/&lt;path&gt;.* as text, or gives null when no such file exists.</summary>
        public static T Load<T>(string path) where T : TextAsset, new()
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
            string[] found = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
            if (found.Length == 0)
            {
                return null;
            }
            T asset = new T();
            asset.name = Path.GetFileName(path);
            asset.text = File.ReadAllText(found[0]);
            return asset;
        }
    }
}
