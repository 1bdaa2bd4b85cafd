/*
 * Drives one power-up button on the UI. It sets the icon, shadow and label, swaps the background
 * sprite and shakes the button when selection changes, shows cooldown through the fill amount of
 * both the button and the icon, and flashes the button red on alert. The button's own Image is
 * fetched lazily, so SetSelected and PlayAlertTween also work when nothing else has set it up.
 */
using DG.Tweening;
using FunRaceSounds;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PowerUpButtonView : MonoBehaviour
{
    public Text ButtonText;
    public Image ButtonImage;
    public Image PowerUpIcon;

    public Image ShadowImage;

    public Sprite SelectedBG;
    public Sprite NormalBG;

    /// <summary>
    /// Keeps PlayAlertTween from starting a new flash while ColorTween is still running; ColorTween
    /// clears it when it ends.
    /// </summary>
    private bool _isAlertCoroutineStarted = false;

    private PowerUpType _powerUpType;
    private bool _isSelected;

    private Image _buttonImage;

    public bool IsSelected
    {
        get
        {
            return _isSelected;
        }

        set
        {
            _isSelected = value;
            // Every assignment, even of the same value, reapplies the sprite and plays the shake
            // again.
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

    public void SetImage(Sprite sprite)
    {
        PowerUpIcon.sprite = sprite;

        if(ShadowImage != null)
            ShadowImage.sprite = sprite;
    }

    public void SetText(string text)
    {
        ButtonText.text = text;
    }

    private void SetSelected()
    {
        if (_buttonImage == null)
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

        transform.DOShakeRotation(0.2f, 10f, 10, 90, true);
    }

    public void SetFillAmount(float value)
    {
        // Both images get the same fraction; Image.fillAmount clamps it to 0 to 1.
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

            transform.DOShakeRotation(0.2f, 10f, 10, 90, true);
        }
    }

    IEnumerator ColorTween()
    {
        var wait = new WaitForSeconds(0.04f);

        for (int i = 0; i < 8; i++)
        {
            // PingPong on Time.time with length 0.5 yields a value from 0 to 0.5, so the tint goes
            // at most halfway from white to red; eight steps of 0.04 s give about 0.32 s of
            // flashing.
            var lerpedColor = Color.Lerp(Color.white, Color.red, Mathf.PingPong(Time.time, 0.5f));
            _buttonImage.color = lerpedColor;
            yield return wait;
        }

        // Restores white and releases the guard, so the next alert can play.
        _buttonImage.color = Color.white;
        _isAlertCoroutineStarted = false;
    }
}
