// Stand-in for UnityEngine.ParticleSystem (Unity effects): start colour and time; emitting is logged, nothing is simulated.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public Color startColor { get; set; } = new Color(1, 1, 1, 1);
        public float time { get; set; }

        public void Play() { }
        public void Stop() { }
        public void Clear() { }

        public void Emit(int count)
        {
            Debug.Log("[particles] " + gameObject.name + " emits " + count);
        }
    }
}
