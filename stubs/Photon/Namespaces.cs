// Stand-in for the namespaces Photon.Pun and Photon.Realtime (PUN 2), which src/ only names in using directives.
namespace Photon.Pun
{
    internal static class PunNamespacePlaceholder { }
}

namespace Photon.Realtime
{
    internal static class RealtimeNamespacePlaceholder { }
}
