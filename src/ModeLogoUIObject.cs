/*
 * A mode logo that slides between a spot above the screen and a fixed anchor, carrying reward
 * icons with it. Init initialises the reward objects and shrinks the logo on near-4:3 screens.
 * CalculateCoordinates sets both slide targets and parks the logo hidden, so it must run before
 * any animation. Rewards pop in only after the logo arrives, through either the slide's completion
 * callback or a coroutine that waits one animation time. Deactivating hides the icons at once and
 * disables the GameObject when the slide out ends.
 */
using DG.Tweening;
using UnityEngine;

public class ModeLogoUIObject : UIObject
{
    public UIObject[] rewardImages;

    public override void Init()
    {
        base.Init();
        int numberOfChildren = transform.childCount;
        for (int i = 0; i < rewardImages.Length; ++i)
        {
            rewardImages[i].Init();
        }
        SetResolutionSettings();
    }

    public override void CalculateCoordinates(Vector2 screenSize)
    {
        base.Init();
        // The hidden y is half a screen height plus half the logo height, keeping the current x.
        // For example, a screen height of 1080 and a logo height of 200 give y = 640.
        _deactivtedCoordinate = new Vector2(_rectTransform.anchoredPosition.x, screenSize.y / 2 + _rectTransform.sizeDelta.y / 2);
        _activatedCoordinate = new Vector2(0, 0);
        _activatedCoordinate = new Vector2(0, 265);
        float targetAspect = 4.0f / 3.0f; // because canvas scaler aspect mode is widthOrHeight 0.5
        float windowAspect = (float)Screen.width / (float)Screen.height;
        // A window aspect within 0.1 of 4:3, roughly 1.233 to 1.433, counts as 4:3. For example,
        // 1024x768 gives 1.333 and takes the shifted anchor.
        if (windowAspect > targetAspect - 0.1f && windowAspect < targetAspect + 0.1f)
        {
            _activatedCoordinate = new Vector2(35, 275);
        }
        SetAnchoredPosition(_deactivtedCoordinate);
    }

    public override void PlayActivateAnimation()
    {
        // Killing running tweens drops a pending slide out, so its OnComplete cannot disable the
        // object after this reactivation.
        _rectTransform.DOKill();
        gameObject.SetActive(true);
        _rectTransform.DOAnchorPos(_activatedCoordinate, _animationTime)
            .OnComplete(() =>
            {
                for (int i = 0; i < rewardImages.Length; ++i)
                {
                    rewardImages[i].PlayActivateAnimation();
                }
            });
    }

    public void PlayCustomActivation(bool animateRewards)
    {
        gameObject.SetActive(true);
        _rectTransform.DOAnchorPos(_activatedCoordinate, _animationTime);
        if (animateRewards)
            PlayRewardsActivationAnimation();
    }

    System.Collections.IEnumerator PlayRewardsAnimationWithDelay()
    {
        yield return new WaitForSeconds(_animationTime);

        for (int i = 0; i < rewardImages.Length; ++i)
        {
            rewardImages[i].PlayActivateAnimation();
        }
    }

    public void PlayRewardsActivationAnimation()
    {
        // StartCoroutine cannot run on an inactive GameObject, so rewards are skipped while the
        // logo is hidden.
        if (gameObject.activeInHierarchy)
        {
            // The coroutine is started by name so that Deactivated can stop it with the same
            // string.
            StartCoroutine("PlayRewardsAnimationWithDelay");
        }
    }

    public override void PlayDeactivateAnimation()
    {
        _rectTransform.DOAnchorPos(_deactivtedCoordinate, _animationTime).OnComplete(Deactivated);
        for (int i = 0; i < rewardImages.Length; ++i)
        {
            rewardImages[i].PlayDeactivateAnimation();
        }
    }

    void Deactivated()
    {
        // Stops a delayed reward pop-in that is still waiting before the logo is disabled.
        StopCoroutine("PlayRewardsAnimationWithDelay");
        gameObject.SetActive(false);
    }

    void SetResolutionSettings()
    {
        float targetAspect = 4.0f / 3.0f; // because canvas scaler aspect mode is widthOrHeight 0.5
        float windowAspect = (float)Screen.width / (float)Screen.height;
        if (windowAspect > targetAspect - 0.1f && windowAspect < targetAspect + 0.1f)
        {
            // Same near-4:3 test as CalculateCoordinates, so the shrink and the shifted anchor
            // always apply together.
            transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        }
    }
}
