using System;
using UnityEngine;

/// <summary>
/// A single float angle is enough for rotation, since position and scale are 2D.
/// </summary>
[Serializable]
public struct MapObjectData
{
    public int Id;
    public MapObjectType ObjectType;
    public Vector2 Scale;
    public Vector2 Position;
    public float Rotation;

}
