/*
 * Base social panel that shows its canvas and plays child animations on activate. On deactivate it
 * plays the hide animations, then pushes the canvas back and disables it after the tween time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SocialMainViewPanel : PanelManager
{
    public override void Init()
    {
        base.Init();

        InitUIObjects();
    }

    public override void Activate()
    {
        _canvas.enabled = true;
        _canvas.sortingOrder = 1;
        // Reopening during a pending hide cancels that coroutine; otherwise it would disable the
        // canvas right after it was shown again.
        StopCoroutine("DeactivateWithAnimation");
        PlayActivateAnimations();
    }

    public override void Deactivate()
    {
        StopCoroutine("DeactivateWithAnimation");
        StartCoroutine("DeactivateWithAnimation", _animationTime);
    }

    IEnumerator DeactivateWithAnimation(float waitTime)
    {
        PlayDeactivateAnimations();
        yield return new WaitForSeconds(waitTime);
        _canvas.sortingOrder = -2;
        _canvas.enabled = false;
    }

    public override void SetSizeFromParentPanel(Vector2 size)
    {
        for (int i = 0; i < UIObjects.Length; i++)
        {
            UIObjects[i].CalculateCoordinates(size);
        }
    }
}
