using UnityEngine;

/// <summary>
/// Base for car abilities; adds the rotate button hooks. The player reference is null if
/// InitAbility gets a player that is not a VehiclePlayer.
/// </summary>
public class VehicleAbility : BaseAbility
{
    [System.NonSerialized]
    public VehiclePlayer _player;

    public override void InitAbility(BasePlayer player)
    {
        _player = player as VehiclePlayer;
    }

    public virtual void RotateLeftButtonDown() { }

    public virtual void RotateLeftButtonUp() { }

    public virtual void RotateRightButtonDown() { }

    public virtual void RotateRightButtonUp() { }
}
