// Stand-in for Unity's Material: a shader and named colours and texture scales.
// Not Unity's code; see README.md.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Shader shader;

        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        private readonly Dictionary<string, Vector2> textureScales = new Dictionary<string, Vector2>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "Material";
            colors["_Color"] = Color.white;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            textureScales = new Dictionary<string, Vector2>(source.textureScales);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale("_MainTex"); }
            set { SetTextureScale("_MainTex", value); }
        }

        public bool HasProperty(string propertyName)
        {
            // Here _MainTex always counts as present and _Color is set for any shader, while Unity
            // answers from the shader's own properties.
            return colors.ContainsKey(propertyName) || textureScales.ContainsKey(propertyName) || propertyName == "_MainTex";
        }

        public Color GetColor(string propertyName)
        {
            return colors.TryGetValue(propertyName, out Color c) ? c : Color.clear;
        }

        public void SetColor(string propertyName, Color value)
        {
            colors[propertyName] = value;
        }

        public Vector2 GetTextureScale(string propertyName)
        {
            return textureScales.TryGetValue(propertyName, out Vector2 s) ? s : Vector2.one;
        }

        public void SetTextureScale(string propertyName, Vector2 scale)
        {
            textureScales[propertyName] = scale;
        }
    }
}
