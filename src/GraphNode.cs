using UnityEngine;

/// <summary>
/// Data-only node of a SparseGraph (the scene's Node converted by GraphGenerator). An Id of -1
/// marks a removed node.
/// </summary>
public class GraphNode
{
    public int Id;
    public Vector2 Position;

    /// <param name="initializerList">[id, position, extra]</param>
    public void Init(object[] initializerList)
    {
        Id = (int)initializerList[0];
        Position = (Vector2)initializerList[1];
    }

    public void MarkAsInvalid()
    {
        Id = -1;
    }
}
