using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The characters menu: the list of characters, and for the character shown its power-ups, its
/// upgrade button and the menu character wearing its skin. A tapped card is shown; Select makes an
/// owned character the one raced with (182); the upgrade button opens the upgrade popup. Leaving
/// the panel puts the selected character's skin back on the menu character.
/// </summary>
public class CharactersPanelManager : PanelManager
{
    public CharactersScrollViewUIObject CharactersScrollView;
    public PowerUpIconContainer PowerUpIcons;
    public CharacterUpgradeRequirementPanel UpgradeRequirementPanel;
    public CharacterUpgradePopUp UpgradePopUp;
    public Button SelectButton;
    public CurrencyTooltipButtonContainer CurrencyTooltipButtons;

    /// <summary>
    /// The menu character (SelectedPlayerOnMainMenu), which stands in this panel too.
    /// </summary>
    public SkeletonAnimation CharacterSkeleton;

    private CharacterCard _shownCard;

    public override void Init()
    {
        base.Init();
        InitUIObjects();

        CharactersScrollView.Init();
        PowerUpIcons.Init();
        UpgradePopUp.Init();
        CurrencyTooltipButtons.Init();

        UpgradeRequirementPanel.UpgradeButtonObject.Button.onClick.RemoveAllListeners();
        UpgradeRequirementPanel.UpgradeButtonObject.Button.onClick.AddListener(OpenUpgradePopUp);
        SelectButton.onClick.RemoveAllListeners();
        SelectButton.onClick.AddListener(SelectShownCharacter);

        ShowSelectedCharacterSkin();

        // Unsubscribed in OnDestroy so that the static events do not call a destroyed panel.
        EventManager.OnCharacterCardChanged += EventManager_OnCharacterCardChanged;
        CharacterManager.OnInventoryGetted += CharacterManager_OnInventoryGetted;
    }

    private void OnDestroy()
    {
        EventManager.OnCharacterCardChanged -= EventManager_OnCharacterCardChanged;
        CharacterManager.OnInventoryGetted -= CharacterManager_OnInventoryGetted;
    }

    /// <summary>
    /// The card of the character the player races with (UserManager's character).
    /// </summary>
    public CharacterCard GetSelectedCharacterData()
    {
        return CharactersScrollView.GetCharacterCard(UserManager.Instance.GetCharacterID());
    }

    /// <summary>
    /// Shows the character shown last, or the selected one on the first visit, redrawn since
    /// counts may have changed.
    /// </summary>
    public override void Activate()
    {
        _commonButton.onClick.RemoveAllListeners();
        _commonButton.onClick.AddListener(() =>
        {
            BaseUIManager.Instance.ActivatePanel(EMenu.main);
        });

        _canvas.enabled = true;
        _canvas.sortingOrder = 1;
        // Stops a pending deactivation so that it cannot hide the panel just opened.
        StopCoroutine("DeactivateWithAnimation");
        PlayActivateAnimations();

        ShowCharacter(_shownCard != null ? _shownCard : GetSelectedCharacterData(), true);
    }

    public override void Deactivate()
    {
        UpgradePopUp.Close();
        ShowSelectedCharacterSkin();

        StopCoroutine("DeactivateWithAnimation");
        StartCoroutine("DeactivateWithAnimation", _animationTime);
    }

    private IEnumerator DeactivateWithAnimation(float waitTime)
    {
        PlayDeactivateAnimations();
        yield return new WaitForSeconds(waitTime);
        _canvas.sortingOrder = 0;
        _canvas.enabled = false;
    }

    /// <summary>
    /// forceRefresh redraws the same card again (after an upgrade or new cards). Showing another
    /// card ends the just-unlocked marks of the last upgrade.
    /// </summary>
    private void ShowCharacter(CharacterCard card, bool forceRefresh)
    {
        if (card != _shownCard)
        {
            CharacterManager.Instance.ClearLastUpgradedChar();
        }
        _shownCard = card;

        int level = card.GetLevel();
        PowerUpIcons.RefreshUI(level, card, forceRefresh);
        UpgradeRequirementPanel.RefreshUI(level, card, forceRefresh);

        // A character not owned yet is shown in its first skin.
        CharacterManager.Instance.ChangeSkin(CharacterSkeleton, card.CharacterInfo.id, level > 0 ? level : 1);
        SelectButton.interactable = level > 0 && card.CharacterInfo.id != UserManager.Instance.GetCharacterID();
    }

    private void ShowSelectedCharacterSkin()
    {
        CharacterCard selectedCard = GetSelectedCharacterData();
        int level = selectedCard.GetLevel();
        CharacterManager.Instance.ChangeSkin(CharacterSkeleton, selectedCard.CharacterInfo.id, level > 0 ? level : 1);
    }

    private void EventManager_OnCharacterCardChanged(CharacterCard card)
    {
        ShowCharacter(card, false);
    }

    /// <summary>
    /// Card counts and levels come with the inventory, e.g. after an upgrade or a chest. A closed
    /// panel keeps the selected character's skin on the menu character; it redraws when opened.
    /// </summary>
    private void CharacterManager_OnInventoryGetted()
    {
        if (_shownCard != null && _canvas.enabled)
        {
            ShowCharacter(_shownCard, true);
        }
    }

    private void OpenUpgradePopUp()
    {
        UpgradePopUp.Open(_shownCard);
    }

    private void SelectShownCharacter()
    {
        CharacterCard card = _shownCard;
        SelectButton.interactable = false;

        CharacterManager.Instance.SelectCharacter(card.CharacterInfo.id, response =>
        {
            Dictionary<string, string> data = JsonConvert.DeserializeObject<Dictionary<string, string>>(response);
            if (data["status"].Equals("ok"))
            {
                UserManager.Instance.SetCharacterID(card.CharacterInfo.id);
                UserManager.Instance.SetCharacterLevel(card.GetLevel());
                DataEventManager.Instance.SetDataEvent(DataEventType.CHARACTER_ID_SETTED, new DataEventArgs { IntegerValue = card.CharacterInfo.id });
            }
            else
            {
                SelectButton.interactable = true;
            }
        });
    }
}
