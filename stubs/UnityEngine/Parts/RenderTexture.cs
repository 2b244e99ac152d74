// Stand-in for UnityEngine.RenderTexture (Unity rendering): an off-screen pixel target that Graphics.Blit writes and ReadPixels reads.
namespace UnityEngine
{
    public enum RenderTextureFormat { ARGB32 = 0 }

    public class RenderTexture : Texture
    {
        bool created;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : base(width, height) { }

        public static RenderTexture active { get; set; }

        public bool IsCreated() => created;
        public bool Create() { created = true; return true; }
        public void Release() { created = false; }

        public static void ResetStandIn() { active = null; }
    }

    public static class Graphics
    {
        // Copies source into dest (sampled to dest's size). The material's shader can't run here,
        // so the copy is plain and the shader is only logged.
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            dest.Create();
            for (int y = 0; y < dest.height; y++)
                for (int x = 0; x < dest.width; x++)
                    dest.pixels[y * dest.width + x] = source.width == dest.width && source.height == dest.height
                        ? source.pixels[y * source.width + x]
                        : Texture.Quantize(source.Bilinear((x + 0.5f) / dest.width, (y + 0.5f) / dest.height));
            Debug.Log("[gfx] Blit " + source.name + " -> render texture " + dest.width + "x" + dest.height
                + (mat != null ? " with material " + mat.name + " (shader not run)" : ""));
        }
    }
}
