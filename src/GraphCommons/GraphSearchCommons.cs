namespace GraphCommons
{
    public static class GraphSearchCommons
    {
        /// <summary>
        /// A light edge handed to graph searches (SparseGraph.GetLeadingEdges).
        /// </summary>
        public class HelperEdge
        {
            public int FromNode;
            public int ToNode;
            public float Cost;

            public HelperEdge(int from, int to, float cost)
            {
                FromNode = from;
                ToNode = to;
                Cost = cost;
            }
        }
    }
}
