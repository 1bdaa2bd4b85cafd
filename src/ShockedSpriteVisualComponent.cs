using System.Collections;
using UnityEngine;

public class ShockedSpriteVisualComponent : PlayerVisualComponent
{
    private SpriteRenderer _shockedSprite;

    public override void Init(BasePlayer player)
    {
        base.Init(player);
        _visualEffectType = VisualEffectType.shocked;
        _shockedSprite = GetComponent<SpriteRenderer>();
    }

    public override void ApplyChanges(VisualComponentArgs componentArgs)
    {
        if (_visualEffectType == componentArgs.type)
            PlayEffect();
    }

    public override void PlayEffect()
    {
        gameObject.SetActive(true);
        // Other components get lightningStrike, a message with no extraInfo, so its handlers must
        // not read extraInfo.
        StartCoroutine("LightningAnim");
        playerReference.visualComponentController.SendVisualChanges(
            new VisualComponentArgs(VisualEffectType.lightningStrike));
    }

    public override void StopEffect()
    {
        gameObject.SetActive(false);
    }

    IEnumerator LightningAnim()
    {
        bool thunder = true;
        WaitForSeconds wait = new WaitForSeconds(0.05f);
        playerReference.AnimController.ChangeAnimationState(SpineAnimationTypes.idle);
        // Five swaps of 0.05 s, 0.25 s in all, alternate between the shock sprite and the
        // character.
        for (int i = 0; i < 5; i++)
        {
            _shockedSprite.enabled = thunder;
            playerReference.AnimController.ChangeVisibility(!thunder);
            thunder = !thunder;
            yield return wait;
        }
        // The fifth swap leaves the sprite on, so both are reset here: sprite hidden, character
        // shown.
        thunder = false;
        _shockedSprite.enabled = thunder;
        playerReference.AnimController.ChangeVisibility(!thunder);

        StopEffect();
    }
}
