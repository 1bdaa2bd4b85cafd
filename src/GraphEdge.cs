using System;

/// <summary>
/// Data-only edge of a SparseGraph (the scene's Edge converted by GraphGenerator).
/// </summary>
public class GraphEdge
{
    public int FromNode;
    public int ToNode;
    public float Cost;

    public GraphEdge()
    {
    }

    public GraphEdge(int from, int to, float cost)
    {
        FromNode = from;
        ToNode = to;
        Cost = cost;
    }

    /// <param name="initializerList">[from, to, cost]; the cost may be left out</param>
    public void Init(object[] initializerList)
    {
        FromNode = (int)initializerList[0];
        ToNode = (int)initializerList[1];
        if (initializerList.Length > 2)
        {
            Cost = Convert.ToSingle(initializerList[2]);
        }
    }
}
