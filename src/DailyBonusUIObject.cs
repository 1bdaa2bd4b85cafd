using DG.Tweening;
using UnityEngine;

/// <summary>
/// Daily bonus chest button. It slides down into view when activated and reloads its chest info
/// whenever new info arrives.
/// </summary>
[RequireComponent(typeof(DailyChest))]
public class DailyBonusUIObject : ButtonUIObject
{
    private DailyChest _dailyChest;
    public override void Init()
    {
        base.Init();

        _threshold = 27;

        // Coordinates are taken here from the current resting place, so Init has to run while the
        // button sits in its hidden spot.
        CalculateCoordinates();

        _dailyChest = GetComponent<DailyChest>();
        SetChestInfo();
    }

    public void SetChestInfo()
    {
        _dailyChest.Init(ChestManager.Instance.GetFreeChestInfo());
    }

    public override void CalculateCoordinates()
    {
        _deactivtedCoordinate = _rectTransform.anchoredPosition;
        _activatedCoordinate = new Vector2(_rectTransform.anchoredPosition.x, _rectTransform.anchoredPosition.y - (_rectTransform.rect.height + _threshold));
    }

    public override void PlayActivateAnimation()
    {
        _rectTransform.DOAnchorPosY(_activatedCoordinate.y, _animationTime);
    }

    public override void PlayDeactivateAnimation()
    {
        _rectTransform.DOAnchorPosY(_deactivtedCoordinate.y, _animationTime);
    }

    /// <summary>
    /// The subscription lasts only while the object is enabled, so a disabled button ignores chest
    /// info updates.
    /// </summary>
    private void OnEnable()
    {
        ChestManager.onChestInfoReceived += ChestManager_OnChestInfoReceived;
    }

    private void OnDisable()
    {
        ChestManager.onChestInfoReceived -= ChestManager_OnChestInfoReceived;
    }

    private void ChestManager_OnChestInfoReceived()
    {
        SetChestInfo();
    }
}
