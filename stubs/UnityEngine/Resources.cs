// Stand-in for the Unity engine's resource loading: reads the Resources folder beside the program.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>
        /// Loads Resources/&lt;path&gt;.* as text, or gives null when no such file exists. A GameObject
        /// is read from a layout: a JSON tree of nodes {"name", "ui": NGUI component, "active", "children"};
        /// "group" puts a toggle in a radio group.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
            string[] found = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
            if (found.Length == 0)
            {
                return null;
            }
            if (typeof(T) == typeof(GameObject))
            {
                using (JsonDocument layout = JsonDocument.Parse(File.ReadAllText(found[0])))
                {
                    return (T)(Object)Build(layout.RootElement, null);
                }
            }
            TextAsset asset = new TextAsset();
            asset.name = Path.GetFileName(path);
            asset.text = File.ReadAllText(found[0]);
            return (T)(Object)asset;
        }

        private static GameObject Build(JsonElement node, Transform parent)
        {
            GameObject gameObject = new GameObject(node.GetProperty("name").GetString());
            gameObject.transform.parent = parent;
            JsonElement value;
            if (node.TryGetProperty("ui", out value))
            {
                gameObject.AddComponent(typeof(GameObject).Assembly.GetType(value.GetString(), true));
            }
            if (node.TryGetProperty("group", out value))
            {
                gameObject.GetComponent<UIToggle>().group = value.GetInt32();
            }
            if (node.TryGetProperty("active", out value))
            {
                gameObject.SetActive(value.GetBoolean());
            }
            if (node.TryGetProperty("children", out value))
            {
                foreach (JsonElement child in value.EnumerateArray())
                {
                    Build(child, gameObject.transform);
                }
            }
            return gameObject;
        }
    }
}
