/*
 * Turns a rigidbody about the world Y axis at speed degrees per second by setting, each physics
 * step, an absolute yaw of elapsed time × speed applied on top of the rotation it had at Start.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    public float speed = 90;

    private Rigidbody rb;
    private Quaternion quat;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        quat = transform.rotation;
    }

    private void FixedUpdate()
    {
        var deltaRotation = Quaternion.Euler(0, Time.time * speed, 0);
        var endRotation = deltaRotation * quat;
        rb.MoveRotation(endRotation);
    }
}
