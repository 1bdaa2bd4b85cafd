/*
 * A text badge that slides from above the screen to its anchor and back, disabling itself when the
 * slide out ends, and shows an online player count. Init finds the text on the first child, so
 * SetOnlineText must not be called before Init.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class ModeOnlineTextUIObject : UIObject
{
    private TextMeshProUGUI onlineText;

    public override void Init()
    {
        base.Init();
        onlineText = transform.GetChild(0).GetComponent<TextMeshProUGUI>();
    }

    public override void CalculateCoordinates(Vector2 screenSize)
    {
        base.Init();
        // The hidden y is a full screen height plus the badge's own height, for example 1080 + 60
        // = 1140.
        _deactivtedCoordinate = new Vector2(_rectTransform.anchoredPosition.x, screenSize.y + _rectTransform.sizeDelta.y);
        _activatedCoordinate = new Vector2(0, 0);
        SetAnchoredPosition(_deactivtedCoordinate);
    }

    public override void PlayActivateAnimation()
    {
        // Kills tweens so that a running slide out cannot disable the badge after it is
        // reactivated.
        _rectTransform.DOKill();
        gameObject.SetActive(true);
        _rectTransform.DOAnchorPos(_activatedCoordinate, _animationTime);
    }

    public override void PlayDeactivateAnimation()
    {
        _rectTransform.DOAnchorPos(_deactivtedCoordinate, _animationTime).OnComplete(Deactivated);
    }

    void Deactivated()
    {
        gameObject.SetActive(false);
    }

    public void SetOnlineText(ulong onlinePlayerCount)
    {
        // The count is followed by an inline TextMeshPro colour tag that tints the word Online.
        onlineText.text = onlinePlayerCount.ToString() + "<#33c92e> Online";
    }
}
