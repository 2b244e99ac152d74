/*
 * Tilts the camera from the device gyroscope: each frame the rotation rate is negated, scaled by
 * rotationAmout, added to the sibling RotateCameraAroundPivot's rotateX and rotateY, clamped, and
 * eased toward.
 */
using UnityEngine;


[RequireComponent (typeof(RotateCameraAroundPivot))]
public class AccelerationBasedRotation: MonoBehaviour
{
	RotateCameraAroundPivot rot;
	public Vector3 acc;
	public float rotationAmout = 0.1f;

	public float minRotation = -10f;
	public float maxRotation = 10f;
	public float webGLSpeed = 0.1f;

	// Use this for initialization
	void Start ()
	{
		rot = GetComponent<RotateCameraAroundPivot> ();
		Input.gyro.enabled = true;
	}

	/// <summary>
	/// Wraps once into -180..180 before clamping, so 350 becomes -10 and stays -10 instead of
	/// clamping to maxRotation.
	/// </summary>
	private float ClampAngle (float value, float min, float max)
	{
		if (value > 180.0f) {
			value -= 360f;
		}
		if (value < -180.0f) {
			value += 360.0f;
		}
		return Mathf.Clamp (value, min, max);
	}

	float velocityX = 0.0f;
	float velocityY = 0.0f;

	void Update ()
	{
		acc = -Input.gyro.rotationRate * rotationAmout;

		rot.rotateX = Mathf.SmoothDampAngle (rot.rotateX, ClampAngle (rot.rotateX + acc.x, minRotation, maxRotation), ref velocityX, Time.deltaTime);
		rot.rotateY = Mathf.SmoothDampAngle (rot.rotateY, ClampAngle (rot.rotateY + acc.y, minRotation, maxRotation), ref velocityY, Time.deltaTime);
	}
}
