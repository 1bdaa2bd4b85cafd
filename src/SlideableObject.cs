using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the menu objects that slide to a place of their own for each menu (the selected
/// character, the unlocked character, the underlay image). A subclass works out its places in
/// CalculatePositions, starts its move in StartSlide and settles in EndSlide, which runs once the
/// slide time is over.
/// </summary>
public class SlideableObject : MonoBehaviour
{
    protected Transform _transform;
    protected float _animationTime;
    protected EMenu _currentMenu;

    private Coroutine _endSlideCoroutine;

    public virtual void Init()
    {
        _transform = transform;
        _animationTime = 0.25f;
    }

    public virtual void CalculatePositions()
    {
    }

    /// <summary>
    /// Shows the object first, since a slide off screen may have hidden it. A new slide cancels
    /// the end of the one before.
    /// </summary>
    public virtual void Slide(EMenu menu)
    {
        _currentMenu = menu;
        SetVisibility(true);
        StartSlide(menu);

        if (_endSlideCoroutine != null)
        {
            StopCoroutine(_endSlideCoroutine);
        }
        _endSlideCoroutine = StartCoroutine(EndSlideAfterAnimation());
    }

    public virtual void StartSlide(EMenu menu)
    {
    }

    public virtual void EndSlide()
    {
    }

    /// <summary>
    /// Only the renderer is switched, so the object keeps running its tweens and coroutines.
    /// </summary>
    public void SetVisibility(bool isVisible)
    {
        GetComponent<Renderer>().enabled = isVisible;
    }

    private IEnumerator EndSlideAfterAnimation()
    {
        yield return new WaitForSeconds(_animationTime);
        _endSlideCoroutine = null;
        EndSlide();
    }
}
