/*
 * Draws a white wire sphere of radius around this object as a gizmo.
 */
using UnityEngine;

public class MathTestCircle : MonoBehaviour {
public float radius = 1;
	void OnDrawGizmos () {
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(transform.position, radius);
    }
}
