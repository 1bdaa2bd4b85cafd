/*
 * On start, rebuilds each assigned Ferr2D terrain from its own path points, forcing smooth edges,
 * an edge collider and a closed fill.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

public class TerrainRebuilderForAITest : MonoBehaviour
{
    public Ferr2DT_PathTerrain[] Paths;
    
    void Start()
    {
        for (int i = 0; i < Paths.Length; i++)
        {
            // The points are copied out first so they survive ClearPoints and can be added back.
            List<Vector2> _pathPoints = new List<Vector2>();

            for (int j = 0; j < Paths[i].Path.pathVerts.Count; j++)
            {
                _pathPoints.Add(Paths[i].Path.pathVerts[j]);
            }

            Paths[i].ClearPoints();
            for (int j = 0; j < _pathPoints.Count; j++)
            {
                Paths[i].Path.pathVerts.Add(_pathPoints[j]);
            }

            Paths[i].useEdgeCollider = true;
            Paths[i].smoothPath = true;
            Paths[i].fill = Ferr2DT_FillMode.Closed;
            Paths[i].Build();
        }
    }
}
