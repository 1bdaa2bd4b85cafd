/*
 * Drives a power-up button's UI. It sets the icon and text, swaps the background sprite with a
 * shake when selection changes, applies a fill amount to both the button and icon images, and
 * plays a red flash alert that cannot overlap itself. The Image component on this object is
 * fetched lazily on first use by SetSelected or PlayAlertTween.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RopePowerUpButtonView : MonoBehaviour {
    public Text ButtonText;
    public Image ButtonImage;
    public Image PowerUpIcon;
    public Image ShadowImage;

    public Sprite SelectedBG;
    public Sprite NormalBG;

    bool _isAlertCoroutineStarted = false;

    [SerializeField]
    private PowerUpType _powerUpType;

    private bool _isSelected;
    private Image _buttonImage;

    /// <summary>
    /// Every assignment refreshes the sprite and shakes the button, even when the value is
    /// unchanged.
    /// </summary>
    public bool IsSelected {
        get { return _isSelected; }
        set {
            _isSelected = value;
            SetSelected();
        }
    }

    public PowerUpType PowerUpType {
        get { return _powerUpType; }
        set { _powerUpType = value; }
    }

    public void SetImage(Sprite sprite) {
        PowerUpIcon.sprite = sprite;
        if (ShadowImage != null) {
            ShadowImage.sprite = sprite;
        }
    }

    public void SetText(string text) {
        ButtonText.text = text;
    }

    void SetSelected() {
        if (_buttonImage == null) {
            _buttonImage = GetComponent<Image>();
        }

        if (_isSelected) {
            _buttonImage.sprite = SelectedBG;
        }
        else {
            _buttonImage.sprite = NormalBG;
        }

        // Shakes for 0.2 seconds with strength 10, vibrato 10, randomness 90, snapping enabled.
        transform.DOShakeRotation(0.2f, 10f, 10, 90f, true);
    }

    public void SetFillAmount(float value) {
        ButtonImage.fillAmount = value;
        PowerUpIcon.fillAmount = value;
    }

    public void PlayAlertTween() {
        if (_buttonImage == null) {
            _buttonImage = GetComponent<Image>();
        }

        // The flag blocks overlapping alerts and is cleared when ColorTween ends.
        if (!_isAlertCoroutineStarted) {
            _isAlertCoroutineStarted = true;
            StartCoroutine(ColorTween());
            transform.DOShakeRotation(0.2f, 10f, 10, 90f, true);
        }
    }

    IEnumerator ColorTween() {
        WaitForSeconds wait = new WaitForSeconds(0.04f);

        // Eight steps of 0.04 seconds, about 0.32 seconds in all. The shade comes from Time.time
        // rather than the step index: at Time.time 0.7, PingPong gives 0.3, so the colour is 30%
        // of the way to red. It never passes halfway, because PingPong peaks at 0.5.
        for (int i=0; i<8; i++) {
            Color lerpedColor = Color.Lerp(Color.white, Color.red, Mathf.PingPong(Time.time, 0.5f));
            _buttonImage.color = lerpedColor;

            yield return wait;
        }

        // The colour is restored to white before the next alert is allowed.
        _buttonImage.color = Color.white;
        _isAlertCoroutineStarted = false;
    }
}
