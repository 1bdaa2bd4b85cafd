/*
 * Daily chest widget that shows a countdown while waiting and an animated OPEN label once ready.
 * Init applies the state from the chest record. Through UpdateUI, that either starts the inherited
 * countdown coroutine or starts the ready animations and wires the button to open. Opening sends a
 * slot-open request through ChestManager, and the JSON reply either empties the slot and raises
 * reward events or shows an error popup. The stored icon position lets StopAnimation put the icon
 * back after the looping tweens are killed.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Newtonsoft.Json;
using DG.Tweening;
using Coffee.UIExtensions;

public class DailyChest : Chest
{
    public TextMeshProUGUI DailyChestTimeText;

    private Sequence readySequence;
    private Sequence textSequence;
    private Vector3 initialChestPosition;

    public UIShiny Shine;

    public override void Init(ActiveChestInfo chestInfo)
    {
        base.Init(chestInfo);

        SetCurrentState();
        // While the chest is waiting, clicks only show a tooltip instead of running the activate
        // or open actions.
        if (_currentState == EChestState.waiting)
        {
            _button.onClick.RemoveAllListeners();
            _button.onClick.AddListener(SetTooltipForWaitingState);
        }

        // Captured after SetCurrentState; StopAnimation restores the icon to this position.
        initialChestPosition = chestIcon.anchoredPosition3D;
    }

    public override void UpdateUI()
    {
        // Stopping by name first keeps a single counter running, which works because
        // ShowWaitingStateUI starts it with the same string. This also ends the counter when the
        // counter itself calls SetState(readyToOpen). Locked and empty states change nothing here.
        StopCoroutine("WaitingTimeCounter");

        if (_currentState == EChestState.waiting)
            ShowWaitingStateUI();

        else if (_currentState == EChestState.readyToOpen)
            ShowReadyToOpenStateUI();
    }

    public override void ShowWaitingStateUI()
    {
        DailyChestTimeText.text = GetSpannedTime(_chestInfo.remainingSecond);
        StartCoroutine("WaitingTimeCounter");
    }

    public override void RefreshTimeTexts()
    {
        DailyChestTimeText.text = GetSpannedTime(_chestInfo.remainingSecond);
    }

    public override void ShowReadyToOpenStateUI()
    {
        StopCoroutine("WaitingTimeCounter");
        DailyChestTimeText.text = "<color=#fece47>OPEN</color>";

        // Killing the old tweens before starting new ones keeps repeated ready calls from stacking
        // looping sequences.
        StopAnimation();
        AnimateReadyToOpen();

        AddOpenActionToButton();
    }


    public override void OpenTheChest()
    {
        EventManager.Instance.ChestOpenRequestSended();
        ChestManager.Instance.SendSlotOpen(_chestInfo.slotID, SlotChestOpenCallback);
    }

    private void SlotChestOpenCallback(string response)
    {
        // Both outcomes end with StopAnimation, so the ready animations stop whether the request
        // succeeded or not.
        ChestReward rewards = JsonConvert.DeserializeObject<ChestReward>(response);

        if (rewards.status == "ok")
        {
            // The empty state and tooltip handler replace the open action, so further clicks show
            // the tooltip instead of sending another open request.
            SetState(EChestState.empty);

            _button.onClick.RemoveAllListeners();
            _button.onClick.AddListener(SetTooltipForWaitingState);

            int freeChestId = ChestManager.Instance.GetFreeChestId();
            DataEventManager.Instance.SetDataEvent(DataEventType.REWARD_EARNED_FROM_CHEST_OPEN,
                new DataEventArgs { StringValue = "freeChest", IntegerValue = freeChestId, extraInfo = rewards });
            DataEventManager.Instance.SetDataEvent(DataEventType.CHEST_OPENED, new DataEventArgs { IntegerValue = freeChestId });

            EventManager.Instance.SetEarningData(rewards, 0f, "dailyChest");
        }

        else
        {
            string msg = "There was an error opening the chest, please try again later.";
            EventManager.Instance.SetDefaultPopupMessage(deactivated => { }, msg, true, true, false);
        }

        StopAnimation();
    }

    private void SetTooltipForWaitingState()
    {
        Tooltip.ShowTooltip(LanguageManager.TooltipContentType.Miscellaneous, 1);
        Tooltip.SetPosition(gameObject, new Vector3(0, 0, 0));
    }

    public override void AnimateReadyToOpen()
    {
        readySequence = DOTween.Sequence();
        // A scale shake and a 7-unit upward jump run together, and the whole sequence loops back
        // and forth with no end. The label pulses to 1.15 scale every 0.3 s in the same way.
        Tweener shakeTween = chestIcon.DOShakeScale(0.5f, 0.1f, 1, 5, true);
        Sequence jumpTween = chestIcon.DOJumpAnchorPos(chestIcon.anchoredPosition3D + new Vector3(0,7,0), 1f, 1, 0.5f, false);

        readySequence.Append(shakeTween);
        readySequence.Join(jumpTween);

        readySequence.SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);

        textSequence = DOTween.Sequence();
        Tweener scaleText = DailyChestTimeText.rectTransform.DOScale(1.15f, 0.3f);
        textSequence.Append(scaleText);
        textSequence.SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);

        Shine.loop = true;
        Shine.Play();
    }

    public override void StopAnimation()
    {
        if(readySequence != null)
        {
            // Kill(false) stops the tween without jumping to its end, so position and scale are
            // reset by hand to the stored position and to 1.
            readySequence.Kill(false);

            chestIcon.anchoredPosition3D = initialChestPosition;

            chestIcon.transform.localScale = new Vector3(1,1,1);
        }

        if (textSequence != null)
        {
            textSequence.Kill(false);

            DailyChestTimeText.transform.localScale = new Vector3(1, 1, 1);
        }

        Shine.loop = false;
    }
}
