// Stands in for UnityEngine.Texture2D and TextureFormat: pixels kept in memory, encodable as PNG.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        readonly Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
        {
        }

        /// <summary>
        /// The format and mipmap arguments are ignored, and pixels are always kept as Color values;
        /// Unity allocates in that format, with a mip chain when asked.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            pixelWidth = Math.Max(width, 0);
            pixelHeight = Math.Max(height, 0);
            pixels = new Color[pixelWidth * pixelHeight];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < pixelWidth && y < pixelHeight)
            {
                pixels[y * pixelWidth + x] = color;
            }
        }

        /// <summary>
        /// Out-of-range coordinates are always clamped here; Unity clamps or repeats them by the
        /// texture's wrap mode, which defaults to repeat.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            if (pixels.Length == 0)
            {
                return Color.clear;
            }
            x = Math.Min(Math.Max(x, 0), pixelWidth - 1);
            y = Math.Min(Math.Max(y, 0), pixelHeight - 1);
            return pixels[y * pixelWidth + x];
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[Math.Max(blockWidth, 0) * Math.Max(blockHeight, 0)];
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    block[j * blockWidth + i] = GetPixel(x + i, y + j);
                }
            }
            return block;
        }

        public Color GetPixelBilinear(float u, float v)
        {
            if (pixels.Length == 0)
            {
                return Color.clear;
            }
            float fx = u * pixelWidth - 0.5f;
            float fy = v * pixelHeight - 0.5f;
            int x = (int)Math.Floor(fx);
            int y = (int)Math.Floor(fy);
            float tx = fx - x;
            float ty = fy - y;
            Color bottom = Lerp(GetPixel(x, y), GetPixel(x + 1, y), tx);
            Color top = Lerp(GetPixel(x, y + 1), GetPixel(x + 1, y + 1), tx);
            return Lerp(bottom, top, ty);
        }

        static Color Lerp(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        /// <summary>
        /// Does nothing here, since pixels are read straight from memory; Unity uploads the changes
        /// to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        // Nothing is rendered, so the screen read here is blank.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    SetPixel(destX + x, destY + y, Color.black);
                }
            }
        }

        public byte[] EncodeToPNG()
        {
            byte[] raw = new byte[pixelHeight * (pixelWidth * 4 + 1)];
            int i = 0;
            for (int y = pixelHeight - 1; y >= 0; y--)
            {
                raw[i++] = 0;
                for (int x = 0; x < pixelWidth; x++)
                {
                    Color c = pixels[y * pixelWidth + x];
                    raw[i++] = ToByte(c.r);
                    raw[i++] = ToByte(c.g);
                    raw[i++] = ToByte(c.b);
                    raw[i++] = ToByte(c.a);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            WriteInt(header, 0, pixelWidth);
            WriteInt(header, 4, pixelHeight);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(png, "IHDR", header);
            MemoryStream compressed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                z.Write(raw, 0, raw.Length);
            }
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte ToByte(float f)
        {
            return (byte)Math.Round(Math.Min(Math.Max(f, 0f), 1f) * 255f);
        }

        static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        static void WriteChunk(Stream png, string type, byte[] data)
        {
            byte[] chunk = new byte[data.Length + 12];
            WriteInt(chunk, 0, data.Length);
            for (int i = 0; i < 4; i++)
            {
                chunk[4 + i] = (byte)type[i];
            }
            Array.Copy(data, 0, chunk, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < data.Length + 8; i++)
            {
                crc ^= chunk[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            WriteInt(chunk, data.Length + 8, (int)~crc);
            png.Write(chunk, 0, chunk.Length);
        }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        ARGB32 = 5
    }
}
