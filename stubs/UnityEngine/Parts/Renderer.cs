// Stand-in for UnityEngine.Renderer, MeshRenderer, SpriteRenderer and LineRenderer (Unity rendering): materials, sprite, bounds and the enabled flag.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material shared;

        public bool enabled { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

        // Like Unity: reading gives this renderer its own copy of an assigned material the first
        // time, so changing it changes this object only.
        public Material material
        {
            get
            {
                if (shared != null && shared.instanceOwner != this)
                {
                    shared = new Material(shared) { name = shared.name + " (Instance)" };
                    shared.instanceOwner = this;
                }
                return shared;
            }
            set => shared = value;
        }

        // World-space box around what is drawn; a point at the object's position for the base.
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class MeshRenderer : Renderer
    {
        // The MeshFilter's mesh bounds carried into world space.
        public override Bounds bounds
        {
            get
            {
                var filter = GetComponent<MeshFilter>();
                if (filter == null || filter.sharedMesh == null) return base.bounds;
                Bounds local = filter.sharedMesh.bounds;
                Vector3 c = local.center, e = local.extents;
                Matrix4x4 m = transform.localToWorldMatrix;
                Vector3 min = Vector3.zero, max = Vector3.zero;
                for (int i = 0; i < 8; i++)
                {
                    var p = m.MultiplyPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
                    if (i == 0) { min = p; max = p; continue; }
                    min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
                    max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class LineRenderer : Renderer
    {
        public void SetWidth(float start, float end) { }

        public void SetVertexCount(int count) { }

        Vector3[] positions = new Vector3[0];

        public void SetPositions(Vector3[] newPositions) { positions = (Vector3[])newPositions.Clone(); }

        public Vector3 GetPosition(int index) { return positions[index]; }
    }
}
