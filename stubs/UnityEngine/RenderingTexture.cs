// Stand-in for the Unity engine: textures and render textures held as Color[] in memory, PNG/JPG through StbImageSharp.
using System;
using System.IO;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
    }

    public enum TextureWrapMode
    {
        Clamp = 1,
    }

    public class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;

        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
        public TextureWrapMode wrapMode { get; set; }
    }

    /// <summary>
    /// Pixels are stored row by row from the bottom row up, as Unity reads them.
    /// </summary>
    public sealed class Texture2D : Texture
    {
        private Color[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// The format and the mip chain are ignored in this stub: every texture is a plain Color
        /// array with no mip levels, whereas Unity keeps the format and allocates mip levels when
        /// mipChain is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Resize(width, height);
        }

        /// <summary>Stand-in member: the blank 4x4 white texture Resources gives for missing art.</summary>
        public static Texture2D Placeholder(string name)
        {
            Texture2D texture = new Texture2D(4, 4);
            texture.name = name;
            for (int i = 0; i < texture.m_Pixels.Length; i++)
            {
                texture.m_Pixels[i] = new Color(1f, 1f, 1f, 1f);
            }
            return texture;
        }

        internal void Resize(int width, int height)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y)
        {
            if (m_Pixels.Length == 0)
            {
                return new Color(0f, 0f, 0f, 0f);
            }
            return m_Pixels[Index(x, y)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (m_Pixels.Length > 0)
            {
                m_Pixels[Index(x, y)] = color;
            }
        }

        public Color[] GetPixels()
        {
            return (Color[])m_Pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            SetPixels(0, 0, m_Width, m_Height, colors);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (x < 0 || y < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height)
            {
                throw new ArgumentException("Texture rectangle is out of bounds");
            }
            if (colors.Length < blockWidth * blockHeight)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            for (int row = 0; row < blockHeight; row++)
            {
                Array.Copy(colors, row * blockWidth, m_Pixels, (y + row) * m_Width + x, blockWidth);
            }
        }

        /// <summary>Copies the block of the active render texture (from its bottom left) to destX, destY.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            // With no active render texture, Unity reads from the screen; this stub reads
            // RenderTexture.active directly, so a null target throws.
            RenderTexture target = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    SetPixel(destX + x, destY + y, target.m_Pixels[((int)source.y + y) * target.width + (int)source.x + x]);
                }
            }
        }

        /// <summary>The pixels live in memory only, so there is nothing to upload.</summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
        {
        }

        private int Index(int x, int y)
        {
            return Wrap(y, m_Height) * m_Width + Wrap(x, m_Width);
        }

        private int Wrap(int value, int size)
        {
            if (wrapMode == TextureWrapMode.Clamp)
            {
                return Math.Clamp(value, 0, size - 1);
            }
            return ((value % size) + size) % size;
        }

        internal void ReadRgba(byte[] data, int width, int height)
        {
            Resize(width, height);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int i = ((height - 1 - y) * width + x) * 4;
                    m_Pixels[y * width + x] = new Color(data[i] / 255f, data[i + 1] / 255f, data[i + 2] / 255f, data[i + 3] / 255f);
                }
            }
        }

        internal byte[] WriteRgba()
        {
            byte[] data = new byte[m_Width * m_Height * 4];
            for (int y = 0; y < m_Height; y++)
            {
                for (int x = 0; x < m_Width; x++)
                {
                    Color c = m_Pixels[y * m_Width + x];
                    int i = ((m_Height - 1 - y) * m_Width + x) * 4;
                    data[i] = ToByte(c.r);
                    data[i + 1] = ToByte(c.g);
                    data[i + 2] = ToByte(c.b);
                    data[i + 3] = ToByte(c.a);
                }
            }
            return data;
        }

        private static byte ToByte(float value)
        {
            return (byte)Math.Round(Math.Clamp(value, 0f, 1f) * 255f);
        }
    }

    /// <summary>A camera's render target; Camera.Render fills it and Texture2D.ReadPixels reads the active one.</summary>
    public sealed class RenderTexture : Texture
    {
        internal readonly Color[] m_Pixels;

        /// <summary>
        /// Depth and format are ignored in this stub, which keeps only a Color array; Unity
        /// allocates a depth buffer with the given bits and uses the format.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color[width * height];
        }

        public static RenderTexture active { get; set; }
    }

    public static class ImageConversion
    {
        /// <summary>Decodes PNG or JPG bytes and resizes the texture to the image. False if the bytes are no image.</summary>
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable = false)
        {
            StbImageSharp.ImageResult image;
            try
            {
                image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            tex.ReadRgba(image.Data, image.Width, image.Height);
            return true;
        }

        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(tex.WriteRgba(), tex.width, tex.height,
                    StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }
    }
}
