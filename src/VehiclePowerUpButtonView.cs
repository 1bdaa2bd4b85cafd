/*
 * Drives one power-up button's look. It swaps the button's background sprite when selection
 * changes, mirrors the icon onto an optional shadow, fills the background and icon together, and
 * plays a short shake plus red flash as an alert. The button's own Image component is fetched
 * lazily and cached in _buttonImage, separate from the assignable ButtonImage field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class VehiclePowerUpButtonView : MonoBehaviour
{
    public Text ButtonText;
    public Image ButtonImage;
    public Image PowerUpIcon;
    public Image ShadowImage;

    public Sprite SelectedBG;
    public Sprite NormalBG;

    /// <summary>
    /// Guards PlayAlertTween so that a second alert during a running flash is ignored. It is
    /// cleared when ColorTween finishes.
    /// </summary>
    bool _isAlertCoroutineStarted = false;

    [SerializeField]
    private PowerUpType _powerUpType;

    private bool _isSelected;

    public bool IsSelected
    {
        get
        {
            return _isSelected;
        }
        set
        {
            // Every assignment re-applies the sprite and shakes the button, even when the value
            // does not change.
            _isSelected = value;
            SetSelected();
        }
    }

    public PowerUpType PowerUpType
    {
        get
        {
            return _powerUpType;
        }

        set
        {
            _powerUpType = value;
        }
    }

    /// <summary>
    /// The Image on this same GameObject, which is swapped between SelectedBG and NormalBG.
    /// ButtonImage is a separately assigned reference.
    /// </summary>
    private Image _buttonImage;

    public void SetImage(Sprite sprite)
    {
        PowerUpIcon.sprite = sprite;
        if(ShadowImage != null)
        {
            ShadowImage.sprite = sprite;
        }
    }

    public void SetText(string text)
    {
        ButtonText.text = text;
    }

    private void SetSelected()
    {
        if(_buttonImage == null)
        {
            _buttonImage = GetComponent<Image>();
        }

        if (_isSelected)
        {
            _buttonImage.sprite = SelectedBG;
        }
        else
        {
            _buttonImage.sprite = NormalBG;
        }
        transform.DOShakeRotation(0.2f, 10f, 10, 90f, true);
    }

    public void SetFillAmount(float value)
    {
        // Both images must be filled-type Images for fillAmount to show. The value runs from 0 to
        // 1.
        ButtonImage.fillAmount = value;
        PowerUpIcon.fillAmount = value;
    }

    public void PlayAlertTween()
    {
        if (_buttonImage == null)
        {
            _buttonImage = GetComponent<Image>();
        }
        if (!_isAlertCoroutineStarted)
        {
            _isAlertCoroutineStarted = true;
            StartCoroutine(ColorTween());
            transform.DOShakeRotation(0.2f, 10f, 10, 90f, true);
        }
    }

    /// <summary>
    /// Eight steps 0.04 s apart, about 0.32 s in total. PingPong(Time.time, 0.5) stays between 0
    /// and 0.5, so the colour never gets more than halfway to red. Example: at Time.time 0.7 the
    /// colour is 30% of the way from white to red.
    /// </summary>
    IEnumerator ColorTween()
    {
        for (var i = 0; i < 8; i++)
        {
            Color lerpedColor = Color.Lerp(Color.white, Color.red, Mathf.PingPong(Time.time, 0.5f));
            _buttonImage.color = lerpedColor;
            yield return new WaitForSeconds(0.04f);
        }
        // Restores white and re-arms the alert for the next call.
        _buttonImage.color = Color.white;
        _isAlertCoroutineStarted = false;
    }
}
