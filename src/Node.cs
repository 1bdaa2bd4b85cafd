using UnityEngine;
using TMPro;

/// <summary>
/// Init must run before any other call, because it caches the transform and label.
/// </summary>
[System.Serializable]
public class Node : MonoBehaviour
{
    public int _id;
    private TextMeshPro _indexText = default(TextMeshPro);
    private Transform _transform = default(Transform);

    public void Init(Transform parent)
    {
        _transform = GetComponent<Transform>();
        _indexText = _transform.GetChild(0).GetComponent<TextMeshPro>();
        // Puts the ID label on the "PlayerParticle" sorting layer at order 30.
        _indexText.sortingLayerID = SortingLayer.NameToID("PlayerParticle");
        _indexText.sortingOrder = 30;

        _transform.parent = parent;
    }
    public void SetID(int id)
    {
        _id = id;
        _indexText.text = id.ToString();
    }

    public int GetID()
    {
        return _id;
    }

    public Vector2 GetPosition()
    {
        // Position is local to the nodes container, and z is dropped.
        return _transform.localPosition;
    }

    public void SetPosition(Vector2 position)
    {
        _transform.localPosition = position;
    }
}
