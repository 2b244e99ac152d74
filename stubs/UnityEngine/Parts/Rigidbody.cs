// Stand-in for UnityEngine.Rigidbody (Unity physics): no simulation; MoveRotation turns the transform.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
    }
}
