/*
 * Displays one chest slot in one of four states (empty, locked, waiting, readyToOpen), choosing
 * the visible texts, background sprite, button action and DOTween animation for each. UpdateUI is
 * the entry point: it stops the countdown coroutine, resets the button listeners and dispatches to
 * the Show method for _currentState. Activate, open and diamond-open requests are forwarded to the
 * SlotsUIObject, which must be set through SetSlotManager before UpdateUI reads its icon data. The
 * quick-open diamond price is the seconds left divided by ChestManager's seconds-per-diamond,
 * rounded up. Whether the first-seen animation has played is stored per slot ID in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using Coffee.UIExtensions;
using FunRaceSounds;


public class SlotChest : Chest {

    [SerializeField] public RectTransform[] RectTransforms;
    [SerializeField] public TextMeshProUGUI[] Texts;
    [SerializeField] public TextMeshProUGUI OpenNowText;
    [SerializeField] public TextMeshProUGUI DiamondPriceText;
    [SerializeField] public TextMeshProUGUI LockedTimeText;
    [SerializeField] public TextMeshProUGUI LockedText;
    [SerializeField] public TextMeshProUGUI WaitingForOpeningText;
    [SerializeField] public TextMeshProUGUI OpenText;
    [SerializeField] public TextMeshProUGUI ChestSlotText;
    [SerializeField] public Image ChestBackgroundImage;
    [SerializeField] public Image ChestImage;
    [SerializeField] public Image DiamondImage;
    [SerializeField] public Sprite OpenChestSprite;
    [SerializeField] public Sprite EmptyChestSprite;
    [SerializeField] public Sprite OpenNowChestSprite;
    [SerializeField] public UIShiny shinyScript;

    private SlotsUIObject _slotManager;
    /// <summary>
    /// Seconds of waiting that one diamond buys. It is read once in Init, and every price
    /// calculation divides by it, so a zero value makes the decimal division throw.
    /// </summary>
    private int _quickOpenSeconds;
    /// <summary>
    /// True from the moment AnimateTapForUnlock starts. It lets StopTapForUnlockAnim stop
    /// animations only when that tap-for-unlock shake was started.
    /// </summary>
    private bool readyToUnlockAnimActive = false;
    /// <summary>
    /// Set to true only when UpdateUI shows the waiting state, and reset to false for every other
    /// state.
    /// </summary>
    private bool isReadyToUnlock = false;
    
    /// <summary>
    /// Running sequences are kept so StopAnimation can kill them; null means that animation is not
    /// running.
    /// </summary>
    private Sequence readySequence;
    private Sequence firstSeenSequence;
    private Sequence openSequence;
    private Vector3 initialPos;

    public override void Init(ActiveChestInfo chestInfo) {
        base.Init(chestInfo);
        // The rate is copied here, so later changes in ChestManager are not seen until Init runs
        // again.
        _quickOpenSeconds = ChestManager.Instance.SecondForQuickOpen;
        if(_currentState == EChestState.empty) {
            _button.onClick.AddListener(SetTooltipForEmptySlot);
        }
        initialPos = _rectTransform.localPosition;
    }

    public override void UpdateUI() {
        // Stopped first so a countdown from an earlier waiting state never keeps running;
        // ShowWaitingStateUI starts it again.
        StopCoroutine("WaitingTimeCounter");
        // All listeners are cleared so only the current state's action fires. The empty state gets
        // its tooltip here, and the other states add their own action in their Show methods.
        _button.onClick.RemoveAllListeners();
        if (_currentState == EChestState.empty) {
            _button.onClick.AddListener(SetTooltipForEmptySlot);
        }

        if (_chestInfo != null)
        {
            // This needs _slotManager to be set already, because the icon is looked up by the
            // chest type's image name.
            ChestImage.sprite = _slotManager.IconData.GetChestIcon(_chestInfo.chestType.imageName);
        }

        isReadyToUnlock = false;
        switch (_currentState) {
            case EChestState.empty:
                ShowEmptyStateUI();
                break;
            case EChestState.readyToOpen:
                ShowReadyToOpenStateUI();
                break;
            case EChestState.waiting:
                ShowWaitingStateUI();
                isReadyToUnlock = true;
                break;
            case EChestState.locked:
                ShowLockedStateUI();
                break;
        }
    }

    public override void ShowLockedStateUI() {
        ChestBackgroundImage.sprite = EmptyChestSprite;
        ChestImage.SetOpacity(1);
        OpenNowText.gameObject.SetActive(false);
        DiamondPriceText.gameObject.SetActive(false);
        DiamondImage.gameObject.SetActive(false);
        WaitingForOpeningText.gameObject.SetActive(false);
        LockedText.gameObject.SetActive(true);
        LockedTimeText.gameObject.SetActive(true);
        OpenText.gameObject.SetActive(false);
        ChestImage.gameObject.SetActive(true);
        ChestSlotText.gameObject.SetActive(false);
        // A locked chest shows the chest type's full lockSecond, not a running remaining time.
        SetLockTimeText();
        AddCanActivatedFunctionToButton();
        // The intro animation plays once per slot. On later visits, AnimateFirstSeen goes straight
        // to the unlock check.
        AnimateFirstSeen();
    }

    private void SetTooltipForEmptySlot()
    {
        Tooltip.ShowTooltip(LanguageManager.TooltipContentType.Miscellaneous, 2);
        Tooltip.SetPosition(gameObject);
    }

    public override void ActivateChest() {
        // The slot manager receives only the slot ID; it decides which chest becomes active.
        _slotManager.ActiveChest(_chestInfo.slotID);
    }

    private void SetLockTimeText() {
        LockedTimeText.text = GetSpannedTime(_chestInfo.chestType.lockSecond);
    }

    public override void ShowEmptyStateUI() {
        ChestBackgroundImage.sprite = EmptyChestSprite;
        ChestImage.SetOpacity(0.65f);
        OpenNowText.gameObject.SetActive(false);
        DiamondPriceText.gameObject.SetActive(false);
        DiamondImage.gameObject.SetActive(false);
        WaitingForOpeningText.gameObject.SetActive(false);
        LockedText.gameObject.SetActive(false);
        LockedTimeText.gameObject.SetActive(false);
        OpenText.gameObject.SetActive(false);
        ChestImage.gameObject.SetActive(false);
        ChestSlotText.gameObject.SetActive(true);
        // An empty slot has no countdown or chest image, so the counter and every animation are
        // stopped.
        StopCoroutine("WaitingTimeCounter");
        StopAnimation();
    }

    /// <summary>
    /// Lowers the top edge to shrink the height; for example, offsetMax.y 0 with amount 20 becomes
    /// -20.
    /// </summary>
    private void MinimizeRectHeight(RectTransform rectTransform, float amount) {
        rectTransform.offsetMax = new Vector2(rectTransform.offsetMax.x, rectTransform.offsetMax.y - amount);
    }

    public override void ShowReadyToOpenStateUI() {
        ChestBackgroundImage.sprite = OpenNowChestSprite;
        // Resets the top offset to zero, restoring the background's full height after any lowered
        // top edge.
        ChestBackgroundImage.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        ChestImage.SetOpacity(1);
        OpenNowText.gameObject.SetActive(false);
        DiamondPriceText.gameObject.SetActive(false);
        DiamondImage.gameObject.SetActive(false);
        WaitingForOpeningText.gameObject.SetActive(false);
        LockedText.gameObject.SetActive(false);
        LockedTimeText.gameObject.SetActive(false);
        OpenText.gameObject.SetActive(true);
        ChestImage.gameObject.SetActive(true);
        ChestSlotText.gameObject.SetActive(false);
        AddOpenActionToButton();
        StopCoroutine("WaitingTimeCounter");
        AnimateReadyToOpen();
    }

    public override void ShowWaitingStateUI() {
        ChestBackgroundImage.sprite = OpenChestSprite;
        ChestBackgroundImage.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        ChestImage.SetOpacity(1);
        OpenNowText.gameObject.SetActive(true);
        DiamondPriceText.gameObject.SetActive(true);
        DiamondImage.gameObject.SetActive(true);
        WaitingForOpeningText.gameObject.SetActive(true);
        LockedText.gameObject.SetActive(false);
        LockedTimeText.gameObject.SetActive(false);
        OpenText.gameObject.SetActive(false);
        ChestImage.gameObject.SetActive(true);
        ChestSlotText.gameObject.SetActive(false);
        // Started by name so UpdateUI and the other state methods can stop it with the matching
        // string overload.
        StartCoroutine("WaitingTimeCounter");
        AddOpenNowActionToButton();
        AnimateStartTimer();
    }

    /// <summary>
    /// Both texts are recomputed from _chestInfo.remainingSecond; nothing here counts the time
    /// down.
    /// </summary>
    public override void RefreshTimeTexts() {
        UpdateOpenNowDiamondText();
        UpdateRemainingTimeText();
    }

    private void UpdateOpenNowDiamondText() {
        // The decimal cast avoids integer truncation: 125 seconds at 60 per diamond gives 2.083,
        // rounded up to 3. Max clamps a negative remaining time; for example, -90 gives ceiling
        // -1, shown as 0.
        decimal diamondForQuickOpen = Math.Ceiling((decimal)_chestInfo.remainingSecond / _quickOpenSeconds);
        diamondForQuickOpen = Math.Max(0, diamondForQuickOpen);
        DiamondPriceText.text = diamondForQuickOpen.ToString();
    }

    private void UpdateRemainingTimeText() {
        WaitingForOpeningText.text = GetSpannedTime(_chestInfo.remainingSecond);
    }

    private void AddOpenNowActionToButton() {
        _button.onClick.RemoveAllListeners();
        _button.onClick.AddListener(OpenNowWithDiamond);
    }

    public override void OpenNowWithDiamond() {
        int chestPrice;
        // The diamond count is captured before the popup opens and compared only when the user
        // answers.
        int currentDiamond = UserManager.Instance.GetDiamondCount();
        // An active chest is priced by its remaining time, and an inactive one by its full
        // lockSecond; for example, 3600 seconds at 60 per diamond costs 60.
        if (_chestInfo.active) {
            chestPrice = (int)Math.Ceiling((decimal)_chestInfo.remainingSecond / _quickOpenSeconds);
        }
        else {
            int lockSecond = _chestInfo.chestType.lockSecond;
            chestPrice = (int)Math.Ceiling((decimal)lockSecond / _quickOpenSeconds);
        }

        string message = "Spend <color=#1befff>" + chestPrice + "<sprite=1></color> Diamonds and open now?";
        EventManager.Instance.SetSpecialPopupMessage((int popupResponse1) =>
        {
            // Only response 1 acts; any other answer closes the flow with no effect.
            if (popupResponse1 == 1)
            {
                if (chestPrice <= currentDiamond)
                {
                    _slotManager.OpenChestWithDiamond(_chestInfo.slotID, chestPrice);
                }
                else
                {
                    AudioController.Instance.PlayUISound(SoundTypes.chestOpenDiamondFail);
                    // The shortfall is price minus the diamonds held; for example, a price of 5
                    // with 2 held asks for 3 more.
                    string insufficientDiamondMessage = "You need <color=#1befff>" + (chestPrice - currentDiamond) + 
                                                        "<sprite=1></color> Diamonds more to unlock this chest.";
                    EventManager.Instance.SetSpecialPopupMessage((int popupResponse2) =>
                    {
                        // Confirming the shortfall popup takes the player to the market panel.
                        if (popupResponse2 == 1)
                        {
                            BaseUIManager.Instance.ActivatePanel(EMenu.market);
                        }
                    }, PopupBase.PopupType.InsufficientFundsDiamond, insufficientDiamondMessage);
                }
            }
        }, PopupBase.PopupType.OpenChestWithDiamond, message);

        // These calls run after the popup request. They set button 1 to the price plus the diamond
        // icon string, the decor to the chest's offer icon, and the chest name, max-rewards text
        // and remaining seconds.
        string diamondForChestStr = chestPrice + TextIconConverter.EarningTypeToString(EarningType.diamond);
        MessagePanelManager.instance.ChangeLastPopupButtonText(1, diamondForChestStr);
        MessagePanelManager.instance.ChangeLastPopupDecor(_slotManager.IconData.GetChestOfferIcon(_chestInfo.chestType.imageName));
        string chestName = ChestManager.Instance.GetChestName(_chestInfo.chestid);
        string maxRewardsString = "Max. Rewards: <size=52>\n" + ChestContentToString(_chestInfo.chestid);
        MessagePanelManager.instance.ChangeChestPopupSpecialTexts(chestName, maxRewardsString, _chestInfo.remainingSecond);
    }
    
    private string ChestContentToString(int id)
    {
        string returnString = "<color=#ffffff>";
        List<Earning> content = null;

        List<ChestGeneralContent> allChestsContents = ChestManager.Instance.GetChestGeneralContent();

        // Linear search by chest id. If no entry matches, content stays null and the loop below
        // throws NullReferenceException.
        for (int i = 0; i < allChestsContents.Count; i++)
        {
            if (allChestsContents[i].id == id)
            {
                content = allChestsContents[i].content;
                break;
            }
        }
                     
        for (int i = 0; i < content.Count; i++)
        {
            EarningType curEarningType = (EarningType) content[i].Type;
            int newEarningValue;
            // A character entry shows Count times Value (2 × 3 gives 6), randomTokenMax shows
            // Value alone, and every other type shows Count.
            if (curEarningType == EarningType.character)
            {
                newEarningValue = content[i].Count * content[i].Value;
            }
            else if (curEarningType == EarningType.randomTokenMax)
            {
                newEarningValue = content[i].Value;
            }
            else
            {   
                newEarningValue = content[i].Count;
            }
            // Each item becomes the number, an "x", then the type's string, followed by a space,
            // so the text ends with a trailing space before the closing tag.
            returnString += newEarningValue + "x" + TextIconConverter.EarningTypeToChestContentMaxString(curEarningType) + " ";
        }

        returnString += "</color>";
        return returnString;
    }

    public override void OpenTheChest() {
        _slotManager.OpenChest(_chestInfo.slotID);
        // Clearing the per-slot flag makes the next chest placed in this slot play the first-seen
        // intro again.
        setIsAnimationShowed(false);
    }

    public void OpenedChestWithDiamond()
    {
        setIsAnimationShowed(false);
    }

    /// <summary>
    /// The percentage is a fraction: 0.2 shrinks the slot's own rect, each listed rect and each
    /// listed font to 80 percent.
    /// </summary>
    public void DecreaseHeight(float percentage) {
        DecreaseRectSize(_rectTransform, percentage);
        for (int i = 0; i < RectTransforms.Length; i++) {
            DecreaseRectSize(RectTransforms[i], percentage);
        }
        FixTextSizes(percentage);
    }

    void FixTextSizes(float percentage) {
        for (int i = 0; i < Texts.Length; i++) {
            var text = Texts[i];
            // For example, a font size of 40 with percentage 0.2 becomes 32.
            text.fontSize = text.fontSize - (Texts[i].fontSize * percentage);
        }
    }

    void DecreaseRectSize(RectTransform rect, float percentage) {
        // Keeps the aspect ratio: for 200×100 and 0.2, the ratio is 0.5, the height becomes 80 and
        // the width 80 / 0.5 = 160.
        float ration = rect.sizeDelta.y / rect.sizeDelta.x;
        float impY = rect.sizeDelta.y - (rect.sizeDelta.y * percentage);
        float impX = impY / ration;
        rect.sizeDelta = new Vector2(impX, impY);
    }

    public void SetSlotManager(SlotsUIObject slotmanager) {
        _slotManager = slotmanager;
    }

    // ANIMATION RELATED FUNCTIONS
    public override void StopAnimation() {
        if (readySequence != null) {
            readySequence.Kill();
            readySequence = null;
            // AnimateReady squashes the Y scale, so killing it mid-loop needs the scale set back
            // to 1.
            ChestImage.rectTransform.localScale = new Vector3(1f, 1f, 1f);

        }
        if (openSequence != null) {
            openSequence.Kill();
            openSequence = null;
        }
        // DeactivateShine stops only a looping shine, so the one-shot shine from AnimateStartTimer
        // plays to its end.
        DeactivateShine();
        stopFirstSeenAnimation();
    }

    private void stopFirstSeenAnimation() {
        if (firstSeenSequence != null) {
            firstSeenSequence.Kill();
            firstSeenSequence = null;
            // A killed intro can leave the image and texts part-faded, so they fade back to full
            // over 0.05 seconds.
            ChestImage.DOFade(1f, 0.05f);
            LockedText.DOFade(1f, 0.05f);
            LockedTimeText.DOFade(1f, 0.05f);
        }
    }

    public override void AnimateReadyToOpen() {
        PlayShakeAnimation();
        // The loop is set before Play, so the ready shine repeats and DeactivateShine will later
        // stop it.
        shinyScript.loop = true;
        ActivateShine();
    }

    private void PlayShakeAnimation() {
        StopAnimation();
        openSequence = DOTween.Sequence();

        // Each loop shakes for 0.4 seconds, then pauses for 1.2 seconds; -1 repeats it
        // indefinitely.
        openSequence.Append(ChestImage.rectTransform.DOShakePosition(0.4f, 10f));
        openSequence.AppendInterval(1.2f);
        openSequence.SetLoops(-1);
    }

    private void AnimateStartTimer() {
        var currentScaleValue = ChestImage.rectTransform.localScale;
        shinyScript.loop = false;
        ActivateShine();
        // After one shake, the image switches to the endless squash loop in AnimateReady.
        ChestImage.rectTransform.DOShakePosition(0.3f, 15f).SetLoops(1, LoopType.Yoyo).OnComplete(() => {
            AnimateReady();
        });
    }

    private void AnimateReady() {
        StopAnimation();
        readySequence = DOTween.Sequence();
        // The loop eases the Y scale between its current value and 92 percent of it, 0.5 seconds
        // each way; from 1 it goes to 0.92 and back.
        float baseY = ChestImage.rectTransform.localScale.y;

        var first = ChestImage.rectTransform.DOScaleY(baseY * 0.92f, 0.5f);

        readySequence.Append(first);
        readySequence.SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
    }

    private void AnimateFirstSeen() {
        if(isAnimationShowed()) {
            CheckShowAnimateForUnlock();
            return;
        }
        
        // The flag is written before the animation plays, so the intro does not replay on the next
        // visit even if it is cut short.
        setIsAnimationShowed(true);

        if (firstSeenSequence == null) {
            firstSeenSequence = DOTween.Sequence();
        }
        var oldScale = ChestImage.rectTransform.localScale;
        // The chest starts at double size and fully transparent. After a 0.5 second pause it
        // scales back over 0.2 seconds while fading in over 0.15 seconds, then shakes for 0.3
        // seconds, and finally both lock texts fade in together.
        ChestImage.rectTransform.localScale = oldScale * 2f;
        ChestImage.color = new Color(1, 1, 1, 0);
        var scale = ChestImage.rectTransform.DOScale(oldScale, 0.2f).SetEase(Ease.InSine);

        var shake = ChestImage.rectTransform.DOShakePosition(0.3f, 10f);
        var fade = ChestImage.DOFade(1, 0.15f);
        
        // Only alpha is zeroed, keeping each text's own color.
        LockedText.color = new Color(LockedText.color.r, LockedText.color.g, LockedText.color.b, 0);
        LockedTimeText.color = new Color(LockedTimeText.color.r, LockedTimeText.color.g, LockedTimeText.color.b, 0);

        firstSeenSequence.AppendInterval(0.5f);
        firstSeenSequence.Append(scale);
        firstSeenSequence.Join(fade);
        firstSeenSequence.Append(shake);
        firstSeenSequence.Append(LockedText.DOFade(1, 0.1f));
        firstSeenSequence.Join(LockedTimeText.DOFade(1, 0.1f));

        // The sound and the unlock check wait until the whole intro has finished.
        firstSeenSequence.Play().OnComplete(() => {
            AudioController.Instance.PlayUISound(SoundTypes.chestAppearInPlace);
            CheckShowAnimateForUnlock();
        });
    }

    public void CheckShowAnimateForUnlock() {
        // The tap-for-unlock shake starts only when ChestManager allows a countdown to begin.
        if (ChestManager.Instance.CanBeStartedForCountdown()) {
            StartCoroutine(AnimateTapForUnlock());
        }
    }

    private IEnumerator AnimateTapForUnlock() {
        // The flag is set before the half-second delay, so StopTapForUnlockAnim treats the
        // animation as active from the start.
        readyToUnlockAnimActive = true;
        yield return new WaitForSeconds(0.5f); 
        PlayShakeAnimation();
    }

    public void StopTapForUnlockAnim()
    {
        if (readyToUnlockAnimActive)
        {
            readyToUnlockAnimActive = false;
            StopAnimation();
        }
    }

    private void ActivateShine() {
        shinyScript.Play();
    }

    private void DeactivateShine() {
        // Only a looping shine is stopped; a one-shot shine is left to finish.
        if (shinyScript.loop)
        {
            shinyScript.Stop();
        }
    }

    private void setIsAnimationShowed(bool state) {
        int number;

        if (state) {
            number = 1;
        }
        else {
            number = 0;
        }
        
        // The key is a fixed prefix plus the slot ID, so the state belongs to the slot, not the
        // chest, stored as 1 or 0.
        PlayerPrefs.SetInt("ChestEarnedAnimationShowed" + _chestInfo.slotID, number);
    }

    private bool isAnimationShowed() {
        // The default 0 means a slot that has never been recorded counts as not shown.
        return PlayerPrefs.GetInt("ChestEarnedAnimationShowed" + _chestInfo.slotID, 0) == 1;
    }
}
