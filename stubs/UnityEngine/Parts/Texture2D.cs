// Stand-in for UnityEngine.Texture2D (Unity rendering): real pixel storage with Get/SetPixel(s), bilinear sampling and ReadPixels.
using System;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Texture
    {
        bool readable = true;

        public Texture2D(int width, int height) : base(width, height) { }
        /// <summary>
        /// textureFormat and mipChain are ignored; Unity allocates the texture in that format and
        /// builds mipmaps when mipChain is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : base(width, height) { }

        void CheckReadable()
        {
            if (!readable) throw new InvalidOperationException($"Texture '{name}' is not readable, the texture memory can not be accessed from scripts.");
        }

        public Color GetPixel(int x, int y) { CheckReadable(); return Pixel(x, y); }

        public Color GetPixelBilinear(float u, float v) { CheckReadable(); return Bilinear(u, v); }

        public Color[] GetPixels() { CheckReadable(); return (Color[])pixels.Clone(); }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            CheckReadable();
            CheckBlock(x, y, blockWidth, blockHeight);
            var result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(pixels, (y + j) * width + x, result, j * blockWidth, blockWidth);
            return result;
        }

        public void SetPixel(int x, int y, Color color)
        {
            CheckReadable();
            if (width == 0 || height == 0) return;
            pixels[Wrap(y, height) * width + Wrap(x, width)] = Quantize(color);
        }

        public void SetPixels(Color[] colors)
        {
            SetPixels(0, 0, width, height, colors);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            CheckReadable();
            CheckBlock(x, y, blockWidth, blockHeight);
            if (colors == null || colors.Length < blockWidth * blockHeight)
                throw new ArgumentException("Array size must be at least width*height");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    pixels[(y + j) * width + x + i] = Quantize(colors[j * blockWidth + i]);
        }

        // Copies a block of the active RenderTexture into this texture at (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            CheckReadable();
            var src = RenderTexture.active;
            if (src == null)
            {
                Debug.Log("[gfx] ReadPixels from the screen: nothing is rendered, pixels stay as they are");
                return;
            }
            int sx = (int)source.x, sy = (int)source.y, sw = (int)source.width, sh = (int)source.height;
            src.CheckBlock(sx, sy, sw, sh);
            CheckBlock(destX, destY, sw, sh);
            for (int j = 0; j < sh; j++)
                for (int i = 0; i < sw; i++)
                    pixels[(destY + j) * width + destX + i] = src.pixels[(sy + j) * src.width + sx + i];
        }

        // Uploads the CPU copy to the GPU; there is no GPU here, so only the readable flag changes.
        public void Apply() { Apply(true, false); }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
            CheckReadable();
            if (makeNoLongerReadable) readable = false;
        }
    }
}
