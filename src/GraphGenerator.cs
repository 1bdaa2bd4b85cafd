using UnityEngine;

/// <summary>
/// Builds a scene graph from JSON and exports it as a SparseGraph for path finding.
/// </summary>
public class GraphGenerator : MonoBehaviour
{
    public Graph _currentGraph;

    public GameObject NodePrefab;
    public Edge EdgeObject;


    void CreateNewGraph(string graphName)
    {
        _currentGraph = new GameObject("Graph").AddComponent<Graph>();
        _currentGraph.Init(graphName);

        GameObject nodesContainer = new GameObject("Nodes");
        GameObject edgesContainer = new GameObject("Edges");

        nodesContainer.transform.parent = _currentGraph.transform;
        edgesContainer.transform.parent = _currentGraph.transform;

        _currentGraph.NodesContainer = nodesContainer.transform;
        _currentGraph.EdgesContainer = edgesContainer.transform;
    }

    /// <summary>
    /// Nodes are created first, because edges look them up by index. A node's ID must equal its
    /// position in Nodes.
    /// </summary>
    public void GenerateGraph(string graphData)
    {
        GraphData graph = JsonUtility.FromJson<GraphData>(graphData);

        CreateNewGraph(graph.GraphName);

        for (int i = 0; i < graph.Nodes.Count; i++)
        {
            Node node = GenerateNode();
            node.SetID(graph.Nodes[i].Id);
            node.SetPosition(graph.Nodes[i].Position);
            node.name = "Node" + node.GetID();
            _currentGraph.AddNode(node);
        }
        for (int j = 0; j < graph.Edges.Count; j++)
        {
            Edge edge = GenerateEdge();
            edge.Setup(_currentGraph._nodes[graph.Edges[j].StartNodeIndex], _currentGraph._nodes[graph.Edges[j].EndNodeIndex]);
            edge.SetWeight(graph.Edges[j].weight);
            _currentGraph._edges.Add(edge);
        }
    }

    /// <summary>
    /// Edges are added by node ID, after every node exists.
    /// </summary>
    public SparseGraph <GraphNode, GraphEdge> GetGraphData()
    {
        var resGraph = new SparseGraph<GraphNode, GraphEdge>();

        for (int i = 0; i < _currentGraph._nodes.Count; i++)
        {
            resGraph.AddNode(_currentGraph._nodes[i].GetID(), _currentGraph._nodes[i].GetPosition(), -1);
        }
        for (int j = 0; j < _currentGraph._edges.Count; j++)
        {
            resGraph.AddEdge(_currentGraph._edges[j].StartNode.GetID(), _currentGraph._edges[j].EndNode.GetID(), _currentGraph._edges[j].weight);
        }
        return resGraph;
    }

    Node GenerateNode()
    {
        // The prefab needs a first child with a TextMeshPro, because Node.Init reads it.
        Node result = Instantiate(NodePrefab).AddComponent<Node>();
        result.Init(_currentGraph.NodesContainer);
        return result;
    }

    Edge GenerateEdge()
    {
        Edge result = Instantiate(EdgeObject);
        result.Init(_currentGraph.EdgesContainer);
        return result;
    }

}
