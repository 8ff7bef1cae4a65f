// Stand-in for the Unity engine: Texture, Texture2D, ImageConversion and Sprite. Only the members the scripts call; pixels and raw data are kept, nothing is drawn.
using System;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        BGRA32 = 14
    }

    public class Texture : Object
    {
        internal int m_width;
        internal int m_height;

        public int width
        {
            get { return m_width; }
        }

        public int height
        {
            get { return m_height; }
        }
    }

    // Pixels are a real array (row 0 at the bottom, as in Unity). Raw data is kept as given; raw data of
    // the plain formats is decoded into pixels when a pixel is read.
    public class Texture2D : Texture
    {
        Color[] m_pixels;
        byte[] m_raw;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            if (width <= 0 || height <= 0)
            {
                throw new ArgumentException("Texture2D: width and height must be positive (" + width + "x" + height + ")");
            }
            m_width = width;
            m_height = height;
            format = textureFormat;
            name = "";
        }

        public TextureFormat format { get; private set; }

        static int BytesPerPixel(TextureFormat f)
        {
            switch (f)
            {
                case TextureFormat.Alpha8:
                    return 1;
                case TextureFormat.RGB24:
                    return 3;
                default:
                    return 4;
            }
        }

        Color[] Pixels()
        {
            if (m_pixels == null)
            {
                m_pixels = new Color[m_width * m_height];
                if (m_raw != null)
                {
                    DecodeRaw();
                }
            }
            return m_pixels;
        }

        void DecodeRaw()
        {
            int bpp = BytesPerPixel(format);
            for (int i = 0; i < m_pixels.Length; i++)
            {
                int o = i * bpp;
                Color32 c;
                switch (format)
                {
                    case TextureFormat.Alpha8:
                        c = new Color32(255, 255, 255, m_raw[o]);
                        break;
                    case TextureFormat.RGB24:
                        c = new Color32(m_raw[o], m_raw[o + 1], m_raw[o + 2], 255);
                        break;
                    case TextureFormat.ARGB32:
                        c = new Color32(m_raw[o + 1], m_raw[o + 2], m_raw[o + 3], m_raw[o]);
                        break;
                    case TextureFormat.BGRA32:
                        c = new Color32(m_raw[o + 2], m_raw[o + 1], m_raw[o], m_raw[o + 3]);
                        break;
                    default:
                        c = new Color32(m_raw[o], m_raw[o + 1], m_raw[o + 2], m_raw[o + 3]);
                        break;
                }
                m_pixels[i] = c;
            }
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_width || y >= m_height)
            {
                return;
            }
            Pixels()[y * m_width + x] = color;
            m_raw = null;
        }

        // Out-of-range coordinates repeat, as with Unity's default wrap mode.
        public Color GetPixel(int x, int y)
        {
            x = ((x % m_width) + m_width) % m_width;
            y = ((y % m_height) + m_height) % m_height;
            return Pixels()[y * m_width + x];
        }

        /// <summary>
        /// This uploads nothing: Unity sends SetPixel and raw-data changes to the GPU here, but
        /// this stub draws nothing, so GetPixel already sees every change without it.
        /// </summary>
        public void Apply()
        {
        }

        public void LoadRawTextureData(byte[] data)
        {
            int needed = m_width * m_height * BytesPerPixel(format);
            if (data.Length < needed)
            {
                throw new ArgumentException("LoadRawTextureData: not enough data provided (will result in overread).");
            }
            m_raw = (byte[])data.Clone();
            m_pixels = null;
        }

        internal bool LoadImageData(byte[] data)
        {
            int w, h;
            TextureFormat f;
            if (!ReadImageSize(data, out w, out h, out f))
            {
                m_width = 8;
                m_height = 8;
                m_pixels = null;
                m_raw = null;
                return false;
            }
            m_width = w;
            m_height = h;
            format = f;
            m_pixels = null;
            m_raw = null;
            return true;
        }

        // Width and height from a PNG IHDR chunk or a JPEG SOF0/SOF1/SOF2 marker.
        static bool ReadImageSize(byte[] d, out int width, out int height, out TextureFormat f)
        {
            width = 0;
            height = 0;
            f = TextureFormat.RGBA32;
            if (d == null)
            {
                return false;
            }
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 0x50 && d[2] == 0x4E && d[3] == 0x47
                && d[12] == (byte)'I' && d[13] == (byte)'H' && d[14] == (byte)'D' && d[15] == (byte)'R')
            {
                width = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                height = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                f = TextureFormat.ARGB32;
                return width > 0 && height > 0;
            }
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 3 < d.Length)
                {
                    if (d[i] != 0xFF)
                    {
                        return false;
                    }
                    byte marker = d[i + 1];
                    if (marker == 0xFF)
                    {
                        i++;
                        continue;
                    }
                    if (marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7))
                    {
                        i += 2;
                        continue;
                    }
                    int length = (d[i + 2] << 8) | d[i + 3];
                    if (marker == 0xC0 || marker == 0xC1 || marker == 0xC2)
                    {
                        if (i + 8 >= d.Length)
                        {
                            return false;
                        }
                        height = (d[i + 5] << 8) | d[i + 6];
                        width = (d[i + 7] << 8) | d[i + 8];
                        f = TextureFormat.RGB24;
                        return width > 0 && height > 0;
                    }
                    if (marker == 0xD9 || marker == 0xDA)
                    {
                        return false;
                    }
                    i += 2 + length;
                }
            }
            return false;
        }
    }

    public static class ImageConversion
    {
        // Takes the size from the PNG/JPEG header; the pixels are not decoded.
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            return tex.LoadImageData(data);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        // In pixels from the rect's corner, as in Unity.
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // As in Unity, a rect of no or negative size makes no sprite.
            if (rect.width <= 0 || rect.height <= 0)
                return null;
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            sprite.name = texture == null ? "" : texture.name;
            return sprite;
        }
    }
}
