/*
 * Builds a temporary locked stretch of ceiling: a seal object flies from a player up to a ceiling
 * point, line segments are drawn along the locked points, and every rope player's throwing
 * positions are limited to that stretch until a duration passes, after which tiles, lines and
 * limits are reset. Two upward linecasts feed Tile.GetLockedPoints, whose results fill
 * _pointsToRender and _lockedTiles; DrawLockingLine, ActivateLock and CleanLockingLine then read
 * those shared lists. SendTheSeal chains into LockTheCeiling by coroutine name, and both expect an
 * object array holding the player id and then the duration. Init must run first because it creates
 * the lists, the seal and the renderer reference.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class NoRopeToCeilingPowerUp : RopePowerUp {

    public GameObject LinePrefab;
    public GameObject SealPrefab;

    public LayerMask AllowedLayers;

    GameObject _seal;

    LineRenderer _lineRenderer;
    List<RopePoint> _pointsToRender;
    float _duration;

    Vector3 _currentLockStartPos;
    Vector3 _currentLockEndPos;

    List<Tile> _lockedTiles;


    List<GameObject> _linePool;
    List<GameObject> _drawedLines;

    /// <summary>
    /// Offset added to the player position before casting: 50 right and 50 down, so a player at
    /// (10, 0) starts the search at (60, -50).
    /// </summary>
    Vector3 _surplasMeasure;
    /// <summary>
    /// Total ceiling length to lock, which can be split across two tiles.
    /// </summary>
    float _lockLength;

    public override void Init() {
        _lockLength = 50f;
        _surplasMeasure = new Vector3(50f, -50f, 0f);
        _linePool = new List<GameObject>();
        _drawedLines = new List<GameObject>();
        InitSeal();
        _lockedTiles = new List<Tile>();
        _pointsToRender = new List<RopePoint>();
        _lineRenderer = GetComponent<LineRenderer>();
        SetPowerUp(GetComponent<PowerUp>());
    }

    void InitSeal() {
        if (_seal == null) {
            _seal = Instantiate(SealPrefab);
        }
        _seal.SetActive(false);
    }

    public override void Execute(int id, int powerupID, float reactionTime) {
    }

    /// <summary>
    /// passedValues[0] must be a boxed int and passedValues[1] a boxed float, or unboxing throws
    /// InvalidCastException. When no ceiling point is found, tiles are unlocked and the seal hidden
    /// without any lock being applied.
    /// </summary>
    IEnumerator SendTheSeal(object[] passedValues) {
        int id = (int)passedValues[0];
        float duration = (float)passedValues[1];

        BasePlayer player = FunRaceGameController.Instance.GetPlayerWithID(id);
        PrepareRenderingPointList(player.objectTransform.position + _surplasMeasure, id);
        if (_pointsToRender.Count == 0) {
            CleanLockingLine(id);
            yield break;
        }

        _seal.SetActive(true);
        _seal.transform.position = player.objectTransform.position;
        // The seal flies for a quarter of the duration. For example, a duration of 4 gives a 1
        // second flight, and LockTheCeiling then holds the lock for 4 more seconds.
        _seal.transform.DOMove(_pointsToRender[0].Point, duration / 4f);
        yield return new WaitForSeconds(duration / 4f);

        // Starting by string requires the method name to match exactly; the same argument array is
        // handed on.
        StartCoroutine("LockTheCeiling", passedValues);
    }

    IEnumerator LockTheCeiling(object[] passedValues) {
        int id = (int)passedValues[0];
        float duration = (float)passedValues[1];

        BasePlayer player = FunRaceGameController.Instance.GetPlayerWithID(id);

        DrawLockingLine(player.objectTransform.position + _surplasMeasure);
        // ActivateLock reads the first and last entries of _pointsToRender, which SendTheSeal has
        // already confirmed is non-empty.
        ActivateLock();

        yield return new WaitForSeconds(duration);

        // Tiles are unlocked and lines hidden before the throwing limits are reset to zero.
        CleanLockingLine(id);
        DeactivateLock();
    }

    void DrawLockingLine(Vector3 startPoint) {
         
        // A segment is drawn only between neighbouring points with the same TileLevel. Levels A,
        // A, B, B give segments 0-1 and 2-3, with no line bridging the two tiles.
        for (int i=1; i<_pointsToRender.Count; i++) {
            if (_pointsToRender[i].TileLevel == _pointsToRender[i - 1].TileLevel) {
                GameObject currentLine = GetLineFromPool();
                LineRenderer lineRenderer = currentLine.GetComponent<LineRenderer>();
                lineRenderer.positionCount = 2;
                lineRenderer.SetPosition(0, _pointsToRender[i - 1].Point);
                lineRenderer.SetPosition(1, _pointsToRender[i].Point);

                // Tracked so that CleanLockingLine can hide every drawn segment.
                _drawedLines.Add(currentLine);
            }
        }
    }

    /// <summary>
    /// Casts 100 units upward. The tile that is hit supplies its points and the length it locked.
    /// If that is less than _lockLength, a second cast finds the next tile and asks it for the
    /// remainder: when the first tile locks 30 of 50, the second is asked for 20. If nothing is
    /// hit, both lists stay empty.
    /// </summary>
    void PrepareRenderingPointList(Vector3 startPoint, int id) {
        _lockedTiles.Clear();
        _pointsToRender.Clear();

        Vector3 pointToLock = startPoint;
        _currentLockStartPos = pointToLock;

        // Only colliders on AllowedLayers can be hit.
        RaycastHit2D hit = Physics2D.Linecast(startPoint, startPoint + new Vector3(0, 100f), AllowedLayers);
        if (hit.collider) {
            Tile hittedTile = hit.collider.GetComponent<Tile>();

            object[] lockPoints = hittedTile.GetLockedPoints(hit.point, _lockLength);

            List<Vector2> points = lockPoints[0] as List<Vector2>;
            float lockedLength = (float)lockPoints[1];

            foreach (Vector2 point in points) {
                RopePoint rpoint = new RopePoint();
                rpoint.CreatePoint(hittedTile.TileLevel, point);
                _pointsToRender.Add(rpoint);
            }
            _lockedTiles.Add(hittedTile);

            if (lockedLength < _lockLength) {
                // The second cast starts 2 units above the last locked point, so it begins beyond
                // the point just recorded.
                RaycastHit2D hit2 = Physics2D.Linecast(points[points.Count - 1] + new Vector2(0f, 2f), points[points.Count - 1] + new Vector2(0f, 100f), AllowedLayers);
                if (hit2.collider) {
                    Tile hittedTile2 = hit2.collider.GetComponent<Tile>();

                    object[] lockPoints2 = hittedTile2.GetLockedPoints(hit2.point, _lockLength - lockedLength);

                    List<Vector2> points2 = lockPoints2[0] as List<Vector2>;
                    lockedLength = (float)lockPoints2[1];

                    foreach (Vector2 point in points2) {
                        RopePoint rpoint = new RopePoint();
                        rpoint.CreatePoint(hittedTile2.TileLevel, point);
                        _pointsToRender.Add(rpoint);
                    }

                    _lockedTiles.Add(hittedTile2);
                }
            }
        }
        // With no hit, _lockedTiles is empty and no tile gets locked.
        SetTileAttachRopeLimits(id);
    }

    void ActivateLock() {
        for (int i = 0; i < FunRaceGameController.Instance.players.Count; i++) {
            RopePlayer player = FunRaceGameController.Instance.players[i] as RopePlayer;
            // Each player's throwing range becomes the span from the first to the last locked
            // point.
            player.SetThrowingPositionLimits(_pointsToRender[0].Point, _pointsToRender[_pointsToRender.Count - 1].Point);
        }
    }

    void CleanLockingLine(int id) {
        foreach (Tile tile in _lockedTiles) {
            tile.UnLock(id);
        }

        _seal.SetActive(false);

        foreach (GameObject line in _drawedLines) {
            line.SetActive(false);
        }
        _drawedLines.Clear();
    }

    void DeactivateLock() {
        for (int i = 0; i < FunRaceGameController.Instance.players.Count; i++) {
            RopePlayer player = FunRaceGameController.Instance.players[i] as RopePlayer;
            // Zero vectors are passed as the cleared limits.
            player.SetThrowingPositionLimits(Vector3.zero, Vector3.zero);
        }
    }

    public override void Deactivate() {
    }

    Color GetRandomColor() {
        return new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f), 1f);
    }

    #region Drawers

    /// <summary>
    /// Takes the last pooled line, creating one first if the pool is empty; the line returned is
    /// active.
    /// </summary>
    GameObject GetLineFromPool() {
        if (_linePool.Count < 1) {
            _linePool.Add(CreateLine());
        }
        GameObject line = _linePool[_linePool.Count - 1];
        _linePool.Remove(line);
        line.SetActive(true);

        return line;
    }

    GameObject CreateLine() {
        GameObject line = Instantiate(LinePrefab);
        line.SetActive(false);
        // Created lines are parented to this object and start inactive.
        line.transform.SetParent(transform);
        
        return line;
    }

    void AddLineToPool(GameObject line) {
        line.SetActive(false);
        _linePool.Add(line);
    }

    #endregion

    /// <summary>
    /// Uses Unity's Vector3 equality, which matches within a small tolerance. The loop scans the
    /// whole list without stopping early.
    /// </summary>
    bool ContainsRendererPoint(Vector3 point) {
        bool contains = false;
        for (int i = 0; i < _pointsToRender.Count; i++) {
            if (_pointsToRender[i].Point == point) {
                contains = true;
            }
        }
        return contains;
    }

    void SetTileAttachRopeLimits(int id) {
        foreach (Tile tile in _lockedTiles) {
            tile.Lock(id);
        }
    }

    List<Vector3> ConvertRopePointToList(List<RopePoint> ropePoints) {
        List<Vector3> pointList = new List<Vector3>();

        foreach (RopePoint point in ropePoints) {
            pointList.Add(point.Point);
        }

        return pointList;
    }
}

/// <summary>
/// Pairs a point with its tile level so DrawLockingLine can decide which neighbours to connect.
/// Because this is a struct, CreatePoint changes only the copy it is called on, so values must be
/// set before the point is added to a list.
/// </summary>
public struct RopePoint {
    public ETileLevel TileLevel;
    public Vector3 Point;

    public void CreatePoint(ETileLevel level, Vector3 point) {
        TileLevel = level;
        Point = point;
    }
}
