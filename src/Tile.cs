/*
 * A terrain tile, built on a Ferr2D path, that ropes can attach to. GetLockedPoints walks the path
 * vertices from a start point toward lower indices until it reaches a wanted length, and it
 * records every point it emits. Lock turns those records into a sealed span between left and right
 * limits, and IsAttachAble then refuses points inside that span except for the sole owner. UnLock
 * resets the limits to the path's end vertices and clears the records. Init must run first.
 */
using UnityEngine;
using System.Collections.Generic;
public class Tile : MonoBehaviour
{
    [SerializeField]
    private Vector3 _leftSealLimit, _rightSealLimit;
    /// <summary>
    /// Every point GetLockedPoints has emitted since the last UnLock; SetSealLimits reads its first
    /// and last entries.
    /// </summary>
    [SerializeField]
    private List<Vector3> _sendedPoints;
    [SerializeField]
    private int _id;
    public ETileLevel TileLevel;
    private SpriteRenderer _spriteRenderer;
    private Ferr2DT_PathTerrain _terrainData;
    private Vector2 _lastSendedPoint;
    private List<List<Vector2>> _colliderVerts;
    /// <summary>
    /// IDs of the players currently locking this tile, each listed once.
    /// </summary>
    private List<int> _ownersOfFire;
        [SerializeField]
        private bool _isLocked;

        public bool IsLocked
        {
            get
            {
                return _isLocked;
            }
            // The setter only changes the flag; unlike Lock and UnLock, it leaves the limits and
            // owners untouched.
            set
            {
                if (_isLocked != value)
                {
                    _isLocked = value;
                }
            }
        }
    public void Init()
    {
        _terrainData = GetComponent<Ferr2DT_PathTerrain>();
        // The collider vertices are cached only for SetDebugPoints.
        _colliderVerts = _terrainData.GetColliderVerts();
        _ownersOfFire = new List<int>();
    }

    private void SetDebugPoints()
    {
        foreach (var item in _colliderVerts)
        {
            Color color = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f), 1);
            for (int i = 0; i < item.Count; i++)
            {
                Debugger.Instance.PlaceDebugPoint(item[i], color, GetInstanceID());
            }
        }
    }

    /// <summary>
    /// Plain 2D distance that ignores z; for example, (0,0) and (3,4) are 5 apart.
    /// </summary>
    private float Phytagoras(Vector3 a, Vector3 b)
    {
        float x = Mathf.Abs(a.x - b.x);
        float y = Mathf.Abs(a.y - b.y);
        float result = Mathf.Sqrt(x * x + y * y);
        return result;
    }

    public Vector2 GetCornerPoint(ECorner corner)
    {
        return new Vector2(0, 0);
    }

    public Vector3 GetNewAnchorPoint(Vector3 hitPoint)
    {
        _lastSendedPoint = new Vector2(hitPoint.x, hitPoint.y);
        return hitPoint;
    }

    bool IsInRange(Vector2 point, ECorner corner)
    {
        bool result = false;
        return result;
    }

    /// <summary>
    /// A point with left.x &lt;= x &lt; right.x becomes the new left; then a point with left.x &lt;
    /// x &lt;= right.x, checked against that updated left, becomes the new right. For example, with
    /// limits 0..10, the point 5 moves left to 5 and the point 10 moves right.
    /// </summary>
    public void SetSealLimit(Vector3 point)
    {
        if (point.x >= _leftSealLimit.x && point.x < _rightSealLimit.x)
        {
            _leftSealLimit = point;
        }
        if (point.x <= _rightSealLimit.x && point.x > _leftSealLimit.x)
        {
            _rightSealLimit = point;
        }
    }

    public Vector3 GetLeftLimit()
    {
        return _leftSealLimit;
    }
    public Vector3 GetRightLimit()
    {
        return _rightSealLimit;
    }

    public bool IsThePointOnTheTile(Vector3 pos)
    {
        bool result = false;
        return result;
    }

    public void Lock(int id)
    {
        _isLocked = true;
        // SetSealLimits indexes _sendedPoints, so GetLockedPoints must have recorded at least one
        // point before Lock.
        SetSealLimits();
        if (!_ownersOfFire.Contains(id))
        {
            _ownersOfFire.Add(id);
        }
    }

    public void SetSealLimits()
    {
        // The left limit is the far end of the walk and the right limit is where it started.
        _leftSealLimit = _sendedPoints[_sendedPoints.Count - 1];
        _rightSealLimit = _sendedPoints[0];
    }

    public void UnLock(int id)
    {
        _isLocked = false;
        // The limits reset to the path's last and first vertices, in the same left and right roles
        // as SetSealLimits.
        _leftSealLimit = _terrainData.Path.pathVerts[(_terrainData.Path.pathVerts.Count - 1)];
        _rightSealLimit = _terrainData.Path.pathVerts[0];
        if (_ownersOfFire.Contains(id))
        {
            _ownersOfFire.Remove(id);
        }
        _sendedPoints.Clear();
    }

    public bool IsAttachAble(Vector3 point, int id)
    {


        bool result = false;
        if (IsLocked)
        {
            // On a locked tile, points inside [left.x, right.x] are refused and points outside are
            // accepted; for example, with limits 2..8, x = 5 is refused and x = 9 accepted.
            if (point.x <= _rightSealLimit.x && point.x >= _leftSealLimit.x)
            {
                result = false;
            }
            else
            {
                result = true;
            }

            // The only owner may attach anywhere, even inside the span.
            if (_ownersOfFire.Count == 1 && _ownersOfFire.Contains(id))
            {
                result = true;
            }
        }
        else
        {
            result = true;
        }

        return result;
    }

    void DebugIsAttachAble(string specialDebug,Vector3 point)
    {
    }

    /// <summary>
    /// Returns a boxed pair of List&lt;Vector2&gt; points and float length, which callers must
    /// cast. Each segment is taken whole while it fits; the one that would overshoot is cut short.
    /// For example, wanting 5 along segments of 3 and 4 takes the first whole and 2 units of the
    /// second, for a total of 5. If the vertices run out first, the total stays below wantedLength.
    /// </summary>
    public object[] GetLockedPoints(Vector3 startpoint, float wantedLength)
    {
        List<Vector2> _pointsToRender = new List<Vector2>();
        int indexOfFoundedVertice = FindNearestPointIndex(startpoint);
        _pointsToRender.Add(startpoint);
        // Points pile up in _sendedPoints across calls until UnLock clears them.
        _sendedPoints.Add(startpoint);

        Vector2 currentPoint = _pointsToRender[0];


        float currentLength = 0;
        for (int x = indexOfFoundedVertice; x >= 0; x--)
        {

            Vector2 nextPoint = _terrainData.Path.pathVerts[x];
            float distance = Vector3.Distance(currentPoint, nextPoint);
            if (currentLength + distance <= wantedLength)
            {
                _pointsToRender.Add(nextPoint);
                _sendedPoints.Add(nextPoint);
                currentPoint = nextPoint;
                currentLength += distance;
            }
            else
            {
                // This points from nextPoint back to currentPoint, so subtracting it moves
                // currentPoint toward nextPoint by the remaining length.
                Vector2 end = currentPoint - nextPoint;
                end = end.normalized;


                float wantedLengthToReduce = wantedLength - currentLength;

                currentPoint -= (wantedLengthToReduce * end);
                _pointsToRender.Add(currentPoint);
                _sendedPoints.Add(currentPoint);

                // Setting x to -1 ends the loop after this partial segment.
                x = -1;
                currentLength += wantedLengthToReduce;
            }
        }
        return new object[] { _pointsToRender, currentLength };

    }

    /// <summary>
    /// Finds the vertex nearest the start point with a smaller x, beginning from vertex 0. If no
    /// such vertex is nearer than vertex 0, it returns 0; with duplicate positions, IndexOf gives
    /// the first match.
    /// </summary>
    int FindNearestPointIndex(Vector3 startpoint)
    {
        List<Vector2> verts = _terrainData.Path.pathVerts;


        Vector2 nearestVerticeToPlayer = verts[0];
        float distance = Vector3.Distance(nearestVerticeToPlayer, startpoint);

        for (int i = 0; i < verts.Count; i++)
        {
            if (Vector3.Distance(verts[i], startpoint) < distance)
            {
                if (verts[i].x < startpoint.x)
                {
                    distance = Vector3.Distance(verts[i], startpoint);
                    nearestVerticeToPlayer = verts[i];
                }
            }
        }
        return verts.IndexOf(nearestVerticeToPlayer);
    }
}
