using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Missions popup body that scales in from zero to the size it had at Init.
/// </summary>
public class MissionsPopUp : UIObject
{
    float initialSize;

    public override void Init()
    {
        base.Init();

        this.SetResolutionSettings();
        // Read after SetResolutionSettings so a tablet-shaped screen animates to scale 1.
        this.initialSize = transform.localScale.x;
    }
    
    /// <summary>
    /// Places the missions popup to previous position
    /// </summary>
    public override void PlaceThroughScreenSize(Vector2 screenSize) {
    }

    /// <summary>
    /// Plays animation for showing missions in animation. 
    /// First sets initial size to zero
    /// </summary>
    public override void PlayActivateAnimation()
    {
        this.transform.localScale = Vector3.zero;
        // The scale is zeroed first so the tween always grows from nothing, even if an earlier one
        // was interrupted.
        this.transform.DOScale(initialSize,_animationTime).SetEase(Ease.OutSine);
    }

    /// <summary>
    /// Sets the panel scale to zero
    /// </summary>
    public override void PlayDeactivateAnimation()
    {
        this.transform.DOKill();
        this.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Applies settings for resolution aspect ratio
    /// </summary>
    private void SetResolutionSettings()
    {
        float resolution = Screen.width / (float)Screen.height;

        float tabletResolutionVal = 4 / 3f;

        // If the screen aspect ratio is close to the tablet aspect ratio
        if (resolution > tabletResolutionVal - 0.1f && resolution < tabletResolutionVal + 0.1f)
        {
            this.transform.localScale = Vector3.one;
        }
    }
}
