// Stand-in of Ferr2D Terrain (Ferr2DT_PathTerrain, Ferr2D_Path, Ferr.IBlendPaintType): the path, its vertex scales
// and its edge collider are real; no mesh is made. Own code, not Ferr2D's.
using System.Collections.Generic;
using UnityEngine;

/// <summary>The points of a terrain's path, in the object's local space.</summary>
public class Ferr2D_Path : MonoBehaviour
{
    public List<Vector2> pathVerts = new List<Vector2>();
}

/// <summary>A terrain along the Ferr2D_Path on the same object.</summary>
public class Ferr2DT_PathTerrain : MonoBehaviour
{
    /// <summary>
    /// The game's Ferr2DT_FillMode (src/Ferr2DT_FillMode.cs). That enum lives in the game's own assembly, which this one
    /// can't see, so it is kept as a System.Enum; the game only sets it.
    /// </summary>
    public System.Enum fill;
    public bool smoothPath;
    public bool createCollider = true;
    public bool useEdgeCollider;
    public PhysicsMaterial2D physicsMaterial2D;
    /// <summary>One scale per path vertex; Build sizes it to the path.</summary>
    public List<float> vertScales = new List<float>();

    /// <summary>The path on this object (added if it has none).</summary>
    public Ferr2D_Path Path
    {
        get
        {
            Ferr2D_Path path = GetComponent<Ferr2D_Path>();
            return path != null ? path : gameObject.AddComponent<Ferr2D_Path>();
        }
    }

    public void ClearPoints()
    {
        Path.pathVerts.Clear();
        vertScales.Clear();
    }

    /// <summary>
    /// Sizes vertScales to the path (existing values kept, new ones 1) and, with createCollider and useEdgeCollider,
    /// puts the path's points and the terrain's material on the object's EdgeCollider2D (added if absent). The path is used as it is, not smoothed.
    /// </summary>
    public void Build(bool Gizmo = false)
    {
        int count = Path.pathVerts.Count;
        if (vertScales.Count > count)
        {
            vertScales.RemoveRange(count, vertScales.Count - count);
        }
        while (vertScales.Count < count)
        {
            vertScales.Add(1f);
        }
        if (createCollider && useEdgeCollider)
        {
            EdgeCollider2D edge = GetComponent<EdgeCollider2D>();
            if (edge == null)
            {
                edge = gameObject.AddComponent<EdgeCollider2D>();
            }
            edge.points = GetColliderVerts()[0].ToArray();
            if (physicsMaterial2D != null)
            {
                edge.sharedMaterial = physicsMaterial2D;
            }
        }
    }

    /// <summary>The collider's polyline: the path's points, as one list.</summary>
    public List<List<Vector2>> GetColliderVerts()
    {
        return new List<List<Vector2>> { new List<Vector2>(Path.pathVerts) };
    }
}

namespace Ferr
{
    /// <summary>A blend painter, as handed to Ferr.IBlendPaintable.</summary>
    public interface IBlendPaintType { }
}
