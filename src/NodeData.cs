using UnityEngine;

/// <summary>
/// JSON form of a node: its ID and local position.
/// </summary>
[System.Serializable]
public class NodeData 
{
    public int Id;
    public Vector2 Position;
    
    public NodeData(int id, Vector2 position)
    {
        Id = id;
        Position = position;
    }
    
}
