/*
 * Value type holding one generated pattern: its total item count and separate tree, cloud and
 * mountain data lists, all created empty by the constructor. Copies of the struct share the same
 * list objects.
 */
using System.Collections.Generic;
using UnityEngine;

public struct ParallaxPattern
{
    public int ParallaxItemCount;
    public List<ParallaxItemData> TreeDatasList;
    public List<ParallaxItemData> CloudDatasList;
    public List<ParallaxItemData> MountainDatasList;

    public ParallaxPattern(int count)
    {
        ParallaxItemCount = count;
        TreeDatasList = new List<ParallaxItemData>();
        CloudDatasList = new List<ParallaxItemData>();
        MountainDatasList = new List<ParallaxItemData>();
    }
}
