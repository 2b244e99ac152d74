// Stand-in for UnityEngine.Sprite (Unity 2D): a rectangle of a texture with a pivot.
namespace UnityEngine
{
    public enum SpriteMeshType { FullRect = 0, Tight = 1 }

    public class Sprite : Object
    {
        Sprite() { }

        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f, 0, SpriteMeshType.Tight);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
        {
            if (texture == null) throw new System.ArgumentNullException(nameof(texture));
            // Keeps only the texture; Unity also keeps rect, pivot and pixelsPerUnit.
            return new Sprite { texture = texture };
        }
    }
}
