// Stands in for UnityEngine.Material: a shader and the property values set on it (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        // A property exists once it holds a value (set here, or copied from another material).
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? string.Empty : shader.name;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (KeyValuePair<string, object> p in source.properties)
            {
                properties[p.Key] = p.Value;
            }
        }

        // A placeholder asset (Resources.Load) has no shader yet.
        Material()
        {
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale("_MainTex"); }
            set { SetTextureScale("_MainTex", value); }
        }

        public bool HasProperty(string propertyName)
        {
            // Only properties that were given a value count here, while Unity answers from the
            // shader's declared properties, so a property never set is true there.
            return propertyName != null && (properties.ContainsKey(propertyName) || properties.ContainsKey(propertyName + "_ST"));
        }

        T Get<T>(string key, T unset)
        {
            object value;
            return key != null && properties.TryGetValue(key, out value) && value is T ? (T)value : unset;
        }

        // An unset colour reads white, the default main colour of Unity's shaders.
        public Color GetColor(string propertyName)
        {
            return Get(propertyName, Color.white);
        }

        public void SetColor(string propertyName, Color color)
        {
            properties[propertyName] = color;
        }

        public float GetFloat(string propertyName)
        {
            return Get(propertyName, 0f);
        }

        public void SetFloat(string propertyName, float value)
        {
            properties[propertyName] = value;
        }

        public Texture GetTexture(string propertyName)
        {
            return Get<Texture>(propertyName, null);
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            properties[propertyName] = texture;
        }

        // A texture's offset and scale are kept together, as Unity's "_ST" vector (scale xy, offset zw).
        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector4 st = Get(propertyName + "_ST", new Vector4(1f, 1f, 0f, 0f));
            return new Vector2(st.z, st.w);
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            Vector4 st = Get(propertyName + "_ST", new Vector4(1f, 1f, 0f, 0f));
            properties[propertyName + "_ST"] = new Vector4(st.x, st.y, offset.x, offset.y);
        }

        public Vector2 GetTextureScale(string propertyName)
        {
            Vector4 st = Get(propertyName + "_ST", new Vector4(1f, 1f, 0f, 0f));
            return new Vector2(st.x, st.y);
        }

        public void SetTextureScale(string propertyName, Vector2 scale)
        {
            Vector4 st = Get(propertyName + "_ST", new Vector4(1f, 1f, 0f, 0f));
            properties[propertyName + "_ST"] = new Vector4(scale.x, scale.y, st.z, st.w);
        }
    }
}
