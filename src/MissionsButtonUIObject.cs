/*
 * Missions button that slides on the y axis only: it is lowered by a quarter of its height and
 * raised by its height plus a 1-unit threshold. Both targets come from anchoredPosition at the
 * moment CalculateCoordinates runs, so calling it after a move shifts both targets.
 */
using UnityEngine;
using DG.Tweening;

public class MissionsButtonUIObject : ButtonUIObject
{
    public override void Init()
    {
        base.Init();

        _threshold = 1f;
        CalculateCoordinates();

        Position43 = new Vector2(126, 107f);
        Scale43 = new Vector2(276.86f, 190.7f);
    }

    public override void CalculateCoordinates()
    {
        _deactivtedCoordinate = _rectTransform.anchoredPosition;
        _deactivtedCoordinate.y -= _rectTransform.rect.height * 0.25f;

        _activatedCoordinate = new Vector2(_rectTransform.anchoredPosition.x, _rectTransform.anchoredPosition.y + _rectTransform.rect.height + _threshold);
    }

    public override void PlayActivateAnimation()
    {
        _rectTransform.DOAnchorPosY(_activatedCoordinate.y, _animationTime);
    }

    public override void PlayDeactivateAnimation()
    {
        _rectTransform.DOAnchorPosY(_deactivtedCoordinate.y, _animationTime);
    }
}
