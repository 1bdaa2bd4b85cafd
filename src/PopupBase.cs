using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the popups MessagePanelManager makes from PopupFactoryData's prefabs: a message, up to
/// two buttons, a close button and a full-screen background button, and on some special popups a
/// decor image. MessagePanelManager wires the buttons to the caller's callback (0 close or
/// background, 1 Button1, 2 Button2); a button the prefab lacks stays null.
/// </summary>
public class PopupBase : MonoBehaviour
{
    public enum PopupType
    {
        Default,
        InsufficientFundsGold,
        InsufficientFundsDiamond,
        ConnectionLost,
        OpenChestWithDiamond,
        MarketConfirmation
    }

    public Button Button1;
    public Button Button2;
    public Button ButtonBg;
    public Button CloseButton;

    public TextMeshProUGUI MessageText;
    public Image DecorImage;

    /// <summary>
    /// Shows and hides the popup. MessagePanelManager reads it right after Instantiate, before Init.
    /// </summary>
    public Canvas _canvas;

    private void Awake()
    {
        if (_canvas == null)
        {
            _canvas = GetComponent<Canvas>();
        }
    }

    /// <summary>
    /// Shows the popup. The button listeners are left as they are; MessagePanelManager sets them.
    /// </summary>
    public void Init()
    {
        if (_canvas != null)
        {
            _canvas.enabled = true;
        }
    }

    public void SetMessage(string message)
    {
        MessageText.text = message;
    }

    /// <summary>
    /// Sets the label of Button1 (buttonID 1) or Button2 (buttonID 2); other ids and missing
    /// buttons are ignored.
    /// </summary>
    public void SetButtonText(int buttonID, string text)
    {
        Button button = buttonID == 1 ? Button1 : buttonID == 2 ? Button2 : null;
        if (button == null)
        {
            return;
        }

        TextMeshProUGUI label = button.GetComponentInChildren<TextMeshProUGUI>();
        if (label != null)
        {
            label.text = text;
        }
    }

    public void SetDecor(Sprite decor)
    {
        if (DecorImage != null)
        {
            DecorImage.sprite = decor;
        }
    }

    /// <summary>
    /// Hides the popup without destroying it.
    /// </summary>
    public void Deactivate()
    {
        if (_canvas != null)
        {
            _canvas.enabled = false;
        }
    }

    /// <summary>
    /// Removes the popup's object; used for the special popups, which are made anew each time.
    /// </summary>
    public void Destroy()
    {
        Destroy(gameObject);
    }
}
