// Stand-in for UnityEngine.Rendering.ShadowCastingMode (Unity rendering): how a renderer casts shadows.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1 }
}
