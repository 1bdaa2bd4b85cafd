using System.Collections.Generic;

/// <summary>
/// Hub for game and menu events. The events are static, so a handler stays registered until its
/// subscriber removes it, even after that object is destroyed. The instance only groups the methods
/// that raise them.
/// </summary>
public class EventManager
{
    /// <summary>
    /// Created once, on first use of the type; the private constructor keeps it the only instance.
    /// </summary>
    static readonly EventManager instance = new EventManager();

    private EventManager() { }

    public static EventManager Instance { get { return instance; } }

    //Social
    public delegate void SocialRoomRequestReceived(string roomName);
    public static event SocialRoomRequestReceived OnSocialRoomRequestReceived;

    //Market Manager
    public delegate void CharacterDataSetted(int index, CharacterData data);
    public static event CharacterDataSetted OnCharacterDataSetted;

    public delegate void EarningDataSetted(ChestReward earnings, float diamondCost, string type = "");
    public static event EarningDataSetted OnEarningDataSetted;

    public delegate void CharacterCardChanged(CharacterCard card);
    public static event CharacterCardChanged OnCharacterCardChanged;

    public delegate void PlacementsSetted(List<Places> placements);
    public static event PlacementsSetted OnPlacementsSetted;

    public delegate void MessageDelegate();
    public static event MessageDelegate OnGameFinished;

    public static event MessageDelegate OnGameStarting;
    public static event MessageDelegate OnOpenChestRequestSended;



    public static event MessageDelegate OnTutorialSetup;

    public static event MessageDelegate OnControlledPlayerFinish;
    public static event MessageDelegate OnControlledPlayerFinishForCamera;
    public static event MessageDelegate OnFocusedCanvasChanged;

    public static event MessageDelegate OnMoveInputReceived;
    public static event MessageDelegate OnSpecialInputReceived;
    public static event MessageDelegate OnDownButtonAnimate;
    public static event MessageDelegate OnUpButtonAnimate;
    public static event MessageDelegate OnDownButtonClicked;
    public static event MessageDelegate OnUpButtonClicked;

    public static event MessageDelegate OnAppClosed;

    public static event MessageDelegate OnCharacterUpgradeFinish;
    public static event MessageDelegate OnCharacterAnimationMenuOpened;

    //Popup Window Delegates and Events
    public delegate void CharacterUnlockedDelegate(List<int> characters);
    public static event CharacterUnlockedDelegate OnCharacterUnlocked;

    public delegate void DefaultPopupMessageDelegate(System.Action<int> callback, string message, bool hasCloseButton,
        bool hasButton1, bool hasButton2
        );
    public static event DefaultPopupMessageDelegate OnDefaultPopupSetted;

    public static event MessageDelegate OnInGameTutorialStart;

    public delegate void SpecialPopupMessageDelegate(System.Action<int>  callback, PopupBase.PopupType popupType, string message);
    public static event SpecialPopupMessageDelegate OnSpecialPopupSetted;

    public delegate void UpgradeCharacterDelegate(int level, CharacterCard card);
    public static event UpgradeCharacterDelegate OnCharacterUpgrade;

    public delegate void BundleBuyRequestDelegate(MarketDataTemplate.Bundleproduct bundleproduct);
    public static event BundleBuyRequestDelegate OnBundleBuyRequest;

    public delegate void MenuSettedDelegate(EMenu menu);
    public static event MenuSettedDelegate OnMenuSetted;

    public static event MessageDelegate OnMarketInitialized;
    public delegate void MarketOpen();
    /// <summary>
    /// This event has its own delegate type, so handlers must match MarketOpen rather than
    /// MessageDelegate, even though both take no arguments.
    /// </summary>
    public static event MarketOpen MarketOpenedFromPopup;

    

    public delegate void PlayerFinishedDelegate(BasePlayer player);
    public static event PlayerFinishedDelegate OnPlayerFinished;

    public static event MessageDelegate ReadyToStartTheGame;

    public static event MessageDelegate OnVersionCheckOk;

    public void SetRoomRequestReceived(string roomName)
    {
        // Every raiser uses ?.Invoke, so raising an event with no subscribers does nothing.
        // Handlers run synchronously in subscription order, and one that throws stops the rest and
        // passes the exception to the caller.
        OnSocialRoomRequestReceived?.Invoke(roomName);        
    }

    #region Public functions
    public void SetCharacterData(int index, CharacterData data)
    {
        OnCharacterDataSetted?.Invoke(index, data);
    }

    public void SetEarningData(ChestReward reward, float diamondCost, string type = "")
    {
        OnEarningDataSetted?.Invoke(reward, diamondCost, type);
    }

    public void ChangeCharacterCard(CharacterCard card)
    {
        OnCharacterCardChanged?.Invoke(card);
    }


    public void SetPlacements(List<Places> placements)
    {
        // All subscribers receive the same list object, so a change made by one is seen by later
        // handlers and by the caller.
        OnPlacementsSetted?.Invoke(placements);
    }

    public void SetGameFinished()
    {        
        OnGameFinished?.Invoke();
    }

    public void SetGameStarting()
    {
        OnGameStarting?.Invoke();
    }

    /// <summary>
    /// In this delegate we are setting ; callback function , message and close button visibility
    /// and related buttons visibility
    /// </summary>
    public void SetDefaultPopupMessage(System.Action<int> callback, string message, bool hasCloseButton = true,
        bool hasButton1 = true, bool hasButton2 = false)
    {
        // Only the callback is passed on here; what int it receives, and when, is up to the
        // subscriber that shows the popup.
        OnDefaultPopupSetted?.Invoke(callback, message, hasCloseButton, hasButton1, hasButton2);
    }    

    public void SetSpecialPopupMessage(System.Action<int> callback, PopupBase.PopupType popupType, string message)
    {
        OnSpecialPopupSetted?.Invoke(callback, popupType, message);
    }

    public void SetUnlockedCharacters(List<int> newCharacters)
    {
        OnCharacterUnlocked?.Invoke(newCharacters);
    }

    public void ChestOpenRequestSended()
    {
        OnOpenChestRequestSended?.Invoke();
    }

    public void SetUpgradeAbleCharacter(int level, CharacterCard characterInfo)
    {
        OnCharacterUpgrade?.Invoke(level, characterInfo);
    }

    public void SetCharacterUpgraded()
    {
        OnCharacterUpgradeFinish?.Invoke();
    }

    public void SetBundleProductBuyRequest(MarketDataTemplate.Bundleproduct bundleProductData)
    {
        OnBundleBuyRequest?.Invoke(bundleProductData);
    }

    public void SetMenu(EMenu menu)
    {
        OnMenuSetted?.Invoke(menu);
    }

    public void SetInGameTutorialStart()
    {
        OnInGameTutorialStart?.Invoke();
    }


    //Trigger event for tutorial logic
    public void SetupTutorial()
    {
        OnTutorialSetup?.Invoke();
    }

    
    public void ControlledPlayerFinishTheRace()
    {
        // This does not raise OnControlledPlayerFinishForCamera or OnPlayerFinished; callers must
        // raise each one they need.
        OnControlledPlayerFinish?.Invoke();
    }

    public void ControlledPlayerFinishForCamera()
    {
        OnControlledPlayerFinishForCamera?.Invoke();
    }

    public void SetReadyToStartTheGame()
    {
        ReadyToStartTheGame?.Invoke();
    }

    public void FocusedCanvasChanged()
    {
        OnFocusedCanvasChanged?.Invoke();
    }

    public void SetMarketOpenedFromPopup()
    {
        MarketOpenedFromPopup?.Invoke();
    }

    public void MoveInputReceived()
    {
        OnMoveInputReceived?.Invoke();
    }

    public void SpecialInputReceived()
    {
        OnSpecialInputReceived?.Invoke();
    }

    public void SetDownButtonAnimate()
    {
        OnDownButtonAnimate?.Invoke();
    }

    public void SetUpButtonAnimate()
    {
        OnUpButtonAnimate?.Invoke();
    }

    public void SetUpButtonClicked()
    {
        OnUpButtonClicked?.Invoke();
    }

    public void SetDownButtonClicked()
    {
        OnDownButtonClicked?.Invoke();
    }

    public void SetCharacterAnimationMenuOpened()
    {
        OnCharacterAnimationMenuOpened?.Invoke();
    }

    public void MarketInitialized()
    {
        OnMarketInitialized?.Invoke();
    }

    public void PlayerFinished(BasePlayer player)
    {
        OnPlayerFinished?.Invoke(player);
    }

    public void SetVersionChekOk()
    {
        OnVersionCheckOk?.Invoke();
    }



    #endregion
}
