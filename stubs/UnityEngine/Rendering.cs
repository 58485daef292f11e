// Stand-in for Unity's rendering types. Nothing is drawn (the renderer is not rebuilt): cameras,
// meshes, materials and sprites keep their state, and textures keep their pixels.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum TransparencySortMode { Orthographic }
    public enum FilterMode { Point, Bilinear }
    public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        public RenderTexture targetTexture { get; set; }
        public TransparencySortMode transparencySortMode { get; set; }

        public static Camera main => GameObject.all
            .Where(g => !g.destroyed && g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float Aspect => targetTexture != null ? (float)targetTexture.width / targetTexture.height : (float)Screen.width / Screen.height;

        /// <summary>
        /// This always divides by the screen size, even when the camera renders to targetTexture,
        /// whose size Unity's camera pixel coordinates follow.
        /// </summary>
        public Vector3 ScreenToViewportPoint(Vector3 position) =>
            new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);

        // Orthographic: the screen spans 2 * orthographicSize units high around the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 view = ScreenToViewportPoint(position), at = transform.position;
            // The camera's rotation is ignored here, while Unity takes it into account.
            return new Vector3(at.x + (view.x * 2 - 1) * orthographicSize * Aspect, at.y + (view.y * 2 - 1) * orthographicSize, at.z + position.z);
        }

        /// <summary>
        /// This draws nothing, unlike Unity, so targetTexture gets no pixels.
        /// </summary>
        public void Render() { }
    }

    public class Shader : Object
    {
        // The shaders the player's scenes provide.
        internal static readonly HashSet<string> provided = new HashSet<string>();
        internal static readonly List<string> properties = new List<string>();

        public static Shader Find(string name) => provided.Contains(name) ? new Shader { name = name } : null;

        public static int PropertyToID(string name)
        {
            if (!properties.Contains(name))
                properties.Add(name);
            return properties.IndexOf(name);
        }
    }

    public class Material : Object
    {
        internal readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Material(Shader shader) { this.shader = shader; }
        public void SetFloat(int nameID, float value) => floats[nameID] = value;
    }

    public class Renderer : Component
    {
        Material instance;
        // As in Unity, reading material gives the renderer its own material.
        public Material material { get => instance ??= new Material(null); set => instance = value; }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            triangles = new int[0];
        }

        /// <summary>
        /// This computes nothing, and the mesh here has no normals, where Unity rebuilds them from
        /// the triangles.
        /// </summary>
        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; }
        public Sprite(string name, Texture2D texture)
        {
            this.name = name;
            this.texture = texture;
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => new RenderTexture { width = width, height = height };
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    // Pixels are kept as RGBA bytes, rows from the bottom as in Unity.
    public class Texture2D : Texture
    {
        byte[] data;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// The format and mipChain arguments are ignored, and pixels are always kept as RGBA bytes
        /// without mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) => Resize(width, height);

        void Resize(int w, int h)
        {
            width = w;
            height = h;
            data = new byte[w * h * 4];
        }

        static byte Byte(float f) => (byte)MathF.Round(Mathf.Clamp01(f) * 255);

        public Color GetPixel(int x, int y)
        {
            // Coordinates outside the texture are clamped here, whereas Unity clamps or repeats
            // them by the texture's wrapMode, which defaults to repeat.
            int i = (Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)) * 4;
            return new Color(data[i] / 255f, data[i + 1] / 255f, data[i + 2] / 255f, data[i + 3] / 255f);
        }

        void Put(int x, int y, Color c)
        {
            int i = (y * width + x) * 4;
            data[i] = Byte(c.r);
            data[i + 1] = Byte(c.g);
            data[i + 2] = Byte(c.b);
            data[i + 3] = Byte(c.a);
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var colors = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    colors[j * blockWidth + i] = GetPixel(x + i, y + j);
            return colors;
        }

        public void SetPixels(Color[] colors)
        {
            for (int i = 0; i < width * height; i++)
                Put(i % width, i / width, colors[i]);
        }

        // Copies from RenderTexture.active, which the stand-in never draws on: the block stays blank.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int j = 0; j < (int)source.height && destY + j < height; j++)
                Array.Clear(data, ((destY + j) * width + destX) * 4, Math.Min((int)source.width, width - destX) * 4);
        }

        public void Apply() { }

        public bool LoadImage(byte[] bytes)
        {
            StbImageSharp.ImageResult image;
            try
            {
                image = StbImageSharp.ImageResult.FromMemory(bytes, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            Resize(image.Width, image.Height);
            for (int row = 0; row < height; row++)
                Array.Copy(image.Data, (height - 1 - row) * width * 4, data, row * width * 4, width * 4);
            return true;
        }

        public byte[] EncodeToPNG()
        {
            var flipped = new byte[data.Length];
            for (int row = 0; row < height; row++)
                Array.Copy(data, (height - 1 - row) * width * 4, flipped, row * width * 4, width * 4);
            using var stream = new MemoryStream();
            // One row filter for every row, so the writer does not try all five on each.
            StbImageWriteSharp.StbImageWrite.stbi_write_force_png_filter = 0;
            new StbImageWriteSharp.ImageWriter().WritePng(flipped, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }
    }
}
