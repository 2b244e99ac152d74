using UnityEngine;
using System.Collections.Generic;

// See: https://en.wikipedia.org/wiki/Vertex_(computer_graphics)#Formats
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class OutlineEffect : MonoBehaviour
{
    // Will be used to draw outline on later
    Mesh destMesh;
    //Public variables which affect the whole effect
    private MeshRenderer meshRenderer;
    private MeshFilter meshFilter;
    public int graphCulledRemoved;
    public int shortLinesRemoved;
    public Mesh sourceMesh;
    public float minAngle = 1f; // Minimum angle between two triangles to create an outline
    public float viewOffset = 0.1f; // Vertex offset directly on camera (-z of world-view/-y of clip-space to push outlines away from camera)
    public float outlineWidth = 0.1f; // Thickness of outline
    public float minimumScreenspace = 10; // Minimum screen length a line must have to be rendered, avoid too many tiny outlines
    public bool debug = false;
    void Start()
    {
        meshRenderer = GetComponent<MeshRenderer>();
        meshFilter = GetComponent<MeshFilter>();
    }
    //Some vector arithmetic helper methods:

    int EdgeToKey(int i1, int i2)
    {

        // Switch to ensure e1 is up, e2 is down
        if (i1 > i2)
        {
            // Sorting gives both directions of an edge one key: (5, 3) and (3, 5) both give 3 *
            // 65536 + 5 = 196613. Keys stay unique only while indices are below 65536.
            int tmp = i1;
            i1 = i2;
            i2 = tmp;
        }

        // Left shift by 16
        return (i1 << 16) + i2;
    }
    void Swap(List<int> x, int a, int b)
    {
        var tmp = x[a];
        x[a] = x[b];
        x[b] = tmp;
    }
    /// <summary>
    /// Swapping the first two indices reverses winding, so the face ends up pointing against view.
    /// </summary>
    void FlipNormalIfNeeded(Vector3 view, List<int> indices, List<Vector3> pos, int firstTriangleIndex)
    {
        // Get normal of triangle
        var e1 = pos[indices[firstTriangleIndex + 1]] - pos[indices[firstTriangleIndex + 0]];
        var e2 = pos[indices[firstTriangleIndex + 2]] - pos[indices[firstTriangleIndex + 0]];
        if (Vector3.Dot(view, Vector3.Cross(e1, e2)) > 0)
        {
            // Positive dot means facing same direction (0 < theta < 90), swap to ensure facing opposite direction
            Swap(indices, firstTriangleIndex, firstTriangleIndex + 1);
        }
    }
    /// <summary>
    /// Treats each index pair as a directed line. From each line it searches for a path back to
    /// that line's start vertex. It returns the first closed loop as index pairs, or null if none
    /// exists.
    /// </summary>
    List<int> FindLoopUsingGraphSearch(List<int> indices)
    {
        // BFS is O(m), where m is the number of edges in the graph
        // Use this algorithm if graph search is optimal, and if there are many sharp-angle vertices

        // Convert set of vertex pairs to the nodes and connectivity used by the graph search
        GraphSearch.TupleList<int, int> nodes = new GraphSearch.TupleList<int, int>(); // Each node is a pair of vertices corresponding to a line
        GraphSearch.TupleList<int, int> adjacent = new GraphSearch.TupleList<int, int>(); // Two lines are adjacent if they share a common vertex
        for (int i = 0; i < indices.Count; i += 2)
        {
            nodes.Add(new Tuple<int, int>(indices[i], indices[i + 1]));
        }
        // Lines are adjacent when one's end equals another's start. Every pair is compared, so
        // this step is quadratic in line count.
        for (int i = 0; i < nodes.Count; ++i)
        {
            var curr = nodes[i].Item2;
            for (int j = 0; j < nodes.Count; ++j)
            {
                var candidate = nodes[j].Item1;
                if (curr == candidate) adjacent.Add(i, j);
            }
        }
        // Create graph to execute depth-first traversal on
        var g = new GraphSearch.Graph<Tuple<int, int>>(nodes.ToArray(), adjacent);
        // Find loop
        for (int i = 0; i < nodes.Count; ++i) {
            graphCulledRemoved = 0;

            // Take first node as lowest vertex in set (loop will always start with lowest vertex, and line segments will always go from low to high)
            var loop = GraphSearch.BfsGraphSearch(g, i, pair => pair.Item2 == indices[i * 2]);
            if (loop.Count > 0)
            {
                // Convert list of node indices to list of vertex indices
                var dst = new List<int>();
                foreach (var j in loop)
                {
                    dst.Add(nodes[j].Item1);
                    dst.Add(nodes[j].Item2);
                }
                // Counts the indices left out of the returned loop.
                graphCulledRemoved = indices.Count - dst.Count;
                return dst;
            }
        }
        return null;
    }
    List<int> FindShortestPath(List<int> indices, Vector3[] pos)
    {
        return ShortestPathLineSegments.FindShortestPath(indices, pos, 0);
    }
    // Remove line segments which result in outlines that are too small
    List<int> RemoveShortLines(List<int> indices, Camera cam)
    {
        shortLinesRemoved = 0;

        // Dynamically remove from list (instead of creating new list) to avoid allocation
        for (int i = indices.Count - 2; i >= 0; i -= 2)
        {
            // Walking pairs backwards keeps RemoveRange from shifting pairs not yet visited. The
            // list must hold an even number of indices.
            var i1 = indices[i];
            var i2 = indices[i + 1];

            var x1 = cam.WorldToScreenPoint(transform.localToWorldMatrix.MultiplyPoint(sourceMesh.vertices[i1]));
            var x2 = cam.WorldToScreenPoint(transform.localToWorldMatrix.MultiplyPoint(sourceMesh.vertices[i2]));
            var diff = x1 - x2;
            // Screen z is depth, so only the pixel distance in x and y is compared with
            // minimumScreenspace.
            diff.z = 0;
            if (diff.magnitude < minimumScreenspace)
            {
                // Remove and replace all occurrences of points in removed line with other side of removed line
                // In a worst-case scenario, it could reintroduce a previously removed line back into the set. This will result in that line being removed in a future iteration
                indices.RemoveRange(i, 2);
                ++shortLinesRemoved;
                // The removed line's two endpoints swap places everywhere else in the list.
                for (int j = 0; j < indices.Count; ++j)
                {
                    if (indices[j] == i1)
                    {
                        indices[j] = i2;
                    }
                    else if (indices[j] == i2)
                    {
                        indices[j] = i1;
                    }
                }
            }
        }
        return indices;
    }
    /// <summary>
    /// Builds destMesh, an extruded quad strip along sourceMesh's silhouette as seen from cam, in
    /// sourceMesh's local space. Gizmo calls only belong in gizmo drawing, hence drawGizmo.
    /// </summary>
    void UpdateOutlineMesh(Camera cam, bool drawGizmo = true)
    {
        List<int> outlineIndices = new List<int>();

        // Transform vertices to camera clip space
        Vector3[] clipspaceVertices = new Vector3[sourceMesh.vertices.Length];
        // MultiplyPoint divides by w, so after the divide the z sign of a triangle's cross product
        // tells which way it faces the camera.
        Matrix4x4 localToClipMatrix = cam.projectionMatrix * cam.worldToCameraMatrix * transform.localToWorldMatrix;
        for (int i = 0; i < clipspaceVertices.Length; ++i)
        {
            clipspaceVertices[i] = localToClipMatrix.MultiplyPoint(sourceMesh.vertices[i]);
        }

        // Normal/Direction of each edge
        Dictionary<long, Vector3> edgeDict = new Dictionary<long, Vector3>();

        // For every triangle
        for (int i = 0; i < sourceMesh.triangles.Length; i += 3)
        {
            // Edge order follows the mesh winding, so normals of neighbouring triangles are
            // comparable.
            var normal = Vector3.Cross(
                clipspaceVertices[sourceMesh.triangles[i + 1]] - clipspaceVertices[sourceMesh.triangles[i + 0]],
                clipspaceVertices[sourceMesh.triangles[i + 2]] - clipspaceVertices[sourceMesh.triangles[i + 1]]
            ).normalized;
            // For every edge in triangle
            for (int j = 0; j < 3; ++j)
            {
                var index1 = sourceMesh.triangles[i + j];            
                var index2 = sourceMesh.triangles[i + (j + 1) % 3];

                var key = EdgeToKey(index1, index2);

                var other = new Vector3();
                if (edgeDict.TryGetValue(key, out other))
                {
                    // Other(triangle) has face oriented toward/away camera
                    var angle = Vector3.Angle(normal, other);

                    // An edge is outlined only when its second triangle differs by more than
                    // minAngle degrees and faces the other way. Border edges, seen once, never
                    // qualify. A third triangle on an edge is compared with the first.
                    var diffOrient = Mathf.Sign(other.z) != Mathf.Sign(normal.z);
                    if (angle > minAngle && diffOrient)
                    {
                        // There is an outline on this edge                        
                        outlineIndices.Add(index1);
                        outlineIndices.Add(index2);
                        if (drawGizmo)
                        {
                            Gizmos.DrawLine(
                                transform.localToWorldMatrix.MultiplyPoint(sourceMesh.vertices[index1]),
                                transform.localToWorldMatrix.MultiplyPoint(sourceMesh.vertices[index2])
                            );
                        }
                    }
                }
                else
                {
                    // unoccupied, just add
                    edgeDict.Add(key, normal);
                }
            }
        }

        // Optimize outline by creating a line/line strip from the outline
        // This is what all the complexity in this scripts constructor is doing
        // Doing this step will reduce outline draw calls significantly, especially if the direction of the outline varies greatly around the shape (more variation = more draw calls)
        // Number of draw calls will be equal to number of "jaggies", each jaggy is created by a new outline in a different direction than previous 
        outlineIndices = FindShortestPath(outlineIndices, sourceMesh.vertices);

        // Drop lines that are too short on screen
        outlineIndices = RemoveShortLines(outlineIndices, cam);

        // Draw poor-man's gradient (Actual gradient texture is more effecient during rendering)
        for (int i = 0; i < outlineIndices.Count; i += 2)
        {
            // Gray runs from black at the path start upward: 8 indices give 0, 0.25, 0.5, 0.75.
            float grayscale = (float)i / outlineIndices.Count;
            Gizmos.color = new Color(grayscale, grayscale, grayscale);
            if (drawGizmo)
            {
                Gizmos.DrawLine(
                    transform.localToWorldMatrix.MultiplyPoint(sourceMesh.vertices[outlineIndices[i + 0]]),
                    transform.localToWorldMatrix.MultiplyPoint(sourceMesh.vertices[outlineIndices[i + 1]])
                );
            }
        }

        // Extrude outline to generate mesh
        // Currently very slow because of allocations
        List<Vector3> outlineLineDirs = new List<Vector3>();
        List<Vector3> viewSpaceNormals = new List<Vector3>();
        for (int i = 0; i < outlineIndices.Count; i += 2)
        {
            // One unit direction per segment, in local space, indexed by i / 2.
            var outlineLineDir = (sourceMesh.vertices[outlineIndices[i + 1]] - sourceMesh.vertices[outlineIndices[i + 0]]).normalized;
            outlineLineDirs.Add(outlineLineDir);
        }
        for (int i = 0; i < sourceMesh.vertices.Length; ++i)
        {
            // This is the direction from the camera to each vertex, in local space. Adding it
            // times viewOffset pushes vertices away from the camera.
            viewSpaceNormals.Add(transform.worldToLocalMatrix.MultiplyVector(transform.localToWorldMatrix.MultiplyPoint(sourceMesh.vertices[i]) - cam.transform.position).normalized);
        }
        // Needs to generate 6 verts per outline-segment (see model below)
        // Cant use indexing because all normals will exclude same vertex point, instead we need different normals for different vertices (though same face-normal in world-space)
        List<Vector3> destVertices = new List<Vector3>();
        List<Vector2> uv = new List<Vector2>();
        List<int> destTriangles = new List<int>();

        // (Reuse of vertices could decrease number of vertices, but CBA to rewrite code after)
        //      ...end
        // d6---d5---e1
        //  |    |    |
        //  |    |    |
        // d1---d2---e2---d4---d3
        //  |   offs   |    |    |
        //  |   ets    |    |    |
        // ...start    |    |    |
        //            d6---d5---e1
        //             |    |    |
        //             |    |    |
        //            d1---d2---e2
        // Repeated for every edge of the line (either as strip or connected line-strips-r-loop)

        for (int i = 0; i < outlineIndices.Count; i += 2)
        {
            // Instead of getting direction of line, take average of both lines to create smooth-cusp around shape (instead of gaps)                                            
            var n = outlineLineDirs[(i / 2 - 1 + outlineLineDirs.Count) % outlineLineDirs.Count];
            // Neighbours wrap around: with 3 segments, segment 0 averages with segment 2 before it
            // and segment 1 after it.
            var dir1 = n + outlineLineDirs[i / 2];
            dir1.Normalize();
            var n2 = outlineLineDirs[i / 2];
            var dir2 = n2 + outlineLineDirs[((i / 2) + 1) % outlineLineDirs.Count];
            dir2.Normalize();

            // Direction outline should be extruded along (outlineLineDir is encased by outlines in both directions)            
            var extrusionNormal = Vector3.Cross(viewSpaceNormals[outlineIndices[i + 0]], dir1).normalized * outlineWidth * 0.5f;
            // Points the offset away from the local origin, so extrusion goes outward for shapes
            // built around their pivot.
            if (Vector3.Dot(extrusionNormal, sourceMesh.vertices[outlineIndices[i + 0]]) < 0)
            {
                extrusionNormal = -extrusionNormal; // Flip normal for correct extrusion for meshes pointing inward
            }

            var extrusionNormal2 = Vector3.Cross(viewSpaceNormals[outlineIndices[i + 1]], dir2).normalized * outlineWidth * 0.5f;
            if (Vector3.Dot(extrusionNormal2, sourceMesh.vertices[outlineIndices[i + 1]]) < 0)
            {
                extrusionNormal2 = -extrusionNormal2;
            }
            // Keeps both ends offset to the same side so the quad does not twist.
            if (Vector3.Angle(extrusionNormal, extrusionNormal2) > 90)
            {
                // Flip if not facing correct direction
                extrusionNormal2 = -extrusionNormal2;
            }

            // Index of starting vertex of this cap
            var startIndex = destVertices.Count;

            // Quad corners are: 0 start offset, 1 end offset, 2 end on the line, 3 start on the
            // line. Later segments reuse the previous quad's 1 and 2 as their 0 and 3, so the
            // strip has no gaps.
            if (i == 0)
            {
                destVertices.Add(sourceMesh.vertices[outlineIndices[i + 0]] + extrusionNormal + viewSpaceNormals[outlineIndices[i + 0]] * viewOffset);
            }
            else
            {
                destVertices.Add(destVertices[startIndex - 3]);
            }

            // Closing reuses the first quad's corners 0 and 3, which assumes the path ends where
            // it began. A single segment has no first quad to close on.
            if (i > 0 && i == outlineIndices.Count - 2)
            {
                // Repair joint between end of strip and beginning of strip
                destVertices.Add(destVertices[0]);
                destVertices.Add(destVertices[3]);
            }
            else
            {
                destVertices.Add(sourceMesh.vertices[outlineIndices[i + 1]] + extrusionNormal2 + viewSpaceNormals[outlineIndices[i + 1]] * viewOffset);
                destVertices.Add(sourceMesh.vertices[outlineIndices[i + 1]] + viewSpaceNormals[outlineIndices[i + 1]] * viewOffset);
            }

            if (i == 0)
            {
                destVertices.Add(sourceMesh.vertices[outlineIndices[i + 0]] + viewSpaceNormals[outlineIndices[i + 0]] * viewOffset);
            }
            else
            {
                destVertices.Add(destVertices[startIndex - 2]); // Shared with previous segment
            }

            // Order: clockwise or counter-clockwise
            var normal = viewSpaceNormals[outlineIndices[i + 0]];
            // Each quad maps the full 0 to 1 texture square.
            uv.Add(new Vector2(0, 0));
            uv.Add(new Vector2(1, 0));
            uv.Add(new Vector2(1, 1));
            uv.Add(new Vector2(0, 1));

            // Split quad
            destTriangles.Add(startIndex + 0);
            destTriangles.Add(startIndex + 1);
            destTriangles.Add(startIndex + 2);
            // Each half is rewound to face back along the camera-to-vertex ray, toward the camera.
            FlipNormalIfNeeded(normal, destTriangles, destVertices, destTriangles.Count - 3);

            destTriangles.Add(startIndex + 0);
            destTriangles.Add(startIndex + 2);
            destTriangles.Add(startIndex + 3);
            FlipNormalIfNeeded(normal, destTriangles, destVertices, destTriangles.Count - 3);
            if (drawGizmo)
            {
                // Draw extrusion normals
                for (int j = 0; j < 4; ++j)
                {
                    Gizmos.DrawLine(transform.localToWorldMatrix.MultiplyPoint(destVertices[startIndex + j]),
                        transform.localToWorldMatrix.MultiplyPoint(destVertices[startIndex + (j + 1) % 4]));
                }
            }
        }
        // The mesh is reused. Clearing before assigning lets the vertex count shrink without old
        // triangles pointing past the new vertices.
        if (destMesh == null)
        {
            destMesh = new Mesh();
        }
        destMesh.Clear();
        destMesh.vertices = destVertices.ToArray();
        destMesh.uv = uv.ToArray();
        destMesh.triangles = destTriangles.ToArray();
        // No normals are generated. Bounds are recalculated so culling uses the new shape.
        destMesh.RecalculateBounds();
    }
    /// <summary>
    /// Builds once for Camera.main's current view. Nothing rebuilds it when the camera or the
    /// object moves.
    /// </summary>
    public void EnableEffect()
    {
        // Update normals...
        UpdateOutlineMesh(Camera.main, false);

        // Fetched here too in case this runs before Start.
        if (meshRenderer == null) { meshRenderer = GetComponent<MeshRenderer>(); }
        if (meshFilter == null) { meshFilter = GetComponent<MeshFilter>(); }

        // This replaces the filter's mesh, so the shape to outline must come from sourceMesh.
        meshFilter.sharedMesh = destMesh;

        meshRenderer.enabled = true;
    }
    public void DisableEffect()
    {
        meshRenderer.enabled = false;
    }
    void Update()
    {
    }
    /// <summary>
    /// With debug on, rebuilds from the scene camera on every gizmo pass and draws the intermediate
    /// lines.
    /// </summary>
    public void OnDrawGizmosSelected()
    {
        if (sourceMesh != null && debug)
        {
            UpdateOutlineMesh(Camera.current);
            if (meshRenderer == null) { meshRenderer = GetComponent<MeshRenderer>(); }
            if (meshFilter == null) { meshFilter = GetComponent<MeshFilter>(); }

            meshFilter.sharedMesh = destMesh;
        }
    }
}
