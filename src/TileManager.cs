/*
 * Holds the scene's tiles and, in Init, prepares a line renderer, an empty render list, a
 * two-point gap buffer and a VectorMath helper before InitTiles.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileManager : MonoBehaviour
{
    public List<Tile> Tiles;

    private Vector3[] _noRopeToCeilingGap;
    private LineRenderer _lineRenderer;
    private float _lineWidth;
    private List<Vector3> _pointsToRender;
    public Debugger DebugManager;
    public VectorMath VectorMath;

    public void Init()
    {
        _lineWidth = 10;
        // The LineRenderer must be on this same GameObject, or GetComponent returns null.
        _lineRenderer = GetComponent<LineRenderer>();
        _pointsToRender = new List<Vector3>();
        _noRopeToCeilingGap = new Vector3[2] { new Vector3(), new Vector3() };
        VectorMath = new VectorMath();
        InitTiles();
    }

    void InitTiles()
    {
    }



    Color GetRandomColor()
    {
        Color result = new Color(Random.Range(0.0f, 1f), Random.Range(0.0f, 1f), Random.Range(0.0f, 1f));
        return result;
    }
}
