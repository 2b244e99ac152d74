/*
 * Draws a gizmo line from this object to lineEnd, red when MathExt.IntersectionLineSegmentCircle
 * reports the circle's position and radius are hit, otherwise green.
 */
using UnityEngine;

public class MathTestLine : MonoBehaviour {
	public Transform lineEnd;
	public MathTestCircle cirle;
	void OnDrawGizmos () {
		bool intersects = MathExt.IntersectionLineSegmentCircle(transform.position, lineEnd.position, cirle.transform.position, cirle.radius);
        Gizmos.color = intersects ? Color.red : Color.green;
        Gizmos.DrawLine(transform.position, lineEnd.position);
    }
}
