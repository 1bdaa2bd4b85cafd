/*
 * Tappable tutorial target with a hand pointer. SetData positions it from RectData and wires its
 * button to report the action type to the manager. It then starts one of two animations: a
 * staggered grow-and-vanish loop for the play menu, or elsewhere a scale-in with an endless hand
 * wobble. PlayDeactivateAnimation shrinks the hand when the module completes.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TutorialClickDetector : UIObject
{
    public RectTransform HandPointer;

    private TutorialActionType tutorialActionType;
    private TutorialManager tutorialManager;
    private Button button;
    private Sequence sequence;
    private Tween myTweenScale;
    private Tween myTweenRotationLoop;
    private bool stopTweenRestart;

    public override void Init()
    {
        base.Init();
        // This 0.2 s sets the length of every tween here, and five times it gives the 1 s waits of
        // the menu loop.
        _animationTime = 0.2f;
        button = GetComponent<Button>();
    }

    public void Setup(TutorialManager tutorialManager)
    {
        this.tutorialManager = tutorialManager;
    }

    public void SetData(TutorialClickDetectorData data,int setOrder, EMenu currentTutorialMenu, RectTransform hand)
    {
        // The play branch starts the hand at scale zero so that the menu loop grows it in; the
        // other branch leaves the hand's scale as it is.
        if (currentTutorialMenu == EMenu.play)
        {
            HandPointer = hand;
            HandPointer.transform.localScale = Vector3.zero;
            HandPointer.gameObject.SetActive(true);
            tutorialActionType = data.GetActionType();
            RectData rectData = data.GetRectData();
            SetAnchorMax(rectData.AnchorMax);
            SetAnchorMin(rectData.AnchorMin);
            SetSizeDelta(rectData.RectSize);
            SetAnchoredPosition(rectData.RectPosition);
            // Pooled detectors are reused, so old listeners are cleared before the new one is
            // added; the listener reads tutorialActionType at the moment of the click.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(delegate
            {
                tutorialManager.TutorialActionSetted(tutorialActionType);
            });
            // setOrder is the detector's index: detector 0 starts at once, detector 1 after 1 s,
            // detector 2 after 2 s.
            StartCoroutine("PlayMenuAnimations", setOrder);
        }
        else
        {
            HandPointer = hand;
            HandPointer.gameObject.SetActive(true);
            tutorialActionType = data.GetActionType();
            RectData rectData = data.GetRectData();
            SetAnchorMax(rectData.AnchorMax);
            SetAnchorMin(rectData.AnchorMin);
            SetSizeDelta(rectData.RectSize);
            SetAnchoredPosition(rectData.RectPosition);
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(delegate
            {
                tutorialManager.TutorialActionSetted(tutorialActionType);
            });
            PlayActivateAnimation();
        }
    }

    public override void PlayActivateAnimation()
    {
        // The flag makes this animation run once per detector instance; every later call returns
        // at once.
        if (stopTweenRestart)
        {
            return;
        }

        stopTweenRestart = true;

        // Scale to full size
        transform.DOScale(new Vector3(1, 1, 1), _animationTime).SetEase(Ease.InOutElastic);
        // The hand sequence is built only once: rotate to 15 degrees over 0.2 s and back, looping
        // without end.
        if (sequence == null)
        {
            sequence = DOTween.Sequence();
            Tween myTweenRotationLoop = HandPointer.DOLocalRotate(new Vector3(0, 0, 15), _animationTime);
            sequence.Append(myTweenRotationLoop);
            sequence.SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCirc);
        }
    }

    private void PlayCustomActivation(Vector3 handScale)
    {
        Vector3 size = handScale;

        HandPointer.transform.DOScale(size, _animationTime).SetEase(Ease.OutSine);
    }

    public void PlayRotateAnimation()
    {
        // Rotates to 15 degrees and back (0.4 s), then restarts from OnComplete, so the wobble
        // repeats without end.
        myTweenRotationLoop = HandPointer.DOLocalRotate(new Vector3(0, 0, 15), _animationTime).SetLoops(2, LoopType.Yoyo).OnComplete( () => {
            myTweenRotationLoop.Restart(true);
        });
    }

    IEnumerator PlayMenuAnimations(int creationOrder)
    {
        yield return new WaitForSeconds(creationOrder);
        PlayRotateAnimation();

        // Each pass takes 2 s: after 1 s the hand grows to scale 2 over 0.2 s, and after another 1
        // s it snaps back to zero. The loop ends only when the coroutine stops, for example when
        // the pool deactivates the object.
        while (true)
        {
            yield return new WaitForSeconds(_animationTime * 5f);
            PlayCustomActivation(Vector3.one*2);
            yield return new WaitForSeconds(_animationTime * 5f);
            HandPointer.transform.localScale = Vector3.zero;
        }
    }


    /// <summary>
    /// Shrinks only the hand; the detector itself is hidden when the pool deactivates it.
    /// </summary>
    public override void PlayDeactivateAnimation()
    {
        HandPointer.transform.DOScale(new Vector3(0, 0, 0), _animationTime).SetEase(Ease.InOutElastic);
    }
}
