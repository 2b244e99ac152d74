// Stand-in for UnityEngine.Material (Unity rendering): named colour properties kept for the code to read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        // The renderer that made this material as its own instance (see Renderer.material).
        internal Renderer instanceOwner;

        public Material(Shader shader) { name = shader != null ? shader.name : ""; }

        internal Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        // An unset property reads as (0,0,0,0).
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : new Color(0, 0, 0, 0);
        public void SetColor(string name, Color value) { colors[name] = value; }
        public void SetInt(string name, int value) { }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        Shader() { }

        // Any name gives a shader of that name (the shader code is not here).
        public static Shader Find(string name) => new Shader { name = name };

        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
                return id;
            }
        }

        public static void SetGlobalMatrix(int nameID, Matrix4x4 value) { }
        public static void SetGlobalVector(int nameID, Vector4 value) { }
    }
}
