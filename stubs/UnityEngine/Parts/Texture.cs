// Stand-in for UnityEngine.Texture (Unity rendering): size, filter mode and the 8-bit-per-channel pixel store its subclasses share.
using System;

namespace UnityEngine
{
    public enum FilterMode { Point = 0, Bilinear = 1 }

    public class Texture : Object
    {
        int w, h;
        // Row by row from the bottom-left pixel, as Unity's GetPixels orders them.
        internal Color[] pixels;

        internal Texture(int width, int height)
        {
            if (width < 0 || height < 0) throw new ArgumentException("Texture size must not be negative");
            w = width; h = height; pixels = new Color[width * height];
        }

        public virtual int width => w;
        public virtual int height => h;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

        // 8 bits per channel, like the ARGB32/RGBA32 textures the game makes.
        internal static Color Quantize(Color c) => new Color(Q(c.r), Q(c.g), Q(c.b), Q(c.a));
        static float Q(float v) => (float)Math.Round(Math.Clamp(v, 0f, 1f) * 255f) / 255f;

        // Out-of-range coordinates repeat (Unity's default wrap mode for new textures).
        internal int Wrap(int i, int n) => ((i % n) + n) % n;
        internal Color Pixel(int x, int y) => pixels[Wrap(y, h) * w + Wrap(x, w)];

        internal Color Bilinear(float u, float v)
        {
            if (w == 0 || h == 0) return new Color(0, 0, 0, 0);
            float fx = u * w - 0.5f, fy = v * h - 0.5f;
            int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
            float tx = fx - x0, ty = fy - y0;
            Color bottom = Mix(Pixel(x0, y0), Pixel(x0 + 1, y0), tx);
            Color top = Mix(Pixel(x0, y0 + 1), Pixel(x0 + 1, y0 + 1), tx);
            return Mix(bottom, top, ty);
        }

        static Color Mix(Color a, Color b, float t) =>
            new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);

        internal void CheckBlock(int x, int y, int bw, int bh)
        {
            if (bw < 0 || bh < 0 || x < 0 || y < 0 || x + bw > w || y + bh > h)
                throw new ArgumentException($"Texture rectangle is out of bounds ({x},{y} {bw}x{bh} in {w}x{h} texture '{name}')");
        }
    }
}
