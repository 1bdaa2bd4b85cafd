/*
 * Moves a mode button through three poses. On activate it restores its default anchors, slides
 * down by its own height and takes OriginalColor. On deactivate it slides back. On selection it
 * re-anchors to TargetRect, slides left of the target's x and fades. _currentState lets selection
 * run only once until an activate or deactivate resets it.
 */
using DG.Tweening;
using Coffee.UIExtensions;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class ModeSelectionButton : UIObject
{
    public Color FadedColor;
    public Color OriginalColor;
    public Image ModeBackgroundImage;
    public ModeOnlineTextUIObject ModeOnlineText;
    public ModeLogoUIObject ModeLogo;

    [HideInInspector]
    public float _animationThreshold = 130;

    public float _visibleWidth = 800;

    public bool willAnimateUnlock;

    public RectTransform TargetRect;

    public override void Init()
    {
        base.Init();

        _threshold = 0;

        CalculateCoordinates();

        _targetRect = TargetRect;

        // The default anchors are saved here because selection swaps in the target's anchors and
        // activation must put them back.
        _defaultAnchorMax = _rectTransform.anchorMax;

        _defaultAnchorMin = _rectTransform.anchorMin;

        _currentState = ModeSelectionButtonState.unSelected;
    }

    public override void PlayActivateAnimation()
    {
        _currentState = ModeSelectionButtonState.unSelected;

        _rectTransform.anchorMax = _defaultAnchorMax;

        _rectTransform.anchorMin = _defaultAnchorMin;

        _rectTransform.DOAnchorPos(_activatedCoordinate, _animationTime, false).SetEase(Ease.InOutCirc);

        ModeBackgroundImage.DOColor(OriginalColor, _animationTime);

        ModeOnlineText.PlayActivateAnimation();
    }

    public override void PlayDeactivateAnimation()
    {
        _rectTransform.DOAnchorPos(_deactivtedCoordinate, _animationTime, false);

        _currentState = ModeSelectionButtonState.unSelected;

        ModeLogo.PlayDeactivateAnimation();

        ModeOnlineText.PlayDeactivateAnimation();
    }

    public override void PlaySelectionAnimation()
    {
        if (_currentState == ModeSelectionButtonState.unSelected)
        {
            _rectTransform.anchorMax = _targetRect.anchorMax;
            _rectTransform.anchorMin = _targetRect.anchorMin;

            ModeBackgroundImage.DOColor(FadedColor, _animationTime);
            // The button ends at the target's x minus _animationThreshold and
            // _fixedPositionThreshold; for example, 300 - 130 - 70 = 100.
            _rectTransform.DOAnchorPosX(_targetRect.anchoredPosition.x - _animationThreshold - _fixedPositionThreshold, _animationTime, false);

            ModeLogo.PlayDeactivateAnimation();

            ModeOnlineText.PlayDeactivateAnimation();

            _currentState = ModeSelectionButtonState.selected;
        }
    }

    public override void CalculateCoordinates()
    {
        _deactivtedCoordinate = _rectTransform.anchoredPosition;

        // The activated spot is one rect height below the starting position, since _threshold is
        // 0.
        _activatedCoordinate = new Vector2(_rectTransform.anchoredPosition.x, _rectTransform.anchoredPosition.y - (_rectTransform.rect.height + _threshold));
    }

    [HideInInspector]
    public RectTransform _targetRect;

    public void CalculateAnimationTargetPos(float width)
    {
        // These assignments replace any inspector values before each calculation.
        _visibleWidth = 670f;
        _animationThreshold = 130f;

        // A width of 1920 gives 600, so the threshold is 670 - 600 = 70; a width of 2560 gives
        // 800, which is above 670, so the threshold is 0.
        var scaledHeight = width / (64) * 20;

        if (_visibleWidth > scaledHeight)
        {
            _fixedPositionThreshold = _visibleWidth - scaledHeight;
        }
        else
        {
            _fixedPositionThreshold = 0;
        }
    }

    [HideInInspector]
    public Vector2 _defaultAnchorMin;

    [HideInInspector]
    public Vector2 _defaultAnchorMax;

    public float _fixedPositionThreshold;

    public UIShiny GlowEffect;

    [SerializeField]
    ModeSelectionButtonState _currentState;

    enum ModeSelectionButtonState
    {
        selected,
        unSelected
    }

    /// <summary>
    /// These methods are empty here; subclasses may override them.
    /// </summary>
    public virtual void Lock()
    {

    }

    public virtual void UnLock()
    {

    }

    public virtual void PrepareAnimateUnlock()
    {

    }

    public virtual void SetPlayCount(int playCount)
    {

    }
}
