using DG.Tweening;
using UnityEngine;

public class EndGamePanelBackgroundObject : UIObject
{
    protected PanelManager parentPanelManager;

    /// <summary>
    /// SetParentPanelManager must be called before this. The RectTransform must be fetched before
    /// CalculateCoordinates reads it.
    /// </summary>
    public override void Init()
    {
        _animationTime = 0.4f;

        _rectTransform = GetComponent<RectTransform>();

        Vector2 screenSize = parentPanelManager.GetCanvasSize();

        CalculateCoordinates(screenSize);

        Deactivate();
    }

    public void Activate()
    {
        this.gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        this.gameObject.SetActive(false);

        SetAnchoredPosition(_deactivtedCoordinate);
    }

    public override void SetParentPanelManager(PanelManager manager)
    {
        parentPanelManager = manager;
    }

    public override void CalculateCoordinates(Vector2 screenSize)
    {
        // Active x is read from the current position, so this must run while the panel still sits
        // at its layout place.
        _activatedCoordinate = new Vector2(_rectTransform.anchoredPosition.x, 0);
        // Fully off the left edge with a 10 unit margin: a 1080 canvas and a 600 panel give -540 -
        // 300 - 10 = -850.
        _deactivtedCoordinate = new Vector2(-screenSize.x / 2 - _rectTransform.sizeDelta.x / 2 - 10, 0);

        SetAnchoredPosition(_deactivtedCoordinate);
    }

    public override void PlayActivateAnimation()
    {
        Activate();

        _rectTransform.DOAnchorPos(_activatedCoordinate, _animationTime);
    }
}
