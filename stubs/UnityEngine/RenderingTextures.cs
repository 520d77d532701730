// Stand-in for Unity's textures (Texture2D keeps its pixels; image files decoded and encoded with StbImageSharp
// and StbImageWriteSharp), render textures, the device camera (WebCamTexture) and sprites: not Unity itself.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;
using ReadComponents = StbImageSharp.ColorComponents;
using WriteComponents = StbImageWriteSharp.ColorComponents;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's textures, render textures, device camera and sprites in memory, so most
    /// members only keep values. It differs from Unity where this stub ignores arguments or holds
    /// settings fixed.
    /// </summary>
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5, PVRTC_RGB4 = 32 }
    public enum TextureWrapMode { Repeat }

    public class Texture : Object
    {
        public virtual int width { get { return 0; } }
        public virtual int height { get { return 0; } }
        public TextureWrapMode wrapMode { get; set; }

        // Pixels row by row from the bottom, for copies between textures; null when there are none.
        internal virtual Color[] ReadAll() { return null; }
    }

    public class Texture2D : Texture
    {
        int m_Width, m_Height;
        TextureFormat m_Format;
        Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            if (!Resize(width, height, textureFormat, mipChain))
                throw new ArgumentException("Texture2D: invalid size " + width + "x" + height);
        }

        public override int width { get { return m_Width; } }
        public override int height { get { return m_Height; } }
        public int mipmapCount { get; private set; }

        static bool HasAlpha(TextureFormat f)
        {
            return f == TextureFormat.RGBA32 || f == TextureFormat.ARGB32;
        }

        void Fill(Color c)
        {
            for (int i = 0; i < pixels.Length; i++)
                pixels[i] = c;
        }

        // As stored: 8 bits a channel, alpha 1 in formats without alpha.
        Color Stored(Color c)
        {
            return new Color(Quantize(c.r), Quantize(c.g), Quantize(c.b), HasAlpha(m_Format) ? Quantize(c.a) : 1f);
        }

        static float Quantize(float v)
        {
            return (float)Math.Round(Mathf.Clamp01(v) * 255f) / 255f;
        }

        int Wrap(int v, int size)
        {
            if (wrapMode == TextureWrapMode.Repeat)
                return ((v % size) + size) % size;
            return Math.Max(0, Math.Min(size - 1, v));
        }

        void CheckBlock(int x, int y, int w, int h)
        {
            if (x < 0 || y < 0 || w < 0 || h < 0 || x + w > m_Width || y + h > m_Height)
                throw new ArgumentException("Texture rectangle is out of bounds (" + x + " + " + w + " > " + m_Width + " or " + y + " + " + h + " > " + m_Height + ")");
        }

        public Color GetPixel(int x, int y)
        {
            return pixels[Wrap(y, m_Height) * m_Width + Wrap(x, m_Width)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            pixels[Wrap(y, m_Height) * m_Width + Wrap(x, m_Width)] = Stored(color);
        }

        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            SetPixels(0, 0, m_Width, m_Height, colors);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            if (colors == null || colors.Length < blockWidth * blockHeight)
                throw new ArgumentException("SetPixels: the array holds fewer pixels than the block");
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                    pixels[(y + j) * m_Width + x + i] = Stored(colors[j * blockWidth + i]);
            }
        }

        // Nothing is uploaded anywhere: the pixels are already current.
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

        // A new size; the contents become blank.
        public bool Resize(int width, int height)
        {
            return Resize(width, height, m_Format, mipmapCount > 1);
        }

        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
        {
            if (width <= 0 || height <= 0)
                return false;
            m_Width = width;
            m_Height = height;
            m_Format = format;
            mipmapCount = hasMipMap ? 1 + (int)Math.Floor(Math.Log(Math.Max(width, height), 2)) : 1;
            pixels = new Color[width * height];
            if (!HasAlpha(format))
                Fill(new Color(0f, 0f, 0f, 1f));
            return true;
        }

        // Decodes a PNG or JPG: the texture takes the image's size (RGBA32 when it has alpha, RGB24 otherwise).
        public bool LoadImage(byte[] data, bool markNonReadable = false)
        {
            // markNonReadable is ignored, so the pixels stay readable. Unity makes a texture
            // loaded with it set to true unreadable.
            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(data, ReadComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            if (image == null || image.Width <= 0 || image.Height <= 0)
                return false;
            bool alpha = image.SourceComp == ReadComponents.RedGreenBlueAlpha || image.SourceComp == ReadComponents.GreyAlpha;
            Resize(image.Width, image.Height, alpha ? TextureFormat.RGBA32 : TextureFormat.RGB24, mipmapCount > 1);
            pixels = FromRgba(image.Data, image.Width, image.Height);
            return true;
        }

        // Rows of 8-bit RGBA from the top, as image files store them, to pixels from the bottom.
        internal static Color[] FromRgba(byte[] data, int w, int h)
        {
            Color[] result = new Color[w * h];
            for (int y = 0; y < h; y++)
            {
                int src = (h - 1 - y) * w * 4;
                for (int x = 0; x < w; x++, src += 4)
                    result[y * w + x] = new Color(data[src] / 255f, data[src + 1] / 255f, data[src + 2] / 255f, data[src + 3] / 255f);
            }
            return result;
        }

        byte[] ToBytes(int channels)
        {
            byte[] data = new byte[m_Width * m_Height * channels];
            int dst = 0;
            for (int y = m_Height - 1; y >= 0; y--)
            {
                for (int x = 0; x < m_Width; x++)
                {
                    Color32 c = pixels[y * m_Width + x];
                    data[dst++] = c.r;
                    data[dst++] = c.g;
                    data[dst++] = c.b;
                    if (channels == 4)
                        data[dst++] = c.a;
                }
            }
            return data;
        }

        public byte[] EncodeToPNG()
        {
            bool alpha = HasAlpha(m_Format);
            using (MemoryStream stream = new MemoryStream())
            {
                new ImageWriter().WritePng(ToBytes(alpha ? 4 : 3), m_Width, m_Height, alpha ? WriteComponents.RedGreenBlueAlpha : WriteComponents.RedGreenBlue, stream);
                return stream.ToArray();
            }
        }

        public byte[] EncodeToJPG(int quality = 75)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new ImageWriter().WriteJpg(ToBytes(3), m_Width, m_Height, WriteComponents.RedGreenBlue, stream, Math.Max(1, Math.Min(100, quality)));
                return stream.ToArray();
            }
        }

        internal override Color[] ReadAll()
        {
            return pixels;
        }
    }

    public class RenderTexture : Texture
    {
        int m_Width, m_Height;
        Color[] pixels;

        /// <summary>
        /// depth is ignored and the texture has no depth buffer, unlike Unity, where it sets the
        /// depth buffer's bits.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width;
            m_Height = height;
        }

        public override int width { get { return m_Width; } }
        public override int height { get { return m_Height; } }

        public void Release()
        {
            pixels = null;
        }

        internal override Color[] ReadAll()
        {
            if (pixels == null || pixels.Length != m_Width * m_Height)
                pixels = new Color[Math.Max(0, m_Width * m_Height)];
            return pixels;
        }

        internal void WriteAll(Color[] colors)
        {
            pixels = colors;
        }
    }

    public struct WebCamDevice
    {
        internal WebCamDevice(string name, bool isFrontFacing)
        {
            this.name = name;
            this.isFrontFacing = isFrontFacing;
        }

        public string name { get; private set; }
        public bool isFrontFacing { get; private set; }
    }

    // The device camera stand-in: one rear camera when GAME_CAMERA_IMAGE names an existing image file,
    // whose frames are that image; no camera otherwise.
    public class WebCamTexture : Texture
    {
        const string RearCamera = "Rear Camera";
        int m_Width = 16, m_Height = 16;
        Color[] frame;
        bool playing;

        /// <summary>
        /// The requested width, height and frame rate are ignored. Unity passes them to the device
        /// as requests, while this stub takes the image file's size at Play.
        /// </summary>
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.deviceName = deviceName;
        }

        static string ImagePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_CAMERA_IMAGE");
                return !string.IsNullOrEmpty(path) && File.Exists(path) ? path : null;
            }
        }

        public static WebCamDevice[] devices
        {
            get { return ImagePath != null ? new[] { new WebCamDevice(RearCamera, false) } : new WebCamDevice[0]; }
        }

        public string deviceName { get; set; }
        public override int width { get { return m_Width; } }
        public override int height { get { return m_Height; } }
        // A new frame arrives every frame while the camera plays.
        public bool didUpdateThisFrame { get { return playing; } }
        /// <summary>
        /// Always 0 here, while Unity reports the device's rotation.
        /// </summary>
        public int videoRotationAngle { get { return 0; } }
        public bool videoVerticallyMirrored { get { return false; } }

        // Starts the device named (or the first one when no name was given): its frames are the image file.
        public void Play()
        {
            string path = ImagePath;
            if (path == null || (!string.IsNullOrEmpty(deviceName) && deviceName != RearCamera))
            {
                Debug.LogWarning("[WebCamTexture] Could not start the camera device '" + deviceName + "'");
                return;
            }
            if (frame == null)
            {
                ImageResult image;
                try
                {
                    image = ImageResult.FromMemory(File.ReadAllBytes(path), ReadComponents.RedGreenBlueAlpha);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("[WebCamTexture] Could not read the camera image " + path + ": " + e.Message);
                    return;
                }
                m_Width = image.Width;
                m_Height = image.Height;
                frame = Texture2D.FromRgba(image.Data, image.Width, image.Height);
            }
            playing = true;
        }

        public void Pause() { playing = false; }
        /// <summary>
        /// Stop does the same as Pause and keeps the frame, while Unity's Stop releases the camera
        /// device.
        /// </summary>
        public void Stop() { playing = false; }

        public Color GetPixel(int x, int y)
        {
            if (frame == null)
                return Color.clear;
            return frame[Math.Max(0, Math.Min(m_Height - 1, y)) * m_Width + Math.Max(0, Math.Min(m_Width - 1, x))];
        }

        // Coordinates outside the frame read its nearest edge pixel.
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[Math.Max(0, blockWidth) * Math.Max(0, blockHeight)];
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                    block[j * blockWidth + i] = GetPixel(x + i, y + j);
            }
            return block;
        }

        internal override Color[] ReadAll()
        {
            return frame;
        }
    }

    public sealed class Sprite : Object
    {
        Sprite() { }

        /// <summary>
        /// rect, pivot and pixelsPerUnit are ignored, while a Unity sprite keeps them as its rect,
        /// pivot and pixelsPerUnit.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            Sprite s = new Sprite();
            if (texture != null)
                s.name = texture.name;
            return s;
        }
    }
}
