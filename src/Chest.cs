/*
 * Base behavior for a chest button. Init stores the chest record and looks up the Button.
 * SetCurrentState maps that record to an EChestState, and SetState records the state and calls the
 * virtual UpdateUI hook. Subclasses fill in the empty Show, open, activate, refresh and animation
 * hooks. The shared parts are the click wiring, a seconds-to-text formatter and a one-second
 * countdown coroutine that drives RefreshTimeTexts and finally switches to readyToOpen. Init must
 * run before anything that touches _chestInfo or _button.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AnimationManager))]
public class Chest : ButtonUIObject
{
    public RectTransform chestIcon;

    public ActiveChestInfo _chestInfo;
    protected Button _button;
    protected EChestState _currentState;

    public virtual void Init(ActiveChestInfo chestInfo)
    {
        base.Init();

        _rectTransform = GetComponent<RectTransform>();

        _chestInfo = chestInfo;

        _button = GetComponent<Button>();
    }

    public void SetCurrentState()
    {
        // A null record means empty. enable is tested before active, so a chest with both flags
        // set reads as readyToOpen, and one with neither flag is locked.
        if (_chestInfo == null)
            SetState(EChestState.empty);
        else if (_chestInfo.enable)
            SetState(EChestState.readyToOpen);
        else if(_chestInfo.active)
            SetState(EChestState.waiting);
        else
            SetState(EChestState.locked);
    }

    public void SetState(EChestState state)
    {
        _currentState = state;

        UpdateUI();
    }

    public EChestState GetChestState()
    {
        return _currentState;
    }

    public virtual void UpdateUI()
    {
    }

    public virtual void ShowLockedStateUI()
    {
    }

    public virtual void ShowEmptyStateUI()
    {
    }

    public virtual void ShowReadyToOpenStateUI()
    {
    }

    public virtual void ShowWaitingStateUI()
    {
    }

    public void AddCanActivatedFunctionToButton()
    {
        // Clearing first leaves one runtime handler, so switching between activate and open never
        // fires both. Listeners set in the Inspector are not removed by this call.
        _button.onClick.RemoveAllListeners();

        _button.onClick.AddListener(ActivateChest);
    }

    public void AddOpenActionToButton()
    {
        _button.onClick.RemoveAllListeners();
        _button.onClick.AddListener(OpenTheChest);
    }

    public virtual void OpenTheChest()
    {

    }

    public virtual void ActivateChest()
    {

    }

    public virtual void OpenNowWithDiamond()
    {

    }

    public string GetSpannedTime(int seconds)
    {
        System.TimeSpan time = System.TimeSpan.FromSeconds(seconds);
        StringBuilder valueString = new StringBuilder();
        
        // Whole hours use TotalHours, so 90000 seconds prints "25h " rather than days. Once hours
        // show, seconds are dropped: 3725 gives "1h 2m ", while 45 gives "45s". Each piece except
        // the seconds one keeps a trailing space.
        if (time.TotalHours >= 1)
        {
            valueString.Append(((int)time.TotalHours).ToString());
            valueString.Append("h ");
            if (time.Minutes > 0)
            {
                valueString.Append(time.Minutes.ToString());
                valueString.Append("m ");
            }
        }
        else
        {
            if (time.Minutes > 0)
            {
                valueString.Append(time.Minutes.ToString());
                valueString.Append("m ");
            }
            if (time.Seconds > 0)
            {
                valueString.Append(time.Seconds.ToString());
                valueString.Append("s");
            }
        }


        return valueString.ToString();
    }

    public IEnumerator WaitingTimeCounter()
    {
        WaitForSeconds wait = new WaitForSeconds(1f);

        // Assumes _chestInfo is set. A zero or over-limit remaining time is reset to the chest
        // type's full lockSecond before the first display.
        if (_chestInfo.remainingSecond == 0 || _chestInfo.remainingSecond > _chestInfo.chestType.lockSecond)
            _chestInfo.remainingSecond = _chestInfo.chestType.lockSecond;

        RefreshTimeTexts();

        while (true)
        {
            yield return wait;
            // Counting continues below zero. Starting from 3, the texts refresh at 2 and 1,
            // nothing changes at 0 and -1, and at -2 the chest switches to readyToOpen. The loop
            // itself has no exit, so it runs until the coroutine is stopped.
            _chestInfo.remainingSecond--;
            if (_chestInfo.remainingSecond > 0)
            {
                RefreshTimeTexts();
            }
            if (_chestInfo.remainingSecond <= -2)
                SetState(EChestState.readyToOpen);

        }
    }

    public virtual void RefreshTimeTexts()
    {

    }

    public virtual void AnimateReadyToOpen()
    {

    }

    public virtual void StopAnimation()
    {

    }
}
