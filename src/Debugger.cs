using UnityEngine;

/// <summary>
/// Places coloured DebugPoint markers in the scene, e.g. a tile's collider vertices.
/// </summary>
public class Debugger : MonoBehaviour
{
    public static Debugger Instance;
    public DebugPoint DebugPointPrefab;

    void Awake()
    {
        Instance = this;
    }

    public void PlaceDebugPoint(Vector2 position, Color color, int ownerId)
    {
        DebugPoint point = Instantiate(DebugPointPrefab, position, Quaternion.identity);
        point.SetColor(color);
        point.SetOwnerID(ownerId);
    }
}
