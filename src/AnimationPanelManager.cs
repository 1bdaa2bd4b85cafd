/*
 * Runs the reward popup: an earnings event opens the panel and, for the four chest types, plays
 * the chest animation and waits one second before building the earnings, while other types build
 * them at once. The earning list adds items for display through AddEarningItemForShowcase.
 * ShowFinalRewards lays those items out at a scale and spacing chosen by screen aspect and item
 * count, then wires the collect button. Collecting plays the character card progress one card
 * after another, destroys the items and closes the panel, opening the character unlocked panel
 * when a new character was earned. Event subscriptions made in Init are removed in OnDestroy.
 */
using FunRaceSounds;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimationPanelManager : PanelManager
{
    public GameObject FinalRewards;
    public HorizontalLayoutGroup FinalRewardsGroup;

    public List<EarningItem> ShowcaseEarningItems;

    public Button CollectButton;
    public CollectButtonUIObject CollectButtonUIObject;
    public NewCharacterTitleUIObject TitleUIObject;

    public Image BackgroundImage;

    public EarningListManager EarningManager;

    /*Chest animaton*/
    public ChestOpeningAnimation ChestAnimation;    
    public GameObject ChestBg;

    [SerializeField]
    private ChestReward _rewardData;
    /// <summary>
    /// Set on each earnings event and read by ShowFinalRewards to choose between the showcase
    /// layout and closing straight away.
    /// </summary>
    private bool isChestReward = false;

    public override void Init()
    {
        base.Init();

        InitUIObjects();
        // Set after base.Init so the panel's animation time is one second.
        _animationTime = 1f;

        EarningManager.Init();
        CollectButtonUIObject.Init();
        TitleUIObject.Init();

        EventManager.OnEarningDataSetted += EarningDataSetted;
        EventManager.OnCharacterUnlocked += EventManager_OnCharacterUnlocked;

        // The earning list's next-reward notice is passed straight to the chest animation;
        // OnDestroy removes the same handler.
        EarningManager.onNextRewardShown += ChestAnimation.NextRewardShown;
    }

    /// <summary>
    /// Sets AnimationPanel Activate
    /// </summary>
    public override void Activate()
    {
        _canvas.enabled = true;
        // Sorting order 4 draws this canvas above canvases with lower orders; Deactivate puts it
        // back to 0.
        _canvas.sortingOrder = 4;

        BaseUIManager.Instance.PopupActivated(true);
        SpriteUtility.SetOpacity(BackgroundImage, 1f);
    }
    /// <summary>
    /// Sets AnimationPanel Deactivate
    /// </summary>
    public override void Deactivate()
    {
        _canvas.enabled = false;
        _canvas.sortingOrder = 0;

        BaseUIManager.Instance.PopupActivated(false);
        SpriteUtility.SetOpacity(BackgroundImage, 0);
        CollectButtonUIObject.PlayDeactivateAnimation();
        TitleUIObject.PlayDeactivateAnimation();
        ChestBg.SetActive(false);
        ChestAnimation.gameObject.SetActive(false);
    }

    private void ShowRewards(float diamondCost)
    {
        EarningManager.DiamondCost = diamondCost;
        EarningManager.CreateEarnings();
    }

    public void EarningDataSetted(ChestReward reward, float diamondCost, string type)
    {
        _rewardData = reward;
        Activate();

        // Only these four exact, case-sensitive type strings take the chest path; any other type
        // shows the earnings with no chest animation.
        if (type.Equals("wood_chest") || type.Equals("silver_chest") || type.Equals("gold_chest") || type.Equals("dailyChest"))
        {
            isChestReward = true;
            ChestBg.SetActive(true);
            ChestAnimation.gameObject.SetActive(true);
            ChestAnimation.Run(type);
            //start chest animation + wait until animation is complete
            StartCoroutine(ShowRewardsWithDelay(diamondCost));
        }
        else
        {
            isChestReward = false;
            ShowRewards(diamondCost);
        }
    }

    private IEnumerator ShowRewardsWithDelay(float diamondCost)
    {
        // A fixed one-second wait, not tied to the chest animation's real length, before the
        // earnings are created.
        yield return new WaitForSeconds(1f);

        ShowRewards(diamondCost);
    }

    private void OnDestroy()
    {
        EventManager.OnEarningDataSetted -= EarningDataSetted;
        EventManager.OnCharacterUnlocked -= EventManager_OnCharacterUnlocked;

        EarningManager.onNextRewardShown -= ChestAnimation.NextRewardShown;
    }

    public ChestReward GetRewardData()
    {
        return _rewardData;
    }


    private void EventManager_OnCharacterUnlocked(List<int> characters)
    {
        // An empty unlock list leaves the panel closed.
        if(characters.Count > 0)
            Activate();
    }

    public void ShowFinalRewards(bool newChar)
    {
        // A non-chest reward skips the showcase and runs the collect sequence at once, as for a
        // reward without a new character.
        if (!isChestReward)
        {
            DeactivateNormal();
            return;
        }

        ChestAnimation.gameObject.SetActive(false);

        // Listeners are cleared first so repeated calls do not stack handlers on the button.
        CollectButton.onClick.RemoveAllListeners();
        if (newChar)
            CollectButton.onClick.AddListener(DeactivateToNewCharacter);
        else
            CollectButton.onClick.AddListener(DeactivateNormal);

        // For example, 5 items on a screen with aspect 1.8 get scale 0.6 and spacing -245.
        var itemScale = GetFinalRewardsScaling(ShowcaseEarningItems.Count);
        var offset = GetFinalRewardsSpacing(ShowcaseEarningItems.Count);
        FinalRewardsGroup.spacing = offset;

        foreach (var item in ShowcaseEarningItems)
        {
            // Moving each item under the layout group lets the group place them with the spacing
            // set above.
            item.gameObject.transform.SetParent(FinalRewardsGroup.transform);
            item.transform.localScale = Vector3.one * itemScale;
        }

        FinalRewards.SetActive(true);

        CollectButtonUIObject.PlayActivateAnimation();
        TitleUIObject.PlayActivateAnimation();
    }

    private IEnumerator CharacterCardAnimations(bool newChar)
    {
        AudioController.Instance.PlayUISound(SoundTypes.lootCollected);

        CollectButtonUIObject.PlayDeactivateAnimation();

        // Clearing the listeners here stops a second tap from starting another copy of this
        // coroutine.
        CollectButton.onClick.RemoveAllListeners();

        foreach (var item in ShowcaseEarningItems)
        {
            if (item.GetEarning().Type == (int)EarningType.character)
            {
                item.AnimateCharacterCardProgression();
                // Only character items animate, each followed by a wait of count × 0.22 + 0.5
                // seconds; a count of 10 waits 2.7 seconds.
                yield return new WaitForSeconds((float)item.GetEarning().Count * .22f + .5f);
            }
        }

        yield return new WaitForSeconds(.75f);

        // Runs only after every card wait and a further 0.75 seconds, so the items are still shown
        // while they animate.
        ResetFinalRewards();

        if (newChar)
        {
            BaseUIManager.Instance.DeactivatePanel(EMenu.animationPanel);
            BaseUIManager.Instance.ActivatePanel(EMenu.characterUnlocked);
            EventManager.Instance.SetCharacterAnimationMenuOpened();
        }
        else
        {
            BaseUIManager.Instance.DeactivatePanel(EMenu.animationPanel);
        }
    }

    private void DeactivateToNewCharacter()
    {
        StartCoroutine(CharacterCardAnimations(true));
    }

    private void DeactivateNormal()
    {
        StartCoroutine(CharacterCardAnimations(false));
    }

    public void AddEarningItemForShowcase(EarningItem earningItem)
    {
        earningItem.SetForShowcase();
        ShowcaseEarningItems.Add(earningItem);
    }

    private void ResetFinalRewards()
    {
        EarningManager.DoNewCharacterCheck();
        FinalRewards.SetActive(false);

        foreach (var item in ShowcaseEarningItems)
        {
            // Destroy takes effect at the end of the frame; the list is then cleared so the next
            // reward starts empty.
            Destroy(item.gameObject);
        }

        ShowcaseEarningItems.Clear();
    }

    /// <summary>
    /// Aspect is width over height. Below 1.35 uses the first table and 1.7 to 2.16 the second;
    /// anything else, including 1.35 to 1.7 and above 2.16, uses the third. Counts other than 4 to
    /// 8 get 0.9.
    /// </summary>
    private float GetFinalRewardsScaling(int itemCount)
    {
        if(Camera.main.aspect < 1.35f)
        {
            switch (itemCount)
            {
                case 4:
                    return 0.6f;
                case 5:
                    return 0.5f;
                case 6:
                    return 0.4f;
                case 7:
                    return .3f;
                case 8:
                    return .25f;
                default:
                    return 0.9f;
            }
        }
        else if (Camera.main.aspect >= 1.7 && Camera.main.aspect <= 2.16)
        {
            switch (itemCount)
            {
                case 4:
                    return 0.8f;
                case 5:
                    return 0.6f;
                case 6:
                    return 0.45f;
                case 7:
                    return 0.4f;
                case 8:
                    return 0.3f;
                default:
                    return 0.9f;
            }
        }
        else
        {
            switch (itemCount)
            {
                case 4:
                    return 0.8f;
                case 5:
                    return 0.6f;
                case 6:
                    return 0.55f;
                case 7:
                    return 0.45f;
                case 8:
                    return 0.4f;
                default:
                    return 0.9f;
            }
        }
    }

    /// <summary>
    /// Uses the same aspect bands as the scaling table. Negative spacing pulls the items closer
    /// together, and counts outside 1 to 8 get 0.
    /// </summary>
    private float GetFinalRewardsSpacing(int itemCount)
    {
        if (Camera.main.aspect < 1.35f)
        {
            switch (itemCount)
            {
                case 1:
                    return 0f;
                case 2:
                    return -500f;
                case 3:
                    return -100f;
                case 4:
                    return -210f;
                case 5:
                    return -295f;
                case 6:
                    return -350f;
                case 7:
                    return -400f;
                case 8:
                    return -425f;
                default:
                    return 0f;
            }
        }
        else if (Camera.main.aspect >= 1.7 && Camera.main.aspect <= 2.16)
        {
            switch (itemCount)
            {
                case 1:
                    return 0f;
                case 2:
                    return -800f;
                case 3:
                    return -300f;
                case 4:
                    return -130f;
                case 5:
                    return -245f;
                case 6:
                    return -315f;
                case 7:
                    return -355f;
                case 8:
                    return -385f;
                default:
                    return 0f;
            }
        }
        else
        {
            switch (itemCount)
            {
                case 1:
                    return 0f;
                case 2:
                    return -900f;
                case 3:
                    return -400f;
                case 4:
                    return -130f;
                case 5:
                    return -245f;
                case 6:
                    return -315f;
                case 7:
                    return -325f;
                case 8:
                    return -360f;
                default:
                    return 0f;
            }
        }
    }
}
