using UnityEngine;

/// <summary>
/// Define basic component of framework.
/// Usage:
///     - used to derive the all other components
/// </summary>
public class FunRaceServerComponent : LB_BaseGameObject
{
    /// <summary>
    /// Adds no behavior of its own over LB_BaseGameObject.
    /// </summary>
    public FunRaceServerComponent() { }
}
