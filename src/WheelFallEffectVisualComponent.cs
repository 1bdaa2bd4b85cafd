using UnityEngine;

public class WheelFallEffectVisualComponent : BigFallVisualComponent
{
    public bool isFrontWheel;

    public override void ApplyChanges(VisualComponentArgs componentArgs)
    {
        if (_visualEffectType == componentArgs.type)
        {
            // extraInfo[0] is true for the front wheel; only that wheel plays.
            bool isFront = (bool)componentArgs.extraInfo[0];

            if (isFrontWheel == isFront)
                PlayEffect();
        }
    }
}
