/*
 * Plays the chest reveal in the UI. Run picks the closed and opened sprites for the chest type,
 * resets scale, pivot and opacities, and fades the background in. MoveToCenter then grows the
 * chest and drops it, and openChest squashes it, swaps to the opened sprite and starts an endless
 * glare pulse. NextRewardShown adds a short squash with a sound each time it is called.
 */
using DG.Tweening;
using FunRaceSounds;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChestOpeningAnimation : MonoBehaviour
{
    private RectTransform rect;

    private Vector3 mScale;

    /// <summary>
    /// Endless glare loop created in openChest; Run kills it first so that replaying the reveal
    /// does not stack a second loop.
    /// </summary>
    private Sequence glareSequence;

    public Image chestImage;

    public Image lightGlare;

    public Image lightBase;

    public Image bgImage;

    [Header("0: wood chest, 1: silver chest, 2: gold chest")]
    public List<Sprite> OpenedImages;

    public List<Sprite> ClosedImages;

    private Sprite openedSprite;

    private Sprite closedSprite;

    public RectTransform chestRect;

    private void Awake()
    {
        rect = GetComponent<RectTransform>();

        mScale = rect.localScale;
    }

    /// <summary>
    /// "wood_chest" selects index 0 and "gold_chest" selects index 2. Any other string falls to the
    /// default and uses index 1, whatever its spelling.
    /// </summary>
    public void Run(string type)
    {
        switch (type)
        {
            case "wood_chest":
                openedSprite = OpenedImages[0];

                closedSprite = ClosedImages[0];
                break;

            default:
                openedSprite = OpenedImages[1];
                closedSprite = ClosedImages[1];
                break;

            case "gold_chest":
                openedSprite = OpenedImages[2];
                closedSprite = ClosedImages[2];
                break;
        }

        // Starting at zero scale lets MoveToCenter grow the chest from nothing.
        rect.localScale = Vector3.zero;

        chestImage.sprite = closedSprite;

        //set anchor
        rect.anchoredPosition = Vector2.zero;
        // Centre pivot makes the first grow-in scale out from the middle; openChest later moves
        // the pivot to the bottom.
        rect.pivot = new Vector2(0.5f, 0.5f);

        glareSequence.Kill(false);

        SpriteUtility.SetOpacity(bgImage, 0f);
        SpriteUtility.SetOpacity(chestImage, 0f);
        SpriteUtility.SetOpacity(lightGlare, 0f);
        SpriteUtility.SetOpacity(lightBase, 0f);

        // Only the background fades in here, to 0.8 over 0.1s. The chest and lights stay at zero
        // until the sequences below.
        bgImage.DOFade(0.8f, 0.1f);

        MoveToCenter();
    }

    private void MoveToCenter()
    {
        AudioController.Instance.PlayUISound(SoundTypes.chestAppearInPlace);
        Sequence AnimationSequence = DOTween.Sequence();
        // The chest fades to full and scales to one together over 0.2s, then eases down to local y
        // -320 over 0.2s, and only then opens.
        AnimationSequence.Append(chestImage.DOFade(1, 0.2f))
                          .Join(rect.DOScale(Vector3.one, 0.2f))
                          .Append(rect.DOLocalMove(new Vector3(0f, -320, 0f), 0.2f)
                                .SetEase(Ease.InSine))
                          .AppendCallback(() =>
                          {
                              openChest();
                          });
    }

    private void openChest()
    {
        // Shifting down by half the height while the pivot moves from the centre to the bottom
        // keeps the chest in place. For a height of 200, it moves down 100 and the bottom edge
        // stays put, so the Y squash compresses toward the base.
        rect.anchoredPosition -= new Vector2(0, rect.sizeDelta.y * 0.5f);
        rect.pivot = new Vector2(0.5f, 0f);

        Sequence AnimationSequence = DOTween.Sequence();

        var scaleTween2 = rect.DOScale(Vector3.one, 0.2f);

        // The chest squashes to 0.8 on Y over 0.2s, swaps to the opened sprite with the unlock
        // sound, then springs back to full scale while the glare and base lights fade in.
        AnimationSequence.Append(rect.DOScaleY(0.8f, 0.2f))
                      .AppendCallback(() =>
                      {
                          chestImage.sprite = openedSprite;
                          AudioController.Instance.PlayUISound(SoundTypes.chestUnlock);
                      })
                      .Append(scaleTween2)
                      .Join(lightGlare.DOFade(0.5f, 0.1f))
                      .Join(lightBase.DOFade(0.8f, 0.1f))
                      .AppendCallback(() =>
                      {
                          // The loop yoyos forever. The glare goes from 0.5 to 0.15 and the
                          // background from 0.8 to 0.6 over 1s each way, with the sequence eased
                          // OutSine.
                          glareSequence = DOTween.Sequence();
                          glareSequence.Append(lightGlare.DOFade(0.15f, 1f)).SetEase(Ease.OutSine);
                          glareSequence.Join(bgImage.DOFade(0.6f, 1f)).SetEase(Ease.OutSine);
                          glareSequence.SetLoops(-1, LoopType.Yoyo);
                      });
    }

    public void NextRewardShown()
    {
        AudioController.Instance.PlayUISound(SoundTypes.chestLootComes);
        // The 0.1s squash and 0.1s restore give the chest a small bounce for each reward.
        rect.DOScaleY(0.8f, 0.1f)
           .OnComplete(() => rect.DOScale(Vector3.one, 0.1f));
    }
}
