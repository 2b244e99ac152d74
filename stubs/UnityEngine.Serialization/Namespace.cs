// Stand-in for the namespace UnityEngine.Serialization (Unity), which src/ only names in a using directive.
namespace UnityEngine.Serialization
{
    internal static class SerializationNamespacePlaceholder { }
}
