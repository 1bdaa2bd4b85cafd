using System;
using System.Collections.Generic;

/// <summary>
/// Base of the graphs used for path finding: the nodes by index and, per node index, the edges
/// stored under it. An edge is looked up under its FromNode; the graph decides which end that is.
/// </summary>
public abstract class AbstractGraph<NodeType, EdgeType>
    where NodeType : GraphNode
    where EdgeType : GraphEdge
{
    protected List<NodeType> nodes;
    protected List<LinkedList<EdgeType>> edges;
    protected int nextNodeIndex;

    public AbstractGraph()
    {
        nodes = new List<NodeType>();
        edges = new List<LinkedList<EdgeType>>();
        nextNodeIndex = 0;
    }

    /// <summary>
    /// Creates the node from the list ([id, position, extra]) and returns its index.
    /// </summary>
    public virtual int AddNode(params object[] initializerList)
    {
        NodeType node = Activator.CreateInstance<NodeType>();
        node.Init(initializerList);
        return AddNodeToLists(node);
    }

    public virtual int AddNode(NodeType node)
    {
        return AddNodeToLists(node);
    }

    int AddNodeToLists(NodeType node)
    {
        nodes.Add(node);
        edges.Add(new LinkedList<EdgeType>());
        return nextNodeIndex++;
    }

    public abstract void RemoveNode(int nodeId);
    public abstract void AddEdge(params object[] initializerList);
    public abstract void AddEdge(EdgeType edge);
    public abstract void RemoveEdge(int from, int to);

    /// <summary>
    /// Returns null when there is no such edge; an invalid from index throws.
    /// </summary>
    public virtual EdgeType GetEdge(int from, int to)
    {
        foreach (EdgeType edge in edges[from])
        {
            if (edge.ToNode == to)
            {
                return edge;
            }
        }
        return null;
    }

    public virtual void SetEdgeCost(int from, int to, float cost)
    {
        GetEdge(from, to).Cost = cost;
    }

    public virtual bool IsEdgePresent(int from, int to)
    {
        return GetEdge(from, to) != null;
    }

    protected virtual bool IsUniqueEdge(int from, int to)
    {
        return !IsEdgePresent(from, to);
    }

    public abstract List<GraphCommons.GraphSearchCommons.HelperEdge> GetLeadingEdges(int nodeIndex);
    public abstract List<GraphEdge> GetLeadingGraphEdges(int nodeIndex);
}
