using UnityEngine;

public class WheelSpinVisualComponent : PlayerVisualComponent
{
    private Wheel _wheel;

    public override void Init(BasePlayer player)
    {
        base.Init(player);
        // Responds to alive, not a visual type.
        _visualEffectType = VisualEffectType.alive;
        _wheel = GetComponent<Wheel>();
    }

    public override void ApplyChanges(VisualComponentArgs componentArgs)
    {
        if (_visualEffectType == componentArgs.type)
        {
            // true turns this wheel's physics on, false turns it off.
            var isActive = (bool)componentArgs.extraInfo[0];
            ActivateWheel(isActive);
        }
    }

    public void ActivateWheel(bool isActive)
    {
        _wheel.ChangeRigidbodySimulated(isActive);
    }
}
