// Stand-in of SimpleJSON: the project only imports the namespace, so it holds nothing but a marker type.
namespace SimpleJSON
{
    /// <summary>A namespace is seen from another assembly only if a type is in it; this keeps `using SimpleJSON;` valid.</summary>
    internal static class NamespaceMarker
    {
    }
}
