// Stand-in for UnityEngine's rendering types (Unity engine): renderers, materials, shaders, textures and
// render settings only keep the values they are given; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        Material mat;

        public Material material
        {
            get { if (mat == null) mat = new Material(null); return mat; }
            set { mat = value; }
        }

        public Material sharedMaterial { get { return material; } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get { return positions.Length; }
            set { System.Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= 0 && index < positions.Length) positions[index] = position;
        }
    }

    public class MeshFilter : Component { }

    public class Mesh : Object { }

    public class Sprite : Object { }

    // Every value set on a material, by property name ("_Color" for color).
    public class Material : Object
    {
        public Shader shader;
        public Dictionary<string, object> values = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }

        public Color color { set { values["_Color"] = value; } }

        public void SetColor(string name, Color value) { values[name] = value; }
        public void SetColorArray(string name, Color[] values) { this.values[name] = values; }
        public void SetFloat(string name, float value) { values[name] = value; }
        public void SetTexture(string name, Texture value) { values[name] = value; }
        public void SetVector(string name, Vector4 value) { values[name] = value; }
    }

    public class Shader : Object
    {
        public static int globalMaximumLOD;
        public static HashSet<string> keywords = new HashSet<string>();
        public static Dictionary<string, object> globals = new Dictionary<string, object>();

        public static Shader Find(string name) { return new Shader { name = name }; }

        public static void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { keywords.Remove(keyword); }

        public static void SetGlobalColor(string name, Color value) { globals[name] = value; }
        public static void SetGlobalFloat(string name, float value) { globals[name] = value; }
        public static void SetGlobalMatrix(string name, Matrix4x4 value) { globals[name] = value; }
        public static void SetGlobalTexture(string name, Texture value) { globals[name] = value; }
        public static void SetGlobalVector(string name, Vector4 value) { globals[name] = value; }
    }

    public enum FilterMode { Point, Bilinear }

    public enum TextureFormat { RGB24 }

    public enum RenderTextureFormat { ARGB32, Default }

    public enum RenderTextureReadWrite { Default }

    public enum RenderingPath { Forward }

    public enum AnisotropicFiltering { Enable }

    public class Texture : Object
    {
        public int width;
        public int height;
        public int anisoLevel;
        public FilterMode filterMode = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        public void ReadPixels(Rect source, int destX, int destY) { }

        // No pixels are kept, so the image is empty.
        public byte[] EncodeToPNG() { return new byte[0]; }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0,
            RenderTextureFormat format = RenderTextureFormat.Default,
            RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default, int antiAliasing = 1)
        {
            return new RenderTexture(width, height, depthBuffer);
        }

        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor;
    }

    public static class QualitySettings
    {
        public static AnisotropicFiltering anisotropicFiltering;
    }

    public class Light : Behaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
        public float intensity = 1f;
    }

    public class ParticleSystem : Component
    {
        public bool loop = true;
        public float time;
        internal bool prewarm;

        public MainModule main { get { return new MainModule(this); } }

        // Like Unity's, a handle whose setters write through to its particle system.
        public struct MainModule
        {
            ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public bool loop { set { system.loop = value; } }
            public bool prewarm { set { system.prewarm = value; } }
        }
    }

    public class Gradient { }

    public struct GradientAlphaKey { }

    public struct GradientColorKey { }

    public struct BoneWeight { }

    public class PolygonCollider2D : Behaviour { }
}
