using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes the earning items of the reward the animation panel holds and opens them one after
/// another, crediting each, then hands them to the panel's final showcase. Characters whose cards
/// reach the unlock count with this reward are reported as unlocked once the showcase closes.
/// </summary>
public class EarningListManager : MonoBehaviour
{
    public AnimationPanelManager AnimationPanel;
    public CharacterEarningItem CharacterEarningItemPrefab;
    public CurrencyEarningItem CurrencyEarningItemPrefab;
    public float NextRewardTime = 0.6f;

    /// <summary>
    /// The diamonds paid for the reward, taken from the player's count as the earnings start; 0 when it was free.
    /// </summary>
    [HideInInspector]
    public float DiamondCost;

    /// <summary>
    /// Raised as each item opens (the chest shakes).
    /// </summary>
    public event Action onNextRewardShown;

    private List<int> _newCharacters;

    public void Init()
    {
        _newCharacters = new List<int>();
    }

    public void CreateEarnings()
    {
        UserManager.Instance.DecreaseDiamondCount((int)DiamondCost);
        StartCoroutine(ShowEarnings(AnimationPanel.GetRewardData()));
    }

    /// <summary>
    /// Reports the characters found new by the last CreateEarnings, once, and fetches the inventory,
    /// where the server has unlocked them.
    /// </summary>
    public void DoNewCharacterCheck()
    {
        if (_newCharacters.Count > 0)
        {
            CharacterManager.Instance.GetInventoryFromServer();
            EventManager.Instance.SetUnlockedCharacters(new List<int>(_newCharacters));
            _newCharacters.Clear();
        }
    }

    private IEnumerator ShowEarnings(ChestReward reward)
    {
        _newCharacters.Clear();

        for (int i = 0; i < reward.earn.Count; i++)
        {
            Earning earning = reward.earn[i];
            EarningItem item;
            if (earning.Type == (int)EarningType.character)
            {
                item = Instantiate(CharacterEarningItemPrefab, transform);
                if (IsNewCharacter(earning.Value))
                {
                    _newCharacters.Add(earning.Value);
                }
            }
            else
            {
                item = Instantiate(CurrencyEarningItemPrefab, transform);
            }

            item.Setup(this, earning);
            item.SetItemImage();
            item.AddEarnings();
            onNextRewardShown?.Invoke();
            AnimationPanel.AddEarningItemForShowcase(item);

            yield return new WaitForSeconds(NextRewardTime);
        }

        AnimationPanel.ShowFinalRewards(_newCharacters.Count > 0);
    }

    /// <summary>
    /// A character not owned yet (level 0) whose card count now reaches the count it needs.
    /// </summary>
    private bool IsNewCharacter(int characterId)
    {
        if (CharacterManager.Instance.GetUserHaveCharacterCardList().Contains(characterId) || _newCharacters.Contains(characterId))
        {
            return false;
        }

        int targetCount = CharacterManager.Instance.GetCharacterTargetValue(characterId);
        return targetCount > 0 && CharacterManager.Instance.GetCharacterCount(characterId) >= targetCount;
    }
}
