using System.Collections.Generic;
using FunRaceSounds;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup of a character's next level: its header, the power-ups it brings in each mode and what
/// it costs. Confirming checks the gold and tokens, asks the server for the upgrade (181), takes
/// the costs off the counters, reloads the inventory and then raises the upgrade events that play
/// the upgrade animation.
/// </summary>
public class CharacterUpgradePopUp : CharacterUpgradeView
{
    public UpgradeLevelHeader LevelHeader;

    /// <summary>
    /// One container per mode, each with its SelectedTab.
    /// </summary>
    public OneLevelPowerUpIconContainer[] IconContainers;

    public TextMeshProUGUI CostText;
    public Button ConfirmButton;
    public Button CloseButton;

    private Canvas _canvas;

    public void Init()
    {
        _canvas = GetComponent<Canvas>();
        _canvas.enabled = false;

        for (int i = 0; i < IconContainers.Length; i++)
        {
            IconContainers[i].Init();
        }

        ConfirmButton.onClick.RemoveAllListeners();
        ConfirmButton.onClick.AddListener(Upgrade);
        CloseButton.onClick.RemoveAllListeners();
        CloseButton.onClick.AddListener(Close);
    }

    /// <summary>
    /// Shows the level after the card's current one; the card must be owned and below the maximum
    /// level.
    /// </summary>
    public void Open(CharacterCard card)
    {
        currentCharacterInfo = card;
        currentCharacterLevel = card.GetLevel();

        _canvas.enabled = true;
        RefreshUI();
    }

    public void Close()
    {
        _canvas.enabled = false;
    }

    public override void RefreshUI()
    {
        int nextLevel = currentCharacterLevel + 1;
        LevelHeader.SetHeader(nextLevel);

        for (int i = 0; i < IconContainers.Length; i++)
        {
            IconContainers[i].RefreshUI(nextLevel, currentCharacterInfo);
        }

        CharacterLevelInfo levelInfo = currentCharacterInfo.CharacterInfo.GetCharacterLevelInfo(nextLevel);
        CostText.text = GetResourcesText(int.Parse(levelInfo.upgradeGoldValue), int.Parse(levelInfo.upgradeShoeValue),
            int.Parse(levelInfo.upgradeHookValue), int.Parse(levelInfo.upgradeWheelValue));
    }

    /// <summary>
    /// The most power-ups any mode's container shows for the next level, read from the config so
    /// that it is right before the other containers have built their icons. Every container sizes
    /// its icons by it, so all modes show the same icon size.
    /// </summary>
    public int GetBiggestIconCount()
    {
        int biggestCount = 0;
        for (int i = 0; i < IconContainers.Length; i++)
        {
            CharacterInfoPowerUpParser parser = new CharacterInfoPowerUpParser(currentCharacterInfo.CharacterInfo, IconContainers[i].SelectedTab);
            int count = parser.GetPowerUpIdsInTargetedLevel(currentCharacterLevel + 1).Count;
            if (count > biggestCount)
            {
                biggestCount = count;
            }
        }
        return biggestCount;
    }

    /// <summary>
    /// Too little gold offers the market (returning to the characters panel afterwards); too few
    /// tokens says which are missing. Otherwise the popup closes and the request is sent.
    /// </summary>
    private void Upgrade()
    {
        CharacterCard card = currentCharacterInfo;
        int level = currentCharacterLevel;
        CharacterLevelInfo levelInfo = card.CharacterInfo.GetCharacterLevelInfo(level + 1);

        int gold = int.Parse(levelInfo.upgradeGoldValue);
        int shoe = int.Parse(levelInfo.upgradeShoeValue);
        int hook = int.Parse(levelInfo.upgradeHookValue);
        int wheel = int.Parse(levelInfo.upgradeWheelValue);

        UserManager user = UserManager.Instance;
        if (user.GetGoldCount() < gold)
        {
            AudioController.Instance.PlayUISound(SoundTypes.inactiveButtonDown);
            string message = "You need <color=#FBC710>" + (gold - user.GetGoldCount()) + TextIconConverter.EarningTypeToString(EarningType.gold) + "Gold</color> more to upgrade!";
            EventManager.Instance.SetSpecialPopupMessage(popupResponse =>
            {
                if (popupResponse == 1)
                {
                    EventManager.Instance.SetMarketOpenedFromPopup();
                    BaseUIManager.Instance.ActivatePanel(EMenu.market);
                }
            }, PopupBase.PopupType.InsufficientFundsGold, message);
            return;
        }

        if (user.GetShoeTokenCount() < shoe || user.GetHookTokenCount() < hook || user.GetWheelTokenCount() < wheel)
        {
            AudioController.Instance.PlayUISound(SoundTypes.inactiveButtonDown);
            string missingTokens = GetResourcesText(0, System.Math.Max(0, shoe - user.GetShoeTokenCount()),
                System.Math.Max(0, hook - user.GetHookTokenCount()), System.Math.Max(0, wheel - user.GetWheelTokenCount()));
            EventManager.Instance.SetDefaultPopupMessage(popupResponse => { }, "You need " + missingTokens + " more to upgrade. Win races to earn tokens!", true, true, false);
            return;
        }

        Close();
        CharacterManager.Instance.UpgradeCharacter(card.CharacterInfo.id, response =>
        {
            Dictionary<string, string> data = JsonConvert.DeserializeObject<Dictionary<string, string>>(response);
            if (data["status"].Equals("ok"))
            {
                OnUpgraded(card, level, gold, shoe, hook, wheel);
            }
            else
            {
                EventManager.Instance.SetDefaultPopupMessage(popupResponse => { }, "The upgrade could not be done. Please try again.", true, true, false);
            }
        });
    }

    /// <summary>
    /// The upgrade events carry the level before the upgrade; they are raised once the inventory
    /// holds the new level, so the card reads it.
    /// </summary>
    private void OnUpgraded(CharacterCard card, int level, int gold, int shoe, int hook, int wheel)
    {
        UserManager user = UserManager.Instance;
        user.SetGoldCount(user.GetGoldCount() - gold, true);
        user.SetShoeTokenCount(user.GetShoeTokenCount() - shoe);
        user.SetHookTokenCount(user.GetHookTokenCount() - hook);
        user.SetWheelTokenCount(user.GetWheelTokenCount() - wheel);

        int characterId = card.CharacterInfo.id;
        CharacterManager.Instance.LastUpgradedCharID = characterId;

        DataEventManager.Instance.SetDataEvent(DataEventType.CHARACTER_UPGRADED, new DataEventArgs
        {
            IntegerValue = characterId,
            extraInfo = new int[] { level + 1, shoe, hook, wheel, gold }
        });

        CharacterManager.Instance.GetInventoryFromServer(() =>
        {
            if (characterId == user.GetCharacterID())
            {
                user.SetCharacterLevel(level + 1);
                DataEventManager.Instance.SetDataEvent(DataEventType.CHARACTER_LEVEL_SETTED, new DataEventArgs { IntegerValue = level + 1 });
            }

            EventManager.Instance.SetUpgradeAbleCharacter(level, card);
            EventManager.Instance.SetCharacterUpgraded();
        });
    }

    /// <summary>
    /// E.g. 100 gold and 2 shoe tokens give "100<sprite=0> 2<sprite=3>"; zero amounts are left out.
    /// </summary>
    private string GetResourcesText(int gold, int shoe, int hook, int wheel)
    {
        string text = string.Empty;
        text += GetResourceText(gold, EarningType.gold);
        text += GetResourceText(shoe, EarningType.runToken);
        text += GetResourceText(hook, EarningType.ropeToken);
        text += GetResourceText(wheel, EarningType.carToken);
        return text.Trim();
    }

    private string GetResourceText(int count, EarningType type)
    {
        if (count <= 0)
        {
            return string.Empty;
        }
        return count + TextIconConverter.EarningTypeToString(type) + " ";
    }
}
