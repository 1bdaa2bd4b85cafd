// Stand-in of the Unity engine's namespaces that src imports but uses nothing from (U2D, Rendering, Networking, Serialization).
// A namespace is visible from another assembly only through a type in it, so each holds one internal marker.
namespace UnityEngine.U2D { internal static class NamespaceMarker { } }
namespace UnityEngine.Rendering { internal static class NamespaceMarker { } }
namespace UnityEngine.Networking { internal static class NamespaceMarker { } }
namespace UnityEngine.Serialization { internal static class NamespaceMarker { } }
