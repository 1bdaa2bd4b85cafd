/*
 * Builds random parallax patterns. GetPattern rolls how many trees, clouds and mountains to use
 * and fills the tree list with items placed from x 15, each given a random scale within the
 * per-type limits that the constructor sets. Scales map to sprite sorting orders through
 * GetSpriteOrder.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParallaxPatternGenerator
{
    /// <summary>
    /// Maps an item type to its minimum (x) and maximum (y) scale; SetItemScaleLimits adds the Tree
    /// entry.
    /// </summary>
    private Dictionary<EParallaxItem, Vector2> _itemScalelimitsDictionary = new Dictionary<EParallaxItem, Vector2>();
    private const float _startPositionX = 15f;

    private const int _minTreesInAPattern = 2;
    private const int _maxTreesInAPattern = 5;

    private const int _minCloudsInAPattern = 1;
    private const int _maxCloudsInAPattern = 3;

    private const int _minMountainInAPattern = 0;
    private const int _maxMountainInAPattern = 2;

    public ParallaxPatternGenerator()
    {
        SetItemScaleLimits();
    }

    /// <summary>
    /// Calling this a second time throws ArgumentException, because Dictionary.Add rejects the
    /// existing Tree key.
    /// </summary>
    public void SetItemScaleLimits()
    {
        _itemScalelimitsDictionary.Add(EParallaxItem.Tree, new Vector2(0.4f, 2.1f));
    }

    public ParallaxPattern GetPattern()
    {
        int patternCount = 0;

        // Integer Random.Range excludes the maximum, giving 2 to 4 trees, 1 to 2 clouds and 0 to 1
        // mountains; for example 3, 1 and 0 give a count of 4.
        int treeCount = Random.Range(_minTreesInAPattern, _maxTreesInAPattern);
        int cloudCount = Random.Range(_minCloudsInAPattern, _maxCloudsInAPattern);
        int mountainCount = Random.Range(_minMountainInAPattern, _maxMountainInAPattern);

        patternCount = treeCount + cloudCount + mountainCount;

        ParallaxPattern tempPattern = new ParallaxPattern(patternCount);

        tempPattern.TreeDatasList = GenerateTreeDataList(treeCount, EParallaxItem.Tree);

        return tempPattern;

    }

    /// <summary>
    /// Each tree's data is added to the returned list; the sort order made in the loop is not
    /// stored on it.
    /// </summary>
    private List<ParallaxItemData> GenerateTreeDataList(int count, EParallaxItem type)
    {
        List<ParallaxItemData> itemList = new List<ParallaxItemData>();
        float localoffsetX = 0f;
        float startPositionX = _startPositionX;

        for (int i = 0; i < count; i++)
        {
            ParallaxItemData tempData = new ParallaxItemData()
            {
                Type = type,
                StartPositionX = startPositionX + localoffsetX,
            };

            // Float Random.Range includes both ends, so the scale lies from 0.4 to 2.1, a range
            // the tree buckets fully cover.
            float scaleLimit = Random.Range(_itemScalelimitsDictionary[type].x, _itemScalelimitsDictionary[type].y);

            int sortingOrder = GetSpriteOrder(scaleLimit, type);

            itemList.Add(tempData);
        }

        return itemList;
    }

    private int GetSpriteOrder(float scaleX, EParallaxItem type)
    {
        // -9 is returned for any type other than Tree.
        int order = -9; // if is is -9, is is broken :D

        switch (type)
        {
            case EParallaxItem.Tree:
                order = GetTreeSpriteOrder(scaleX);
                break;
            case EParallaxItem.Cloud:
                break;
            case EParallaxItem.Mountain:
                break;
            default:
                break;
        }

        return order;
    }

    /// <summary>
    /// Buckets 0.4 wide give larger scales higher orders: 0.5 gives -5, 1.3 gives -3 and 2.1 gives
    /// -2, while a value outside 0.4 to 2.1 gives 0.
    /// </summary>
    private int GetTreeSpriteOrder(float scale)
    {
        int order = 0;

        if (scale >= 0.4f && scale < 0.8f)
        {
            order = -5;
        }
        else if (scale >= 0.8f && scale < 1.2f)
        {
            order = -4;
        }
        else if (scale >= 1.2f && scale < 1.6f)
        {
            order = -3;
        }
        else if (scale >= 1.6f && scale <= 2.1f)
        {
            order = -2;
        }

        return order;
    }

    private int GetCloudSpriteOrder()
    {
        return 0;
    }

    private int GetMountainSpriteOrder()
    {
        return 0;
    }
}
