using System.Collections.Generic;
using System;

/// <summary>
/// this class defines a sparse graph using the adjacency list reprentation 
/// </summary>
public class SparseGraph<NodeType, EdgeType> : AbstractGraph<NodeType, EdgeType>
    where NodeType : GraphNode
    where EdgeType : GraphEdge
{
    /// <summary>
    /// this is a vector of pointer lists. Each list contains the index of the
    /// connecting node(s)
    /// </summary>
    public List<LinkedList<int>> adjacencyList;

    /// <summary>
    /// default constructor for SparseGraph
    /// </summary>
    public SparseGraph() :
        base()
    {
        // One list per node index, kept parallel to nodes so adjacencyList[i] is always the
        // neighbour list of node i.
        adjacencyList = new List<LinkedList<int>>();
    }
    /// <summary>
    /// this sparse graph must have swapping mechanism for from-to nodes. 
    /// </summary>
    /// <param name="from">starting node</param>
    /// <param name="to">final node</param>
    /// <returns></returns>
    public float GetEdgeCost(int from, int to)
    {
        // Edges are stored only under the smaller index, so every lookup orders the pair first;
        // (5, 2) and (2, 5) reach the same edge.
        if (from > to)
        {
            HelperMethods.Swap(ref from, ref to);
        }
        // A lookup that throws is reported and turned into a cost of -1, so callers must treat a
        // negative cost as no edge.
        try
        {
            EdgeType et = base.GetEdge(from, to);
            return et.Cost;
        }
        catch (Exception)
        {
            ErrorPrinter.PrintError("SparseGraph", "GetEdgeCost()", "Edge( " + from + ", " + to + ") is null", "Devon");
            return -1;
        }
    }
    /// <summary>
    /// Checks if the edge is Unique or not
    /// </summary>
    /// <param name="from">edge's one side</param>
    /// <param name="to">edge's other side</param>
    /// <returns>true if the edge does NOT exist</returns>
    protected override bool IsUniqueEdge(int from, int to)
    {
        // according to undirected graph logic, you can have only one edge between 
        // two nodes
        if (from > to)
        {
            HelperMethods.Swap(ref from, ref to);
        }
        return base.IsUniqueEdge(from, to);
    }

    public override int AddNode(object[] initializerList)
    {
        int addedNodeIndex = base.AddNode(initializerList);
        // Every added node needs its own empty list here, or later node indices would stop
        // matching adjacencyList indices.
        adjacencyList.Add(new LinkedList<int>());
        return addedNodeIndex;
    }

    public override int AddNode(NodeType node)
    {
        int addedNodeIndex = base.AddNode(node);
        adjacencyList.Add(new LinkedList<int>());
        return addedNodeIndex;
    }
    /// <summary>
    /// removes the node kicks all edges connected to the node
    /// </summary>
    /// <param name="nodeId">index of the node to be deleted</param>
    public override void RemoveNode(int nodeId)
    {
        // if this node is already deleted or not exists in the list
        if (nodeId >= nodes.Count)
        {
            ErrorPrinter.PrintError("SparseGraph", "RemoveNode", "INVALID NODE INDEX", "Devon");
            return;
        }
        // The node stays in the list and is only flagged, so the indices of later nodes never
        // change.
        nodes[nodeId].MarkAsInvalid();
        // each node has a linked list of indicses. visit all the edges conntected 
        // to this node and kill the edges
        LinkedListNode<int> tempListNode = adjacencyList[nodeId].First;
        while (tempListNode != null)
        {
            // RemoveEdge below also deletes this neighbour from the list being walked, so the next
            // link is saved before that happens.
            LinkedListNode<int> nextListNode = tempListNode.Next;
            LinkedListNode<int> tempEdge = adjacencyList[tempListNode.Value].First;
            while (tempEdge != null)
            {
                LinkedListNode<int> nextEdge = tempEdge.Next;
                if (tempEdge.Value == nodeId)
                {
                    RemoveEdge(tempListNode.Value, nodeId);
                    // Only one edge can join two nodes, so the scan stops at the first match.
                    break;
                }
                tempEdge = nextEdge;
            }
            tempListNode = nextListNode;
        }
        // finally, clear this nodes edge list
        adjacencyList[nodeId].Clear();
    }
    /// <summary>
    /// the init list variable must have the format of : from, to, cost
    /// </summary>
    /// <param name="initializerList">[from, to, cost]</param>
    public override void AddEdge(object[] initializerList)
    {
        // Only from and to are read here; anything after them is passed unchanged to the edge's
        // Init.
        if (initializerList.Length < 2)
        {
            ErrorPrinter.PrintError("SparseGraph", "AddEdge-with initList", "THERE IS NOT ENOUGH INFO IN THE INIT-LIST", "Devon");
            return;
        }

        int from = (int)initializerList[0];
        int to = (int)initializerList[1];
        if (from >= nextNodeIndex || to >= nextNodeIndex)
        {
            ErrorPrinter.PrintError("SparseGraph", "AddEdge-with initLis", "THE EDGE HAS INVALID INDICES: from: " + from + " to: " + to, "Devon");
            return;
        }
        // An Id of -1 marks a removed node, and edges touching it are refused.
        if (nodes[to].Id != -1 && nodes[from].Id != -1)
        {
            if (from > to)
            {
                HelperMethods.Swap(ref from, ref to);
                // The ordered pair is written back so Init builds the edge with from below to,
                // matching where it is stored.
                initializerList[0] = from;
                initializerList[1] = to;
            }
            if (IsUniqueEdge(from, to))
            {
                EdgeType tempEdge = Activator.CreateInstance<EdgeType>();
                tempEdge.Init(initializerList);
                // The edge object is filed under its smaller node only, while both neighbour lists
                // get an entry so traversal works from either end.
                edges[tempEdge.FromNode].AddLast(tempEdge);
                adjacencyList[from].AddLast(to);
                adjacencyList[to].AddLast(from);
            }
            else
            {
                ErrorPrinter.PrintError("SparseGraph", "AddEdge", "THE EDGE IS NOT UNIQUE: from: " + from + " to: " + to, "Devon");
            }
        }
        else
        {
            ErrorPrinter.PrintError("SparseGraph", "AddEdge", "THE EDGE HAS INACTIVE NODES: fromNode: " + nodes[from].Id + " toNode: " + nodes[to].Id, "Devon");
        }
    }
    public override void AddEdge(EdgeType edge)
    {
        if (edge.FromNode >= nextNodeIndex || edge.ToNode >= nextNodeIndex)
        {
            ErrorPrinter.PrintError("SparseGraph", "AddEdge", "THE EDGE HAS INVALID INDICES: from: " + edge.FromNode + " to: " + edge.ToNode, "Devon");
            return;
        }
        if (nodes[edge.ToNode].Id != -1 && nodes[edge.FromNode].Id != -1)
        {
            if (edge.FromNode > edge.ToNode)
            {
                // The caller's edge object has its ends swapped in place to follow the same
                // smaller-index-first rule.
                GraphCommons.EdgeCommons.SwapEdgeNodes(edge);
            }
            if (IsUniqueEdge(edge.FromNode, edge.ToNode))
            {
                edges[edge.FromNode].AddLast(edge);
                adjacencyList[edge.FromNode].AddLast(edge.ToNode);
                adjacencyList[edge.ToNode].AddLast(edge.FromNode);
            }
            else
            {
                ErrorPrinter.PrintError("SparseGraph", "AddEdge", "THE EDGE IS NOT UNIQUE: from: " + edge.FromNode + " to: " + edge.ToNode, "Devon");
            }
        }
        else
        {
            ErrorPrinter.PrintError("SparseGraph", "AddEdge", "THE EDGE HAS INACTIVE NODES: fromNode: " + nodes[edge.FromNode].Id + " toNode: " + nodes[edge.ToNode].Id, "Devon");
        }
    }
    /// <summary>
    /// removes the speciefe edge from the graph. 
    /// </summary>
    /// <param name="from">edge's one side</param>
    /// <param name="to">edge's other side</param>
    public override void RemoveEdge(int from, int to)
    {
        // Bounds are checked against nodes.Count, so flagged removed nodes still pass this check.
        if (from >= nodes.Count || to >= nodes.Count)
        {
            ErrorPrinter.PrintError("SparseGraph", "RemoveEdge", "THE INVALID EDGE BETWEEN from: " + from + " to: " + to, "Devon");
            return;
        }
        if (from > to)
        {
            HelperMethods.Swap(ref from, ref to);
        }
        GraphCommons.EdgeCommons.RemoveFromLinkedList(edges, from, to);
        adjacencyList[from].Remove(to);
        adjacencyList[to].Remove(from);
    }
    public override EdgeType GetEdge(int from, int to)
    {
        if (from > to)
        {
            HelperMethods.Swap(ref from, ref to);
        }
        return base.GetEdge(from, to);
    }
    public override void SetEdgeCost(int from, int to, float cost)
    {
        if (from > to)
        {
            HelperMethods.Swap(ref from, ref to);
        }
        base.SetEdgeCost(from, to, cost);

    }
    public override bool IsEdgePresent(int from, int to)
    {
        if (from > to)
        {
            HelperMethods.Swap(ref from, ref to);
        }
        return base.IsEdgePresent(from, to);
    }

    public override List<GraphCommons.GraphSearchCommons.HelperEdge> GetLeadingEdges(int nodeIndex)
    {
        List<GraphCommons.GraphSearchCommons.HelperEdge> helperEdges = new List<GraphCommons.GraphSearchCommons.HelperEdge>();
        foreach (int node in adjacencyList[nodeIndex])
        {
            // Helper edges carry a cost of 0; GetLeadingGraphEdges gives the stored costs.
            GraphCommons.GraphSearchCommons.HelperEdge helper = new GraphCommons.GraphSearchCommons.HelperEdge(nodeIndex, node, 0f);
            helperEdges.Add(helper);
        }
        return helperEdges;
    }

    public override List<GraphEdge> GetLeadingGraphEdges(int nodeIndex)
    {
        List<GraphEdge> thisEdges = new List<GraphEdge>();
        foreach (int node in adjacencyList[nodeIndex])
        {
            // GetEdgeCost orders the pair itself, so the cost is found whichever end nodeIndex is.
            GraphEdge thisEdge = new GraphEdge(nodeIndex, node, GetEdgeCost(nodeIndex, node));
            thisEdges.Add(thisEdge);
        }
        return thisEdges;
    }
}
