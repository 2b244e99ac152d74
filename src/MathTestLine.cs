using UnityEngine;

public class MathTestLine : MonoBehaviour {
	public Transform lineEnd;
	public MathTestCircle cirle;
	void OnDrawGizmos () {
		bool asd = MathExt.IntersectionLineSegmentCircle(transform.position, lineEnd.position, cirle.transform.position, cirle.radius);
        // Red when the segment meets the circle; green when it misses.
        Gizmos.color = asd ? Color.red : Color.green;
        Gizmos.DrawLine(transform.position, lineEnd.position);
    }
}
