using UnityEngine;

public class RotateCameraAroundPivot : MonoBehaviour {

    public float rotateX = 0;
    public float rotateY = 0;
    public float distance = 0;

    public Vector3 atPoint = Vector3.zero;

    public bool autoSetDistance = true;

    /// <summary>
    /// With autoSetDistance, the camera's starting distance to atPoint becomes the orbit radius.
    /// </summary>
    private void Start() {
        if (autoSetDistance) {
            distance = Vector3.Distance(atPoint, transform.position);
        }
    }

    private void Update() {
        // Rotate (0,0,-distance) by pitch rotateX and yaw rotateY around atPoint. For example,
        // rotateY=90 and distance=5 give atPoint + (-5,0,0).
        var transformMatrix = Matrix4x4.TRS(atPoint, Quaternion.Euler(rotateX,rotateY,0),Vector3.one);
        Vector3 position = transformMatrix.MultiplyPoint(new Vector3(0.0f, 0.0f, -distance));
        
        transform.position = position;
        transform.LookAt(atPoint);
    }

}
