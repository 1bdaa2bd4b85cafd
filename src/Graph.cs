using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene-side graph. Init must run before AddNode or AddEdge, because the lists are created there.
/// </summary>
[System.Serializable]
public class Graph : MonoBehaviour
{
    public string GraphName;
    public List<Node> _nodes;
    public List<Edge> _edges;

    public Transform NodesContainer;
    public Transform EdgesContainer;

    public void Init(string name)
    {
        GraphName = name;

        _nodes = new List<Node>();
        _edges = new List<Edge>();
    }

    public void AddNode(Node node)
    {
        _nodes.Add(node);
    }
    public void AddEdge( Edge edge)
    {
        _edges.Add(edge);
    }

    /// <summary>
    /// An empty list is a no-op. Only the list entry is removed, not the scene object.
    /// </summary>
    public void DeleteLastNode()
    {
        if (_nodes.Count > 0)
        _nodes.Remove(_nodes[_nodes.Count - 1]);
    }
    public void DeleteFirstNode()
    {
        if (_nodes.Count > 0)
        _nodes.Remove(_nodes[0]);
    }
}
