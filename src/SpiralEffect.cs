using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class SpiralEffect : MonoBehaviour
{
    LineRenderer lr;

    public float radius = 0.1f;
    public float degrees = 360f;
    public float elevationPr360 = 1f;

    public float segments = 30;
    public float rotationSpeed = 30;

    // Use this for initialization
    void Start()
    {
        BuildGeometry();
    }

    // Update is called once per frame
    void Update()
    {
        // Replaces the whole rotation each frame with a yaw from Time.time, so X or Z rotation set
        // elsewhere is lost.
        transform.eulerAngles = new Vector3(0, rotationSpeed * Time.time, 0);
    }

    /// <summary>
    /// Builds floor(segments)+1 points from angle 0 towards degrees. The defaults, 360° and 30
    /// segments, give 31 points 12° apart, with first and last sharing X and Z.
    /// </summary>
    void BuildGeometry()
    {
        lr = GetComponent<LineRenderer>();

        float degreesInRads = Mathf.PI / 180 * degrees;
        float segmentSizeInRads = degreesInRads / segments;
        // The rise per point: elevationPr360 for each full turn, shared by the segments.
        float elevationSegmenet = elevationPr360 * (degreesInRads / (Mathf.PI * 2)) / segments;

        // Create my positions list
        List<Vector3> linePositions = new List<Vector3>();
        for (var r = 0; r <= segments; r++)
        {
            linePositions.Add(new Vector3(Mathf.Sin(r * segmentSizeInRads) * radius, elevationSegmenet * r,
                Mathf.Cos(r * segmentSizeInRads) * radius));
        }
        lr.SetVertexCount(linePositions.Count);
        lr.SetPositions(linePositions.ToArray());
    }
}
