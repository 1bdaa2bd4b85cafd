using UnityEngine;


/// <summary>
/// Both indices hold node IDs. Loading uses them as positions in the node list.
/// </summary>
[System.Serializable]
public class EdgeData 
{
    public int StartNodeIndex;
    public int EndNodeIndex;
    public float weight;

    public EdgeData(int startIndex, int endIndex)
    {
        StartNodeIndex = startIndex;
        EndNodeIndex = endIndex;
    }
}
