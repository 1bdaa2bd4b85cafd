/*
 * Lets callers tint a point's sprite and record its owner id and its label.
 */
using UnityEngine;

public class DebugPoint : MonoBehaviour
{
    [SerializeField]
    private int _ownerId;
    [SerializeField]
    private string _name;
    public SpriteRenderer SpriteRenderer;
    public ECorner Corner;

    public void SetOwnerID(int id)
    {
        _ownerId = id;
        // Also renames the GameObject itself, so id 3 gives "point 3".
        name = "point "+id;
    }

    public void SetColor(Color color)
    {
        SpriteRenderer.color = color;
    }

    public void SetName(string name)
    {
        _name = name;
    }
}
