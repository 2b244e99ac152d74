// Stand-in for UnityEngine.Mesh and MeshFilter (Unity rendering): vertex, uv and triangle arrays with Unity's checks, and bounds.
namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        Vector2[] uvs = new Vector2[0];
        int[] tris = new int[0];
        public Mesh() { }

        // Getters hand out copies, as Unity does.
        public Vector3[] vertices
        {
            get => (Vector3[])verts.Clone();
            set
            {
                var v = value ?? new Vector3[0];
                foreach (int t in tris)
                    if (t >= v.Length)
                    {
                        Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array.");
                        return;
                    }
                verts = (Vector3[])v.Clone();
                if (uvs.Length != 0 && uvs.Length != verts.Length) uvs = new Vector2[0];
            }
        }

        public Vector2[] uv
        {
            get => (Vector2[])uvs.Clone();
            set
            {
                var v = value ?? new Vector2[0];
                if (v.Length != 0 && v.Length != verts.Length)
                {
                    Debug.LogError("Mesh.uv is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
                    return;
                }
                uvs = (Vector2[])v.Clone();
            }
        }

        public int[] triangles
        {
            get => (int[])tris.Clone();
            set
            {
                var t = value ?? new int[0];
                if (t.Length % 3 != 0)
                {
                    Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
                    return;
                }
                foreach (int i in t)
                    if (i < 0 || i >= verts.Length)
                    {
                        Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
                        return;
                    }
                tris = (int[])t.Clone();
                RecalculateBounds();
            }
        }

        public Bounds bounds { get; set; }

        public void Clear()
        {
            verts = new Vector3[0];
            uvs = new Vector2[0];
            tris = new int[0];
            bounds = new Bounds(Vector3.zero, Vector3.zero);
        }

        public void RecalculateBounds()
        {
            if (verts.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
            Vector3 min = verts[0], max = verts[0];
            foreach (var v in verts)
            {
                min = new Vector3(System.Math.Min(min.x, v.x), System.Math.Min(min.y, v.y), System.Math.Min(min.z, v.z));
                max = new Vector3(System.Math.Max(max.x, v.x), System.Math.Max(max.y, v.y), System.Math.Max(max.z, v.z));
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }
}
