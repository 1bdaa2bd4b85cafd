/*
 * Shows popups requested through two EventManager events and reports which button was pressed
 * through an int callback: 0 for close, 1 for the first button, 2 for the second. Default popups
 * share a single pooled instance that is hidden by disabling its canvas, while each special popup
 * is a new instance that destroys itself on click. CreatePopup records whether the last popup was
 * default or special, and the Change methods use that record to edit the popup just shown, so they
 * must be called after the event that created it.
 */
using UnityEngine;

public class MessagePanelManager:MonoBehaviour {
    /// <summary>
    /// Only one instance survives scene loads; later copies destroy themselves in Awake before
    /// subscribing to any event.
    /// </summary>
    public static MessagePanelManager instance;
    public PopupFactoryData popupFactory;
    PopupBase pooledDefaultPopup;
    PopupBase lastCreatedSpecialPopup;
    bool isLastPopupDefault=false;
    /// <summary>
    /// Starts as this object's own Canvas and is replaced by the pooled popup's canvas when that
    /// popup is first created. Activate and Deactivate toggle whichever canvas it holds.
    /// </summary>
    Canvas canvasPooledPopupDefault;

    public void Awake() {
        if (instance == null) { //if no instance is created yet.
            DontDestroyOnLoad(gameObject); //keep this copy whenever you load a new scene.
            instance = this; //make this copy the instance.
        } else {
            Destroy(gameObject); //destroy this copy if there is already an instance of it.
            return;
        }

        // Runs only on the surviving instance, because duplicates return early above.
        popupFactory.CreateDictionary();
        canvasPooledPopupDefault= GetComponent<Canvas>();
        EventManager.OnDefaultPopupSetted += EventManager_OnDefaultPopupSetted;
        EventManager.OnSpecialPopupSetted += EventManager_OnSpecialPopupSetted;
    }

    private void OnDestroy() {
        EventManager.OnDefaultPopupSetted -= EventManager_OnDefaultPopupSetted;
        EventManager.OnSpecialPopupSetted -= EventManager_OnSpecialPopupSetted;
    }

    private void Activate() {
        if(canvasPooledPopupDefault!=null)
        canvasPooledPopupDefault.enabled = true;
    }

    private void Deactivate() {
        if (canvasPooledPopupDefault != null)
            canvasPooledPopupDefault.enabled = false;
    }

    private void DestroyPopup() {
        if (lastCreatedSpecialPopup != null)
            lastCreatedSpecialPopup.Destroy();
    }

    /// <summary>
    /// A background click maps to the close callback when a close button is shown, otherwise to the
    /// negative callback; with neither shown, the background has no listener. Each button's
    /// listeners are replaced only when that button is shown, and each click hides the pooled popup
    /// before invoking the callback.
    /// </summary>
    private void EventManager_OnDefaultPopupSetted(System.Action<int> callback,string message, bool hasCloseButton, bool hasPositiveButton, bool hasNegativeButton) {
        PopupBase popupBase = CreatePopup(PopupBase.PopupType.Default);
        popupBase.Init();
        popupBase.SetMessage(message);
        popupBase.CloseButton.gameObject.SetActive(hasCloseButton);
        popupBase.Button1.gameObject.SetActive(hasPositiveButton);
        popupBase.Button2.gameObject.SetActive(hasNegativeButton);
        popupBase.ButtonBg.onClick.RemoveAllListeners();
        if (hasCloseButton) {
            // Background listeners are cleared before being added, so each reuse of the pooled popup
            // keeps only the current handlers on the background.
            popupBase.ButtonBg.onClick.AddListener(Deactivate);
            popupBase.ButtonBg.onClick.AddListener(delegate { callback(0); });
        }else if (hasNegativeButton) {
            popupBase.ButtonBg.onClick.AddListener(Deactivate);
            popupBase.ButtonBg.onClick.AddListener(delegate { callback(2); });
        }

        if (hasCloseButton) {
            popupBase.CloseButton.onClick.RemoveAllListeners();
            popupBase.CloseButton.onClick.AddListener(Deactivate);
            popupBase.CloseButton.onClick.AddListener(delegate { callback(0); });
        }

        if (hasPositiveButton) {
            popupBase.Button1.onClick.RemoveAllListeners();
            popupBase.Button1.onClick.AddListener(Deactivate);
            popupBase.Button1.onClick.AddListener(delegate { callback(1); });
        }

        if (hasNegativeButton) {
            popupBase.Button2.onClick.RemoveAllListeners();
            popupBase.Button2.onClick.AddListener(Deactivate);
            popupBase.Button2.onClick.AddListener(delegate { callback(2); });
        }

    }

    /// <summary>
    /// Buttons are wired according to whether the prefab has them, not according to flags. Clicks
    /// destroy this instance instead of hiding a canvas.
    /// </summary>
    private void EventManager_OnSpecialPopupSetted(System.Action<int> callback, PopupBase.PopupType popupType, string message) {
        PopupBase popupBase = CreatePopup(popupType);
        popupBase.Init();
        popupBase.SetMessage(message);

        if (popupBase.CloseButton!=null) {
            popupBase.ButtonBg.onClick.RemoveAllListeners();
            popupBase.ButtonBg.onClick.AddListener(delegate { popupBase.Destroy(); });
            popupBase.ButtonBg.onClick.AddListener(delegate { callback(0); });
        }else if (popupBase.Button2!=null) {
            popupBase.ButtonBg.onClick.AddListener(delegate { popupBase.Destroy(); });
            popupBase.ButtonBg.onClick.AddListener(delegate { callback(2); });
        }


        if (popupBase.CloseButton != null) {
            popupBase.CloseButton.onClick.RemoveAllListeners();
            popupBase.CloseButton.onClick.AddListener(delegate { popupBase.Destroy(); });
            popupBase.CloseButton.onClick.AddListener(delegate { callback(0); });
        }

        if (popupBase.Button1 != null) {
            popupBase.Button1.onClick.RemoveAllListeners();
            popupBase.Button1.onClick.AddListener(delegate { popupBase.Destroy(); });
            popupBase.Button1.onClick.AddListener(delegate { callback(1); });
        }

        if (popupBase.Button2 != null) {
            popupBase.Button2.onClick.RemoveAllListeners();
            popupBase.Button2.onClick.AddListener(delegate { popupBase.Destroy(); });
            popupBase.Button2.onClick.AddListener(delegate { callback(2); });
        }
    }

    /// <summary>
    /// Example: two Default requests in a row return the same object, and the second call only
    /// re-enables its canvas. Two special requests create two objects, and lastCreatedSpecialPopup
    /// keeps the second.
    /// </summary>
    public PopupBase CreatePopup(PopupBase.PopupType popupType) {
        GameObject popupGameObject = popupFactory.GetPopup(popupType);
        PopupBase popupBase;

        if (popupType != PopupBase.PopupType.Default) {
            popupBase = Instantiate(popupGameObject).GetComponent<PopupBase>();
            lastCreatedSpecialPopup = popupBase;
            isLastPopupDefault = false;
        } else {
            if (pooledDefaultPopup==null) {

                popupBase= Instantiate(popupGameObject).GetComponent<PopupBase>();
                pooledDefaultPopup = popupBase;
                canvasPooledPopupDefault= popupBase._canvas;
            } else {
                // GetComponent on the pooled popup returns that same popup.
                popupBase = pooledDefaultPopup.GetComponent<PopupBase>();
                Activate();
            }
            isLastPopupDefault = true;
        }

        return popupBase;
    }

    /// <summary>
    /// buttonID is passed through unchanged to the popup's SetButtonText.
    /// </summary>
    public void ChangeLastPopupButtonText(int buttonID,string text) {
        if(isLastPopupDefault)
            pooledDefaultPopup.SetButtonText(buttonID, text);
        else
            lastCreatedSpecialPopup.SetButtonText(buttonID, text);
    }

    public void ChangeLastPopupDecor(Sprite decor) {
        if (!isLastPopupDefault)
            lastCreatedSpecialPopup.SetDecor(decor);
    }

    /// <summary>
    /// The last special popup must be a ChestPopup, otherwise the cast throws InvalidCastException.
    /// When the last popup was a default one, nothing changes.
    /// </summary>
    public void ChangeChestPopupSpecialTexts(string title,string rewards,int seconds) {
        
        if (!isLastPopupDefault) {
            ((ChestPopup)lastCreatedSpecialPopup).SetTitle(title);
            ((ChestPopup)lastCreatedSpecialPopup).SetRewards(rewards);
            ((ChestPopup)lastCreatedSpecialPopup).SetTime(seconds);
        }
    }

    /// <summary>
    /// Same rule as the chest method, with MarketPopup.
    /// </summary>
    public void ChangeMarketPopupSpecialTexts(string reward) {
        if (!isLastPopupDefault) {
            ((MarketPopup)lastCreatedSpecialPopup).SetRewards(reward);
        }
    }

}
