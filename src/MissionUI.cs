/*
 * Drives one mission entry in a list: its header, description, icon, progress counter, reward
 * display, and a button whose action depends on the mission state. Init fills the texts and reward
 * display and then caches the entry's own Image, Button, RectTransform and UIShiny, so state and
 * alpha calls must come after Init. An entry moves from Ongoing to Done when
 * AddCompletedMissionCount reaches the target. It moves from Done to Inactive when the player taps
 * to collect, which asks MissionsManager for the rewards. While the entry is Done, a shine effect
 * and a looping scale pulse on the reward mark it as ready.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

using FunRaceSounds;
using Coffee.UIExtensions;

public class MissionUI : MonoBehaviour
{
    public Sprite InActivateBG, DoingBG, TodoBG;

    [Space(5)]
    [Header("Description Colors")]
    public Color DescriptionActiveColor;
    public Color DescriptionRewardReadyColor;
    public Color DescriptionRewardTakenColor;


    [Header("Status Colors")]
    public Color StatusActiveColor;
    public Color StatusRewardReadyColor;
    public Color StatusRewardTakenColor;

    [Space(5)]
    [Space(5)]
    public Sprite DefaultGoldIcon;

    [Space(5)]
    [Header("Mission Item Elements")]
    public TextMeshProUGUI MissionHeaderText;
    public TextMeshProUGUI MissionCountText;
    public TextMeshProUGUI MissionText;
    public Image IconImage;
    public TextMeshProUGUI CaseText;
    public TextMeshProUGUI PriceText;
    public Image GoldIconImage;
    public Image ChestIconImage;
    public Image GreenTick;

    string _name;
    int _id;

    TextMeshProUGUI _infoText;

    Image _imageSource;

    Button _button;

    /// <summary>
    /// Progress stays at or below the target, because AddCompletedMissionCount clamps it once the
    /// target is reached.
    /// </summary>
    int _targetMissionCountToComplete;

    int _currentCompletedMissionCount;

    RectTransform _rectTransform;

    UIShiny shineEffect;

    /// <summary>
    /// Looping pulse on RewardParent while the reward is ready; null when no pulse is running.
    /// </summary>
    Sequence readySequence;

    public ChestIconData ChestIconData;
    public RewardIconData  RewardIconData;
    public MissionsIconData missionsIconData;

    public RectTransform RewardParent;

    public void SetMissionState(EMissionState state)
    {
        // The state is stored before the UI changes, so GetMissionState returns the last requested
        // state even for values that ChangeUI ignores.
        _state = state;
        ChangeUI(_state);
    }

    public EMissionState GetMissionState()
    {
        return _state;
    }

    public void ChangeAlpha(bool isAlphaDown)
    {
        // Acts only when the requested alpha differs from the current one. Because _isAlphaDown
        // starts false, a first call with false changes nothing.
        if (_isAlphaDown != isAlphaDown)
        {
            if (isAlphaDown)
            {
                ApplyInActiveAlpha();
            }
            else
            {
                ApplyActiveAlpha();
            }
        }
    }

    public bool IsAlphaDown()
    {
        return _isAlphaDown;
    }

    public void Init(int id, string name, string description, string imageName, int targetMissionCountToComplete, List<RewardItem> rewards)
    {
        _id = id;
        _name = name;

        MissionHeaderText.text = name;
        MissionText.text = description;

        IconImage.sprite = missionsIconData.GetMissionIcon(imageName);

        _currentCompletedMissionCount = 0;

        _targetMissionCountToComplete = targetMissionCountToComplete;

        // The counter text must be set before PlaceInfoTexes, which sizes the counter from its
        // preferred width.
        UpdateMissionCountText();

        PlaceInfoTexes();

        SetReward(rewards);

        // These components are cached only after the texts and reward are set, so none of the
        // steps above may use them.
        _infoText = GetComponent<TextMeshProUGUI>();

        _imageSource = GetComponent<Image>();

        _button = GetComponent<Button>();

        _rectTransform = GetComponent<RectTransform>();

        shineEffect = GetComponent<UIShiny>();
    }

    void PlaceInfoTexes()
    {
        // Lays out the header and counter from left to right: each rect is widened to its text
        // width plus 10, and the counter starts where the header ends. For example, a header text
        // 120 wide gives a 130-wide rect, and a counter text 40 wide gives a 50-wide rect placed
        // at x = 130 + 25 = 155.
        float y = 0f;

        RectTransform rectHeaderText = MissionHeaderText.GetComponent<RectTransform>();

        RectTransform rectCountText = MissionCountText.GetComponent<RectTransform>();

        FitRectToTextSize(rectHeaderText, MissionHeaderText);

        y += rectHeaderText.sizeDelta.x;

        FitRectToTextSize(rectCountText, MissionCountText);

        rectCountText.anchoredPosition = new Vector2(y + rectCountText.sizeDelta.x / 2, rectCountText.anchoredPosition.y);
    }

    void UpdateMissionCountText()
    {
        // The colour tag tints only the completed count; with 3 of 5 done, the label reads (3/5)
        // with the 3 tinted.
        MissionCountText.text = "(<#ffa80a>" + _currentCompletedMissionCount + "</color>/" + _targetMissionCountToComplete + ")";
    }

    void FitRectToTextSize(RectTransform rect, TextMeshProUGUI text)
    {
        rect.sizeDelta = new Vector2(text.GetPreferredValues().x + 10, rect.sizeDelta.y);
        rect.anchoredPosition = new Vector2(rect.sizeDelta.x / 2, rect.anchoredPosition.y);
    }

    public void AddCompletedMissionCount(int completedMissionCount)
    {
        // Once the sum reaches the target, the entry switches to Done and the count is clamped.
        // With a target of 5, a current count of 3 and an added 4, the total of 7 becomes 5 and
        // the label shows (5/5).
        _currentCompletedMissionCount += completedMissionCount;

        if (_currentCompletedMissionCount >= _targetMissionCountToComplete)
        {
            ChangeUI(EMissionState.Done);

            _currentCompletedMissionCount = _targetMissionCountToComplete;
        }

        UpdateMissionCountText();
    }

    public void SetReward(List<RewardItem> rewards)
    {
        // Only the first reward is used, and an empty list throws here. The amount shown is that
        // reward's itemid times its itemcount; for example, 1 × 200 gives 200.
        int rewardCount = (rewards[0].itemid * rewards[0].itemcount);

        RewardItem rewardItem = rewards[0];

        // A chest shows only the chest icon; every other type shows the gold icon and the amount
        // text.
        GoldIconImage.enabled = rewardItem.itemtype != (int)RewardType.Chest;
        PriceText.enabled = rewardItem.itemtype != (int)RewardType.Chest;
        ChestIconImage.enabled = rewardItem.itemtype == (int)RewardType.Chest;

        switch (rewardItem.itemtype)
        {
            case ((int)RewardType.Chest): //包
                Sprite sprite;

                // The chest sprite is looked up by the image name that ChestManager returns for
                // this chest id.
                string chestName = ChestManager.Instance.GetChestImageName(rewardItem.itemid);

                sprite = ChestIconData.GetChestIcon(chestName);

                if (rewardItem.itemid > 0)
                {
                    switch (chestName)
                    {
                        case ("wood_chest"):
                            break;

                        case ("silver_chest"):
                            break;

                        case ("gold_chest"):
                            break;
                    }
                }

                ChestIconImage.sprite = sprite;
                break;

            case ((int)RewardType.Gold) : //CoinGain
                sprite = RewardIconData.GoldRewardIcon;
                PriceText.text = rewardCount.ToString();
                break;

            case ((int)RewardType.Diamond) : //DiaGain
                sprite = RewardIconData.DiamondRewardIcon;
                PriceText.text = rewardCount.ToString();
                break;

            case ((int)RewardType.RunToken): //竞速卡
                sprite = RewardIconData.RunTokenRewardIcon;
                PriceText.text = rewardCount.ToString();
                break;

            case ((int)RewardType.RopeToken): //钩索卡
                sprite = RewardIconData.RopeTokenRewardIcon;
                PriceText.text = rewardCount.ToString();
                break;

            case ((int)RewardType.CarToken): //飞车卡
                sprite = RewardIconData.CarTokenRewardIcon;
                PriceText.text = rewardCount.ToString();
                break;

            default : break;
        }
    }

    EMissionState _state;

    bool _isAlphaDown;

    /// <summary>
    /// Each branch adds or removes button listeners, so repeated calls for Ongoing stack
    /// duplicate listeners until MakeInActive or MakeCompleted clears them.
    /// </summary>
    public void ChangeUI(EMissionState state)
    {
        switch (state)
        {
            case (EMissionState.Inactive):
            MakeInActive();
            break;

            case (EMissionState.Ongoing):
            MakeOngoing();
            break;

            case (EMissionState.Done):
            MakeCompleted();
            break;

            default : break;
        }
    }

    public void ApplyInActiveAlpha()
    {
        _isAlphaDown = true;

        // Sets alpha 0.7 on the background, mission icon and gold icon while keeping their RGB;
        // ApplyActiveAlpha restores 1.0 on the same three images.
        float _targetAlpha = 0.7f;
    
        _imageSource.color = new Color(_imageSource.color.r, _imageSource.color.g, _imageSource.color.b, _targetAlpha);
        IconImage.color = new Color(IconImage.color.r, IconImage.color.g, IconImage.color.b, _targetAlpha);
        GoldIconImage.color = new Color(GoldIconImage.color.r, GoldIconImage.color.g, GoldIconImage.color.b, _targetAlpha);
    }

    public void HalfOppacity()
    {
        // Changes only the background alpha and leaves _isAlphaDown unchanged, so ChangeAlpha does
        // not see this change.
        _imageSource.color = new Color(_imageSource.color.r, _imageSource.color.g, _imageSource.color.b, 0.5f);
    }

    public void FullOppacity()
    {
        _imageSource.color = new Color(_imageSource.color.r, _imageSource.color.g, _imageSource.color.b, 1.0f);
    }

    public void ApplyActiveAlpha()
    {
        _isAlphaDown = false;

        float _targetAlpha = 1.0f;

        _imageSource.color = new Color(_imageSource.color.r, _imageSource.color.g, _imageSource.color.b, _targetAlpha);
        IconImage.color = new Color(IconImage.color.r, IconImage.color.g, IconImage.color.b, _targetAlpha);
        GoldIconImage.color = new Color(GoldIconImage.color.r, GoldIconImage.color.g, GoldIconImage.color.b, _targetAlpha);
    }

    void AnimateCountText()
    {
        // Pops the counter to 1.75 times its size in 0.1 s and back to 1 in 0.1 s, with a sound,
        // as feedback when an unfinished mission is tapped.
        MissionCountText.transform.DOScale(1.75f, 0.1f).SetEase(Ease.OutSine).OnComplete(() =>
        {
            MissionCountText.transform.DOScale(1, 0.1f).SetEase(Ease.InSine);
        });

        AudioController.Instance.PlaySoundAtCamPos(SoundTypes.upgradeCurrencyFail);
    }


    void MakeCompleted()
    {
        // Replacing all listeners leaves collecting as the only button action while the reward is
        // ready.
        _button.onClick.RemoveAllListeners();
        _button.onClick.AddListener(MakeDone);

        _imageSource.sprite = DoingBG;

        MissionText.color = DescriptionRewardReadyColor;
        CaseText.color = StatusRewardReadyColor;

        CaseText.text = "Collect";
        GreenTick.enabled = false;

        GoldIconImage.sprite = DefaultGoldIcon;

        ApplyActiveAlpha();

        // The shine and pulse mark the reward as ready; MakeInActive stops both.
        shineEffect.Play();
        PlayReadySequence();
    }

    void MakeOngoing()
    {
        _button.onClick.AddListener(AnimateCountText);

        _imageSource.sprite = TodoBG;

        MissionText.color = DescriptionActiveColor;
        CaseText.color = StatusActiveColor;

        CaseText.text = "Reward";
        GreenTick.enabled = false;

        GoldIconImage.sprite = DefaultGoldIcon;

        ApplyActiveAlpha();
    }

    void MakeDone()
    {
        // MakeInActive runs first, so the button's listeners are already cleared when TakeRewards
        // is called, and a further tap does not collect again.
        MakeInActive();

        MissionsManager.Instance.TakeRewards(_id);

        CaseText.text = "Collected";
        GreenTick.enabled = true;

        shineEffect.Stop();
        StopReadySequence();
    }

    void MakeInActive()
    {
        _button.onClick.RemoveAllListeners();

        _imageSource.sprite = InActivateBG;

        MissionText.color = DescriptionRewardTakenColor;
        CaseText.color = StatusRewardTakenColor;

        CaseText.text = "Collected";
        GreenTick.enabled = true;

        ApplyInActiveAlpha();

        shineEffect.Stop();
        StopReadySequence();
    }

    public void SetPrice(int price)
    {
        // Writes the number into the status label, replacing its state text.
        CaseText.text = price.ToString();
    }

    public RectTransform GetRectTransform()
    {
        return _rectTransform;
    }

    public string GetName()
    {
        return _name;
    }

    public int GetID()
    {
        return _id;
    }

    public int GetTargetMissionCountToComplete()
    {
        return _targetMissionCountToComplete;
    }

    void PlayReadySequence()
    {
        // Stopping first keeps two pulse sequences from running on the same transform.
        StopReadySequence();

        readySequence = DOTween.Sequence();

        readySequence.Append(RewardParent.DOScale(1.1f, 0.7f).SetEase(Ease.OutSine));

        // With -1 loops and Yoyo, the reward scales from its current size to 1.1 and back every
        // 0.7 s, without end.
        readySequence.SetLoops(-1, LoopType.Yoyo);
    }

    void StopReadySequence()
    {
        if (readySequence != null)
        {
            readySequence.Kill();

            readySequence = null;

            // Killing the sequence mid-pulse would leave a partial scale, so the scale is reset to
            // one.
            RewardParent.localScale = Vector3.one;
        }
    }
}
