using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// JSON form of a graph, read and written with JsonUtility.
/// </summary>
[System.Serializable]
public class GraphData 
{
    public string GraphName;
    public List<NodeData> Nodes;
    public List<EdgeData> Edges;

    public GraphData(Graph graph)
    {
        GraphName = graph.name;

        Nodes = new List<NodeData>();
        Edges = new List<EdgeData>();

        SetNodes(graph._nodes);
        SetEdges(graph._edges);
    }

    void SetEdges(List<Edge> edges)
    {
        for (int i = 0; i < edges.Count; i++)
        {
            // Edges store node IDs, which GenerateGraph reads back as list indices.
            EdgeData edge = new EdgeData(edges[i].StartNode.GetID(), edges[i].EndNode.GetID());
            // The stored weight is the straight-line distance between the nodes, so (0,0) to (3,4)
            // gives 5.
            edge.weight = Vector2.Distance(edges[i].StartNode.GetPosition(), edges[i].EndNode.GetPosition());

            Edges.Add(edge);
        }
    }
    void SetNodes(List<Node> nodes)
    {
        for (int i = 0; i < nodes.Count; i++)
        {
            NodeData node = new NodeData(nodes[i].GetID(), nodes[i].GetPosition());
            Nodes.Add(node);
        }
    }
}
