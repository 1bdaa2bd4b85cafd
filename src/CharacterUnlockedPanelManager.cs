/*
 * Shows a panel that presents newly unlocked characters one at a time, or a single upgraded
 * character, and then hands control to another panel. Init wires the next button and subscribes to
 * three EventManager events, and OnDestroy removes those subscriptions. An unlock event fills a
 * queue of cards from the given ids and shows the first one. Each press of the next button takes
 * the front card off the queue, and once the queue is empty the panel hides and activates the main
 * panel. An upgrade event only stores the card and level; the finish event shows that character,
 * and the next press returns to the characters panel instead.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using FunRaceSounds;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class CharacterUnlockedPanelManager : PanelManager
{
    public CharacterSkinDataMenu SkinData;
    public Button ShowNextButton;

    public CharactersScrollViewUIObject characterContainer;

    public TextMeshProUGUI NewCharacterTitle, NewCharacterDescription;

    public NewCharacterTitleUIObject CharacterTitleUIObject;

    public NewCharacterDescriptionUIObject CharacterDescriptionUIObject;

    public ShowNextCharacterButton showNextCharacterButtonUIObject;

    public LowerDescriptionUIObject LowerFrameObject;

    public UnlockedCharacterOnMenu UnlockedPlayer;

    public SkeletonAnimation skeletonAnimation;

    /// <summary>
    /// Queue of cards still to show, with the front at index 0. Only the unlock handler creates it,
    /// so ShowNextCharacter needs that handler to have run whenever no upgrade is pending.
    /// </summary>
    List<CharacterCard> unLockedCards;

    public override void Init()
    {
        base.Init();
        

        SkinData.Init();
        _canvas = GetComponent<Canvas>();

        // Clearing first keeps a repeated Init from registering ShowNextCharacter twice, which
        // would advance two cards per press.
        ShowNextButton.onClick.RemoveAllListeners();
        ShowNextButton.onClick.AddListener(ShowNextCharacter);
        InitUIObjects();
        LowerFrameObject.Init();
        UnlockedPlayer.Init();

        EventManager.OnCharacterUnlocked += EventManager_OnCharacterUnlocked;
        EventManager.OnCharacterUpgrade += EventManager_OnCharacterUpgrade;
        EventManager.OnCharacterUpgradeFinish += EventManager_OnCharacterUpgradeFinish;
    }

    /// <summary>
    /// True only until the first card of an unlock batch is shown, so that card skips the
    /// slide-out-and-back step.
    /// </summary>
    bool FirstNewCharacter;

    /// <summary>
    /// Set by the upgrade event and read by ShowNextCharacter and DeactivateWithAnimation to choose
    /// the exit path. It is cleared when the characters panel is activated or when a new unlock
    /// batch starts.
    /// </summary>
    bool isUpgradeAnimation;

    CharacterCard characterCardToUpgrade;
    int characterLevelToUpgrade;
    private void EventManager_OnCharacterUnlocked(List<int> characters)
    {
        isUpgradeAnimation = false;
        FirstNewCharacter = true;
        // _canvas is also fetched here, so the handler works even when Init has not assigned it
        // yet.
        if (_canvas == null)
        {
            _canvas = GetComponent<Canvas>();
        }

        if (!_canvas.enabled)
        {
            _canvas.enabled = true;
        }

        // Ids map to cards in order, so the first id is the first character shown. An empty list
        // makes ShowNextCharacter close the panel right away.
        unLockedCards = new List<CharacterCard>();
        for (int i = 0; i < characters.Count; i++)
        {
            CharacterCard characterCard = characterContainer.GetCharacterCard(characters[i]);
            unLockedCards.Add(characterCard);
        }

        ShowNextCharacter();
    }

    private void ShowNextCharacter()
    {
        // Every path starts by hiding the title, description and next button.
        DeactivateUIElements();
        if (isUpgradeAnimation)
        {
            _canvas.enabled = false;
            StartCoroutine(DeactivateWithAnimation());
        }
        else
        {
            if (unLockedCards.Count > 0)
            {
                AudioController.Instance.PlayUISound(SoundTypes.newCharacterUnlocked);
                if (FirstNewCharacter)
                {
                    FirstNewCharacter = false;
                    ShowCurrentCharacterWithoutAnimation();
                }
                else
                {
                    StartCoroutine(ShowCurrentCharacterWithAnimation());
                }
            }
            else
            {
                _canvas.enabled = false;
                StartCoroutine(DeactivateWithAnimation());
            }
        }


    }

    private void ShowCurrentCharacterWithoutAnimation()
    {
        // Reads the front card without removing it; the card is removed only after the text and
        // skin are set. CharacterInfo.name needs at least one entry.
        CharacterCard current = unLockedCards[0];

        // The rich-text color tag colours only the prefix, and the name after it keeps the default
        // text colour.
        NewCharacterTitle.text = "<color=#FFB02D>New Character </color>" + current.CharacterInfo.name[0].name;
        NewCharacterDescription.text = current.CharacterInfo.name[0].desc;
        
        // Newly unlocked characters are always shown with skin level 1.
        CharacterManager.Instance.ChangeUnlockedPlayerSkin(skeletonAnimation, current.CharacterInfo.id, 1);
        StartCoroutine(ActivateWithAnimation());
        unLockedCards.Remove(current);
    }

    private IEnumerator ShowCurrentCharacterWithAnimation()
    {
        // Slides the previous character out and waits one second before swapping the skin and
        // text, so the swap happens while the character is slid out.
        UnlockedPlayer.Slide(EMenu.none);
        yield return new WaitForSeconds(1f);
        CharacterCard current = unLockedCards[0];
        NewCharacterTitle.text = "<color=#FFB02D>New Character </color>" + current.CharacterInfo.name[0].name;
        NewCharacterDescription.text = current.CharacterInfo.name[0].desc;

        CharacterManager.Instance.ChangeUnlockedPlayerSkin(skeletonAnimation, current.CharacterInfo.id, 1);
        UnlockedPlayer.Slide(EMenu.characterUnlocked);
        unLockedCards.Remove(current);
    }

    IEnumerator DeactivateWithAnimation()
    {
        DeactivateUIElements();
        UnlockedPlayer.Slide(EMenu.none);
        // Waits one _animationTime after the slide-out before switching panels, so the exit
        // animations can play.
        yield return new WaitForSeconds(_animationTime);
        if (isUpgradeAnimation)
        {
            // The upgrade flow returns to the characters panel and clears the flag, so the next
            // unlock batch takes the normal path.
            BaseUIManager.Instance.ActivatePanel(EMenu.characters);
            isUpgradeAnimation = false;
        }
        else
        {
            BaseUIManager.Instance.ActivatePanel(EMenu.main);
        }
    }

    private IEnumerator ActivateWithAnimation()
    {
        // Waits one _animationTime before showing the UI elements and sliding the character in.
        yield return new WaitForSeconds(_animationTime);
        PlayActivateAnimations();

        UnlockedPlayer.Slide(EMenu.characterUnlocked);
    }

    void DeactivateUIElements()
    {
        CharacterTitleUIObject.PlayDeactivateAnimation();

        showNextCharacterButtonUIObject.PlayDeactivateAnimation();

        CharacterDescriptionUIObject.PlayDeactivateAnimation();
    }

    public override void Activate()
    {
        _canvas.enabled = true;

        // Sorting order 7 draws this canvas above canvases with a lower order; Deactivate resets
        // it to 0.
        _canvas.sortingOrder = 7;

        // The common button is hidden while this panel is shown, and Deactivate restores it.
        _commonButton.gameObject.SetActive(false);
    }

    public override void Deactivate()
    {
        _commonButton.gameObject.SetActive(true);

        LowerFrameObject.PlayDeactivateAnimation();

        _canvas.enabled = false;

        _canvas.sortingOrder = 0;
    }

    public void OnDestroy()
    {
        // These match the three subscriptions made in Init, so a destroyed panel stops receiving
        // events.
        EventManager.OnCharacterUnlocked -= EventManager_OnCharacterUnlocked;
        EventManager.OnCharacterUpgrade -= EventManager_OnCharacterUpgrade;
        EventManager.OnCharacterUpgradeFinish -= EventManager_OnCharacterUpgradeFinish;
    }

    private void EventManager_OnCharacterUpgrade(int level, CharacterCard card)
    {
        // Only records the upgrade; nothing is shown until the finish event arrives.
        isUpgradeAnimation = true;
        characterLevelToUpgrade = level;
        characterCardToUpgrade = card;
    }

    private void EventManager_OnCharacterUpgradeFinish()
    {
        if (_canvas == null)
        {
            _canvas = GetComponent<Canvas>();
        }

        if (!_canvas.enabled)
        {
            _canvas.enabled = true;
        }
        AudioController.Instance.PlayUISound(SoundTypes.newCharacterUnlocked);
        ShowUpgradedCharacterWithoutAnimation();
    }

    private void ShowUpgradedCharacterWithoutAnimation()
    {
        
        NewCharacterTitle.text = "<color=#FFB02D>Character Upgraded </color>" + characterCardToUpgrade.CharacterInfo.name[0].name;
        // The text shows the stored level plus one, while the skin call below uses the stored
        // level itself. For a stored level of 2, the text reads "upgraded to level 3".
        NewCharacterDescription.text = characterCardToUpgrade.CharacterInfo.name[0].name + " is upgraded to level " + (characterLevelToUpgrade+1).ToString() + "!";
        
        CharacterManager.Instance.ChangeUnlockedPlayerSkin(skeletonAnimation, characterCardToUpgrade.CharacterInfo.id, characterLevelToUpgrade);
        StartCoroutine(ActivateWithAnimation());
    }
}
