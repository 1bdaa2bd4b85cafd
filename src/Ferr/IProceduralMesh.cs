using UnityEngine;

namespace Ferr
{
    /// <summary>
    /// Both properties are get-only, so callers cannot replace the mesh or filter through this
    /// interface.
    /// </summary>
    public interface IProceduralMesh
    {
        Mesh MeshData      { get; }
        MeshFilter MeshFilter { get; }

        void Build(bool aFullBuild);
    }
}
