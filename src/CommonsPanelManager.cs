using TMPro;
using UnityEngine;

/// <summary>
/// Top-level panel for the gold and diamond counters, the upper and lower frames and the info text.
/// </summary>
public class CommonsPanelManager : PanelManager
{
    public TextMeshProUGUI PlayPanelInfoText;

    public CurrencyUIObject GoldContainer;
    public CurrencyUIObject DiamondContainer;

    public UpperFrameUIObject UpperFrame;
    public LowerFrameUIObject LowerFrame;
    public delegate void CommonsValueAction();
    public static event CommonsValueAction OnCommonsChanged;

    private bool b_SettingsOpened;
    private bool IsCharacterUnlockedOpened;
    public override void Init()
    {
        base.Init();

        // These handlers are removed in OnDestroy, so a destroyed panel is never called back.
        UserManager.Instance.OnSetGoldCount += SetGoldCount;
        UserManager.Instance.OnSetDiamondCount += SetDiamondCount;
        EventManager.OnMenuSetted += AnimateUIObjects;

        // Set without animation so the counters show plain integers, which the count-up animation
        // later parses.
        SetGoldCount(UserManager.Instance.GetGoldCount(), false);
        SetDiamondCount(UserManager.Instance.GetDiamondCount(), false);

        InitUIObjects();
    }
    private void OnDestroy()
    {
        UserManager.Instance.OnSetGoldCount -= SetGoldCount;
        UserManager.Instance.OnSetDiamondCount -= SetDiamondCount;
        EventManager.OnMenuSetted -= AnimateUIObjects;
    }
    public void SetGoldCount(int val, bool isAnimate)
    {
        GoldContainer.SetValue(val, isAnimate);
    }

    public void SetDiamondCount(int val, bool isAnimate)
    {
        DiamondContainer.SetValue(val, isAnimate);
    }

    public void SetGoldCountWithAnimate(int val)
    {
        GoldContainer.SetValue(val, true);
    }

    public void SetDiamondCountWithAnimate(int val)
    {
        DiamondContainer.SetValue(val, true);
    }

    /// <summary>
    /// Only the canvas is toggled, so the object stays active and its subscriptions and coroutines
    /// keep running.
    /// </summary>
    public override void Activate()
    {
        _canvas.enabled = true;
    }

    public override void Deactivate()
    {
        _canvas.enabled = false;
    }


    public void ShowUserDialogText(EMenu menu)
    {
        switch (menu)
        {
            case EMenu.play:
                PlayPanelInfoText.text = "Play all race modes to progress faster.";
                break;

            case EMenu.market:
                PlayPanelInfoText.text = "Check the advantageous offers of diamond and gold packs!";
                break;

            case EMenu.waiting:
                // The waiting text also names the current game type.
                PlayPanelInfoText.text = "Waiting for other players to <color=#bcb3ff>" + BaseUIManager.Instance.GetGameType() + " Race</color>";
                break;

            case EMenu.social:
                PlayPanelInfoText.text = "Join a room that is created by friends, or create one yourself";
                break;

            default:
                // Any menu without its own message clears the text.
                PlayPanelInfoText.text = string.Empty;
                break;
        }
    }
    /// <summary>
    /// Settings and the character-unlocked screen hide the frames. Only a return from one of them
    /// to main or characters shows them again. Every other menu leaves them as they are.
    /// </summary>
    public void AnimateUIObjects(EMenu menu)
{
    switch (menu)
    {
        case EMenu.characterUnlocked:
            PlayDeactivateAnimations();
            IsCharacterUnlockedOpened = true;
            break;
        case EMenu.settings:
            PlayDeactivateAnimations();
            b_SettingsOpened = true;
            break;
        case EMenu.main:
            if (b_SettingsOpened || IsCharacterUnlockedOpened)
            {
                PlayActivateAnimations();
                b_SettingsOpened = false;
                IsCharacterUnlockedOpened = false;
            }
            break;
        case EMenu.characters:
            if (b_SettingsOpened || IsCharacterUnlockedOpened)
            {
                PlayActivateAnimations();
                b_SettingsOpened = false;
                IsCharacterUnlockedOpened = false;
            }
            break;
        default:
            break;
    }
}
}
