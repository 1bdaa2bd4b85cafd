/*
 * Base for rope-mode abilities; InitAbility keeps the owner as a RopePlayer.
 */
using UnityEngine;

public class RopeAbility : BaseAbility
{
    [System.NonSerialized]
    public RopePlayer _player;

    public override void InitAbility(BasePlayer player)
    {
        _player = player as RopePlayer;
    }
}
