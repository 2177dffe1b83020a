// Stand-in for the Unity engine: materials as named property tables, shaders as sets of declared property names.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        private readonly HashSet<string> m_Properties;

        private Shader(string name, string[] properties)
        {
            this.name = name;
            m_Properties = new HashSet<string>(properties);
        }

        /// <summary>Stand-in member: makes a shader that declares the given properties; Find returns it by name.</summary>
        public static Shader Create(string name, params string[] properties)
        {
            Shader shader = new Shader(name, properties);
            s_Shaders[name] = shader;
            return shader;
        }

        /// <summary>Null unless a shader of that name was made with Create.</summary>
        public static Shader Find(string name)
        {
            Shader shader;
            return s_Shaders.TryGetValue(name, out shader) ? shader : null;
        }

        internal bool Declares(string property)
        {
            return m_Properties.Contains(property);
        }
    }

    public class Material : Object
    {
        private const string COLOR = "_Color";
        private const string MAIN_TEXTURE = "_MainTex";

        // The renderer whose own instance this is (see Renderer.material); a copy has no owner.
        internal Renderer m_Owner;

        /// <summary>
        /// Object.Instantiate copies a Material shallowly, so the clone shares these four
        /// dictionaries with its original, unlike Unity, where the clone has its own properties;
        /// the copy constructor below gives separate tables.
        /// </summary>
        private Dictionary<string, Color> m_Colors;
        private Dictionary<string, float> m_Floats;
        private Dictionary<string, Texture> m_Textures;
        private Dictionary<string, Vector2> m_TextureScales;

        public Material(Shader shader)
        {
            this.shader = shader;
            m_Colors = new Dictionary<string, Color>();
            m_Floats = new Dictionary<string, float>();
            m_Textures = new Dictionary<string, Texture>();
            m_TextureScales = new Dictionary<string, Vector2>();
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_TextureScales = new Dictionary<string, Vector2>(source.m_TextureScales);
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor(COLOR); }
            set { SetColor(COLOR, value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture(MAIN_TEXTURE); }
            set { SetTexture(MAIN_TEXTURE, value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale(MAIN_TEXTURE); }
            set { SetTextureScale(MAIN_TEXTURE, value); }
        }

        /// <summary>True for a property that was set, or that the current shader declares.</summary>
        public bool HasProperty(string name)
        {
            return m_Colors.ContainsKey(name) || m_Floats.ContainsKey(name) || m_Textures.ContainsKey(name)
                || m_TextureScales.ContainsKey(name) || (shader != null && shader.Declares(name));
        }

        /// <summary>An unset color reads as white, the usual shader default.</summary>
        public Color GetColor(string name)
        {
            Color value;
            return m_Colors.TryGetValue(name, out value) ? value : new Color(1f, 1f, 1f, 1f);
        }

        public void SetColor(string name, Color value)
        {
            m_Colors[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return m_Floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetFloat(string name, float value)
        {
            m_Floats[name] = value;
        }

        public Texture GetTexture(string name)
        {
            Texture value;
            return m_Textures.TryGetValue(name, out value) ? value : null;
        }

        public void SetTexture(string name, Texture value)
        {
            m_Textures[name] = value;
        }

        public Vector2 GetTextureScale(string name)
        {
            Vector2 value;
            return m_TextureScales.TryGetValue(name, out value) ? value : new Vector2(1f, 1f);
        }

        public void SetTextureScale(string name, Vector2 value)
        {
            m_TextureScales[name] = value;
        }
    }
}
