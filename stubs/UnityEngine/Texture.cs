// Stand-in for the Unity engine (UnityEngine...): headless, for running the game's scripts.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }

    public partial class Texture : Object
    {
        internal int m_Width, m_Height;
        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
        public TextureWrapMode wrapMode { get; set; }

        // Pixels, row 0 at the bottom as in the engine.
        internal Color32[] m_Pixels = new Color32[0];
        internal void Allocate(int w, int h, Color32 fill)
        {
            m_Width = Math.Max(0, w); m_Height = Math.Max(0, h);
            m_Pixels = new Color32[m_Width * m_Height];
            if (fill.r != 0 || fill.g != 0 || fill.b != 0 || fill.a != 0) for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = fill;
        }
        internal override Object CloneAsset() { var t = (Texture)base.CloneAsset(); t.m_Pixels = (Color32[])m_Pixels.Clone(); return t; }
    }

    public partial class Texture2D : Texture
    {
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            format = textureFormat;
            // A new texture is filled with the engine's default (a light grey with alpha 205/255 in Unity); kept simple: clear white.
            Allocate(width, height, new Color32(255, 255, 255, 255));
        }

        static Texture2D s_White;
        public static Texture2D whiteTexture { get { return s_White ?? (s_White = Solid("UnityWhite", new Color32(255, 255, 255, 255))); } }
        static Texture2D Solid(string n, Color32 c) { var t = new Texture2D(4, 4); t.Allocate(4, 4, c); t.name = n; return t; }
        internal static Texture2D Placeholder(string n) { var t = new Texture2D(4, 4); t.name = n; return t; }

        /// <summary>
        /// Coordinates outside the texture are ignored here; Unity clamps or repeats them by the
        /// texture's wrap mode.
        /// </summary>
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) m_Pixels[y * m_Width + x] = color; }
        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length < m_Pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, m_Pixels, m_Pixels.Length);
        }
        public int applyCount { get; private set; }
        /// <summary>
        /// Apply only counts calls here, because pixel changes are already in m_Pixels; Unity
        /// uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { applyCount++; }

        // Copies from the active RenderTexture (or the screen, which headless is blank: clear black).
        public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            RenderTexture src = RenderTexture.active;
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                {
                    int sx = (int)source.x + i, sy = (int)source.y + j;
                    Color32 c = new Color32(0, 0, 0, 255);
                    if (src != null && sx >= 0 && sy >= 0 && sx < src.m_Width && sy < src.m_Height) c = src.m_Pixels[sy * src.m_Width + sx];
                    SetPixel(destX + i, destY + j, c);
                }
        }

        public byte[] EncodeToPNG() { return PngCodec.Encode(this); }
        // Headless: the bytes are a PNG image of the pixels (a valid image file, not JPEG-compressed).
        public byte[] EncodeToJPG() { return PngCodec.Encode(this); }
        public bool LoadImage(byte[] data) { return LoadImage(data, false); }
        /// <summary>
        /// Only PNG files with 8-bit samples and no interlacing load here, and markNonReadable is
        /// ignored; Unity also reads JPG data. On failure, false comes back and the texture is left
        /// as it was, or cleared when the PNG's pixel data cannot be read.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable) { return PngCodec.Decode(data, this); }
    }

    public partial class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.depth = depth; this.format = format; Allocate(width, height, new Color32()); }
        public override int width { get { return m_Width; } set { Allocate(value, m_Height, new Color32()); } }
        public override int height { get { return m_Height; } set { Allocate(m_Width, value, new Color32()); } }
        /// <summary>
        /// Nothing is freed here, and the pixels stay readable after the call; Unity releases the
        /// texture's GPU memory.
        /// </summary>
        public void Release() { }
        internal void Fill(Color c) { Color32 k = c; for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = k; }
    }

    // PNG writer/reader for 8-bit RGBA/RGB/grey images (zlib through System.IO.Compression).
    internal static class PngCodec
    {
        static readonly uint[] s_Crc = MakeCrc();
        static uint[] MakeCrc()
        {
            var t = new uint[256];
            for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; t[n] = c; }
            return t;
        }
        static uint Crc(byte[] data, int off, int len) { uint c = 0xFFFFFFFFu; for (int i = off; i < off + len; i++) c = s_Crc[(c ^ data[i]) & 0xFF] ^ (c >> 8); return c ^ 0xFFFFFFFFu; }
        static void WriteBE(Stream s, uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
        static void Chunk(Stream s, string type, byte[] data)
        {
            WriteBE(s, (uint)data.Length);
            var buf = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, buf, 0);
            Array.Copy(data, 0, buf, 4, data.Length);
            s.Write(buf, 0, buf.Length);
            WriteBE(s, Crc(buf, 0, buf.Length));
        }

        internal static byte[] Encode(Texture2D tex)
        {
            int w = Math.Max(1, tex.width), h = Math.Max(1, tex.height);
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + w * 4];
                for (int y = h - 1; y >= 0; y--)
                {
                    row[0] = 0;
                    for (int x = 0; x < w; x++)
                    {
                        Color32 c = tex.width == 0 ? new Color32() : tex.m_Pixels[y * tex.width + x];
                        row[1 + x * 4] = c.r; row[2 + x * 4] = c.g; row[3 + x * 4] = c.b; row[4 + x * 4] = c.a;
                    }
                    z.Write(row, 0, row.Length);
                }
            }
            var ms = new MemoryStream();
            ms.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new MemoryStream();
            WriteBE(ihdr, (uint)w); WriteBE(ihdr, (uint)h);
            ihdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            Chunk(ms, "IHDR", ihdr.ToArray());
            Chunk(ms, "IDAT", raw.ToArray());
            Chunk(ms, "IEND", new byte[0]);
            return ms.ToArray();
        }

        static uint ReadBE(byte[] d, int o) { return (uint)(d[o] << 24 | d[o + 1] << 16 | d[o + 2] << 8 | d[o + 3]); }

        internal static bool Decode(byte[] data, Texture2D tex)
        {
            try
            {
                if (data == null || data.Length < 8 || data[0] != 137 || data[1] != 80) return false;
                int pos = 8, w = 0, h = 0, depth = 0, ctype = 0, interlace = 0;
                byte[] palette = null;
                var idat = new MemoryStream();
                while (pos + 8 <= data.Length)
                {
                    int len = (int)ReadBE(data, pos);
                    string type = Encoding.ASCII.GetString(data, pos + 4, 4);
                    int d = pos + 8;
                    if (type == "IHDR") { w = (int)ReadBE(data, d); h = (int)ReadBE(data, d + 4); depth = data[d + 8]; ctype = data[d + 9]; interlace = data[d + 12]; }
                    else if (type == "PLTE") { palette = new byte[len]; Array.Copy(data, d, palette, 0, len); }
                    else if (type == "IDAT") idat.Write(data, d, len);
                    else if (type == "IEND") break;
                    pos = d + len + 4;
                }
                if (depth != 8 || interlace != 0) return false;
                int ch = ctype == 6 ? 4 : ctype == 2 ? 3 : ctype == 4 ? 2 : 1;
                int stride = w * ch;
                idat.Position = 0;
                var raw = new MemoryStream();
                using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
                byte[] r = raw.ToArray();
                var prev = new byte[stride]; var cur = new byte[stride];
                tex.Allocate(w, h, new Color32());
                for (int y = 0; y < h; y++)
                {
                    int o = y * (stride + 1);
                    byte f = r[o];
                    for (int i = 0; i < stride; i++)
                    {
                        int a = i >= ch ? cur[i - ch] : 0, b = prev[i], c = i >= ch ? prev[i - ch] : 0, x = r[o + 1 + i];
                        switch (f)
                        {
                            case 1: x += a; break;
                            case 2: x += b; break;
                            case 3: x += (a + b) / 2; break;
                            case 4: { int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c); x += pa <= pb && pa <= pc ? a : pb <= pc ? b : c; break; }
                        }
                        cur[i] = (byte)x;
                    }
                    int ty = h - 1 - y;
                    for (int xx = 0; xx < w; xx++)
                    {
                        int k = xx * ch;
                        Color32 col;
                        switch (ctype)
                        {
                            case 6: col = new Color32(cur[k], cur[k + 1], cur[k + 2], cur[k + 3]); break;
                            case 2: col = new Color32(cur[k], cur[k + 1], cur[k + 2], 255); break;
                            case 4: col = new Color32(cur[k], cur[k], cur[k], cur[k + 1]); break;
                            case 3: int pi = cur[k] * 3; col = palette != null && pi + 2 < palette.Length ? new Color32(palette[pi], palette[pi + 1], palette[pi + 2], 255) : new Color32(); break;
                            default: col = new Color32(cur[k], cur[k], cur[k], 255); break;
                        }
                        tex.m_Pixels[ty * w + xx] = col;
                    }
                    var t = prev; prev = cur; cur = t;
                }
                return true;
            }
            catch (Exception) { return false; }
        }
    }
}
