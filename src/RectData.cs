/*
 * A plain holder for a rect's anchors, anchored position, size and z rotation, read by the
 * tutorial steps and the pointer.
 */
using UnityEngine;

public class RectData
{
    public Vector2 AnchorMin;
    public Vector2 AnchorMax;
    public Vector2 RectPosition;
    public Vector2 RectSize;
    public float Rotation;
}
