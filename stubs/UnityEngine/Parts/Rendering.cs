// Stand-in for UnityEngine's Renderer, MeshRenderer, Material, Shader, Texture, RenderTexture, Graphics and SystemInfo (the Unity engine is not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        private Material instance;

        // The renderer's own copy of its shared material, made on first use (a Diffuse one when it has none).
        public Material material
        {
            get
            {
                if (instance == null)
                {
                    instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material(Shader.Find("Diffuse"));
                    sharedMaterial = instance;
                }
                return instance;
            }
            set
            {
                sharedMaterial = value;
                instance = value;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        public Shader shader;
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        // A colour never set reads as white.
        public Color GetColor(string propertyName)
        {
            Color c;
            return colors.TryGetValue(propertyName, out c) ? c : Color.white;
        }

        public void SetColor(string propertyName, Color value)
        {
            colors[propertyName] = value;
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        private Shader()
        {
        }

        public bool isSupported { get { return true; } }

        // Every name is found; the same name gives the same Shader.
        public static Shader Find(string name)
        {
            Shader s;
            if (!shaders.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                shaders[name] = s;
            }
            return s;
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;

        internal Texture()
        {
        }
    }

    public class RenderTexture : Texture
    {
    }

    public static class Graphics
    {
        // Nothing is drawn here.
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
        }
    }

    public static class SystemInfo
    {
        public static bool supportsImageEffects { get { return true; } }
        public static string deviceUniqueIdentifier { get { return "0123456789abcdef"; } }
    }
}
