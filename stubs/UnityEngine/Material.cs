// Stand-in for the Unity engine's Material and Shader: a named shader with its float properties and main texture.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            // This always gives a shader; Unity's Shader.Find returns null for an unknown name.
            Shader shader = new Shader();
            shader.name = name;
            return shader;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; private set; }

        public Texture mainTexture { get; set; }

        public void SetFloat(string propertyName, float value)
        {
            this.floats[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            float value;
            return this.floats.TryGetValue(propertyName, out value) ? value : 0f;
        }
    }
}
