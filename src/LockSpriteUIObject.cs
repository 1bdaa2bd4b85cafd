/*
 * A lock icon that pops in by scale after a 0.15 s delay and shrinks to zero when deactivated. On
 * unlock it shakes, swaps to the opened sprite with a sound, then fades out while growing. The
 * delayed pop-in runs as a coroutine, and its handle is kept so a deactivation can cancel it
 * before it fires.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LockSpriteUIObject : UIObject
{
    string toolTipText;
    public Sprite openedSprite;
    Image image;
    Coroutine activateRoutine;

    public override void Init()
    {
        base.Init();
        // The Image must be on this same GameObject, because PlayUnlockAnimation swaps its sprite
        // and fades it.
        image = GetComponent<Image>();
    }

    public override void PlayActivateAnimation()
    {
        activateRoutine = StartCoroutine(PlayActivate());
    }

    private System.Collections.IEnumerator PlayActivate()
    {
        yield return new WaitForSeconds(0.15f);
        _rectTransform.DOScale(1, _animationTime);
    }

    public override void PlayDeactivateAnimation()
    {
        // Stopping a pending pop-in keeps a late scale to 1 from starting after this scale to
        // zero.
        if (activateRoutine != null)
        {
            StopCoroutine(activateRoutine);
            activateRoutine = null;
        }
        _rectTransform.DOScale(0, _animationTime);
    }

    public void PlayUnlockAnimation()
    {
        //unlock anim
        Sequence sequence = DOTween.Sequence();
        // Shakes for 0.5 s with strength 20 and vibrato 70, and the sprite swap waits until the
        // shake ends.
        sequence.Append(_rectTransform.DOShakePosition(0.5f, 20, 70));
        sequence.AppendCallback(() =>
        {
            image.sprite = openedSprite;
            FunRaceSounds.AudioController.Instance.PlayUISound(FunRaceSounds.SoundTypes.chestUnlock);
        });
        sequence.AppendInterval(0.15f);
        sequence.Append(image.DOFade(0, 0.3f));
        sequence.Join(_rectTransform.DOScale(1.5f, 0.5f));
    }
}
