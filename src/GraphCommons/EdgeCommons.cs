using System.Collections.Generic;

namespace GraphCommons
{
    public static class EdgeCommons
    {
        public static void SwapEdgeNodes(GraphEdge edge)
        {
            HelperMethods.Swap(ref edge.FromNode, ref edge.ToNode);
        }

        /// <summary>
        /// Removes the edge from-to from the list stored under from; nothing happens when it is absent.
        /// </summary>
        public static void RemoveFromLinkedList<E>(List<LinkedList<E>> edges, int from, int to)
            where E : GraphEdge
        {
            for (LinkedListNode<E> listNode = edges[from].First; listNode != null; listNode = listNode.Next)
            {
                if (listNode.Value.ToNode == to)
                {
                    edges[from].Remove(listNode);
                    return;
                }
            }
        }
    }
}
