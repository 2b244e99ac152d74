// Stand-in for UnityEngine.Light (Unity rendering): a light's intensity; on/off through Behaviour.enabled.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }
}
