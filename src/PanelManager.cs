/*
 * Base for menu panels. It holds the canvas, a set of UI objects that it initialises and animates
 * together, and a button assigned when the menu is entered. Subclasses fill in the empty hooks for
 * activation, animation compositions, camera sizing and settings. GetCanvasSize converts screen
 * pixels to canvas units the way a CanvasScaler in width-or-height match mode scales, so layouts
 * can be computed in canvas space.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PanelManager : MonoBehaviour
{
    public UIObject[] UIObjects;

    public Canvas _canvas;
    public RectTransform _canvasRect;
    private Vector2 _canvasSize;

    [HideInInspector]
    public Button _commonButton; //назначенная кнопка при переходе на это меню

    public float _animationTime;

    public virtual void Init()
    {
        _animationTime = 0.25f;
        _canvas = GetComponent<Canvas>();
        _canvasRect = GetComponent<RectTransform>();
    }

    public virtual void Activate()
    {
    }

    public virtual void Deactivate()
    {
    }

    public void InitUIObjects()
    {
        // Each call goes to every object in array order, and a null entry throws and stops the
        // loop.
        for (int i = 0; i < UIObjects.Length; ++i)
        {
            UIObjects[i].Init();
        }
    }

    public void PlayActivateAnimations()
    {
        for (int i = 0; i < UIObjects.Length; ++i)
        {
            UIObjects[i].PlayActivateAnimation();
        }
    }

    public void PlayDeactivateAnimations()
    {
        for (int i = 0; i < UIObjects.Length; ++i)
        {
            UIObjects[i].PlayDeactivateAnimation();
        }
    }

    public virtual void PlayAnimComposition()
    {
    }

    public virtual void StopAnimComposition()
    {
    }

    public virtual void ApplyCameraHeightToUIObjects(float height)
    {
    }

    public virtual void ApplyCameraWidthToUIObjects()
    {
    }

    public void SetCommonButton(Button button)
    {
        _commonButton = button;
    }

    public void ResetCommonButton()
    {
        // Removes every listener from the assigned button but keeps the reference. This throws if
        // no button was ever set.
        _commonButton.onClick.RemoveAllListeners();
    }

    public Vector2 GetCanvasSize()
    {
        Vector2 visibleRect = new Vector2(Screen.width, Screen.height);
        // A CanvasScaler must sit on the same GameObject as this panel.
        CanvasScaler scaler = GetComponent<CanvasScaler>();
        CanvasScaler.ScreenMatchMode scalerMatchMode = scaler.screenMatchMode;
        Vector2 referenceResolution = scaler.referenceResolution;
        float scalerMatch = scaler.matchWidthOrHeight;
        float logApMult = 0;
        // The scale factor is 2 raised to a lerp, by matchWidthOrHeight, of the log2 width and
        // height ratios. For example, screen 2048x768, reference 1024x768 and match 0.5 give logs
        // of 1 and 0, a factor of about 1.414, and a canvas of about 1448x543.
        float logWidth = Mathf.Log(visibleRect.x / referenceResolution.x, 2);
        float logHeight = Mathf.Log(visibleRect.y / referenceResolution.y, 2);
        float logApWeightedMean = Mathf.Lerp(logWidth, logHeight, scalerMatch);
        logApMult = Mathf.Pow(2, logApWeightedMean);
        return new Vector2(visibleRect.x / logApMult, visibleRect.y / logApMult);
    }

    public virtual void ApplySettings(EMenu menu)
    {
    }

    public virtual void SetSizeFromParentPanel(Vector2 size)
    {
    }
}
