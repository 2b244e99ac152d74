// Stand-in for UnityEngine.Input and Gyroscope (Unity input): the gyroscope the game reads; its rotation rate is settable here (stand-in only).
namespace UnityEngine
{
    public class Gyroscope
    {
        Vector3 rate;

        public bool enabled { get; set; }

        // Reads zero while the gyroscope is off.
        public Vector3 rotationRate
        {
            get => enabled ? rate : Vector3.zero;
            set => rate = value;
        }
    }

    public static class Input
    {
        public static Gyroscope gyro { get; private set; } = new Gyroscope();

        public static void ResetStandIn() { gyro = new Gyroscope(); }
    }
}
