// Stand-in for UnityEngine's rendering types (Unity engine): renderers, materials, shaders, textures and
// render settings only keep the values they are given; nothing is drawn.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Graphics.Blit records each call in a list that Engine.Frame empties just before cameras
    /// render. EncodeToPNG writes real PNG bytes, closing each chunk with a CRC-32.
    /// </summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        Material mat;

        public Material material
        {
            // Reading material with none set makes a new Material with a null shader, not a copy
            // of the shared material as in Unity. sharedMaterial returns this same object, so the
            // two names give one instance.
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

        /// <summary>
        /// Returns a new Shader for any name, where Unity returns null for a shader it cannot find.
        /// </summary>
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

        /// <summary>
        /// Empty in this stub, unlike Unity, which copies pixels from the active render target.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        // Nothing is drawn, so every pixel is black: an 8-bit RGB PNG of the texture's size, rows unfiltered.
        public byte[] EncodeToPNG()
        {
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            var data = new MemoryStream();
            using (var z = new ZLibStream(data, CompressionLevel.Fastest)) z.Write(new byte[height * (1 + 3 * width)]);
            Chunk(png, "IDAT", data.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        // length, type, data, CRC-32 of type and data
        static void Chunk(Stream png, string type, byte[] data)
        {
            var b = new byte[12 + data.Length];
            BinaryPrimitives.WriteInt32BigEndian(b, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
            data.CopyTo(b, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            BinaryPrimitives.WriteUInt32BigEndian(b.AsSpan(8 + data.Length), ~crc);
            png.Write(b);
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public int antiAliasing = 1;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Each call makes a new texture and ReleaseTemporary does nothing, where Unity reuses
        /// textures from a pool. The format and readWrite arguments are ignored.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0,
            RenderTextureFormat format = RenderTextureFormat.Default,
            RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default, int antiAliasing = 1)
        {
            return new RenderTexture(width, height, depthBuffer) { antiAliasing = antiAliasing };
        }

        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    // The blits asked for during the last frame's rendering (a null dest is the screen).
    public static class Graphics
    {
        public static List<(Texture source, RenderTexture dest, Material mat, int pass)> blits = new List<(Texture, RenderTexture, Material, int)>();

        public static void Blit(Texture source, RenderTexture dest) => Blit(source, dest, null);
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) => blits.Add((source, dest, mat, pass));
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
