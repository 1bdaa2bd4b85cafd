/*
 * A panel of chest slots slides in and out vertically, sizes itself to the screen, and sends open
 * and activate requests for its chests to ChestManager. Slot IDs are one-based, so slot n maps to
 * Chests[n - 1]. A single flag allows only one request in flight; calls made while it is set do
 * nothing. Each response is parsed as a ChestReward: a status of "ok" updates slot state and
 * raises data and earning events, and any other status shows a popup or falls back to a diamond
 * offer. Chest data reloads whenever ChestManager reports new info while the panel is enabled.
 */
using DG.Tweening;
using UnityEngine;

public class SlotsUIObject : UIObject
{
    public ChestIconData IconData;
    public SlotChest[] Chests;

    /// <summary>
    /// Set when a request is sent and cleared inside that request's response callback.
    /// </summary>
    private bool _isRequestSended = false;

    public override void Init()
    {
        base.Init();
        _threshold = 200f;
        _rectTransform = GetComponent<RectTransform>();
        InitChests();
    }

    public override void CalculateCoordinates(Vector2 screenSize)
    {
        // The hidden position is half the panel's height plus half the screen height along y,
        // measured from the anchor that CalculateSize sets.
        _deactivtedCoordinate = new Vector2(0,
                                _rectTransform.sizeDelta.y / 2 + screenSize.y / 2);
        _activatedCoordinate = new Vector2(0, 0);
    }

    public override void CalculateSize(Vector2 screenSize)
    {
        Vector2 padding = new Vector2(50, 170);
        float remainingHeight = screenSize.y - padding.y * 2; // TOP PART + BOTTOM PART
        // For a 1080 by 1920 screen, the remaining height is 1580 and the remaining width is 565.
        float remainingWidth = screenSize.x / 2 + padding.x / 2;
        float defaultWidth = _rectTransform.sizeDelta.x;
        float defaultHeight = _rectTransform.sizeDelta.y;
        float halfVerticalPadding = padding.y / 2;

        // The panel only shrinks when it would not fit, down to 20 less than the space left. It is
        // never enlarged here.
        if (remainingHeight < defaultHeight)
        {
            DecreaseRectHeight(remainingHeight - 20);
        }

        Vector2 finalAnchorPos = new Vector2(remainingWidth / 2, halfVerticalPadding / 2) ;
        // Continuing the 1080 by 1920 example, the anchor point is (282.5, 42.5) pixels from the
        // screen centre, which gives anchors of about (0.762, 0.522).
        Vector2 finalAnchorPercentage = new Vector2((finalAnchorPos.x / screenSize.x + 0.5f),
            (finalAnchorPos.y + screenSize.y / 2) / screenSize.y);

        _rectTransform.anchorMax = finalAnchorPercentage;
        _rectTransform.anchorMin = finalAnchorPercentage;
        // The panel starts hidden, at the same y that CalculateCoordinates stores as the
        // deactivated position.
        _rectTransform.anchoredPosition = new Vector2(0, _rectTransform.sizeDelta.y / 2 + screenSize.y / 2);
        CalculateCoordinates(screenSize);
    }

    void DecreaseRectHeight(float targetHeight)
    {
        _rectTransform.sizeDelta = new Vector2(_rectTransform.sizeDelta.x, targetHeight);
        DecresaseChestSizes();
    }

    void DecresaseChestSizes()
    {
        for (int i = 0; i < Chests.Length; i++)
        {
            Chests[i].DecreaseHeight(0.1f);
        }
    }

    void InitChests()
    {
        // Server slot data is matched to Chests by index, so it must hold at least as many entries
        // as Chests.
        ActiveChestInfo[] chests = ChestManager.Instance.GetChestsOnSlots();
        for (int i = 0; i < Chests.Length; i++)
        {
            Chests[i].SetSlotManager(this);
            Chests[i].Init(chests[i]);
        }
    }

    public override void PlayActivateAnimation()
    {
        // Only y is tweened. Each chest then refreshes its displayed state.
        _rectTransform.DOAnchorPosY(_activatedCoordinate.y, _animationTime);
        for (int i = 0; i < Chests.Length; i++)
        {
            Chests[i].SetCurrentState();
        }
    }

    public override void PlayDeactivateAnimation()
    {
        _rectTransform.DOAnchorPosY(_deactivtedCoordinate.y, _animationTime);
    }

    public void OpenChest(int slotID)
    {
        if (!_isRequestSended)
        {
            // The flag is set before sending, so repeated taps during the request are ignored.
            _isRequestSended = true;
            EventManager.Instance.ChestOpenRequestSended();
            SlotChest chest = Chests[slotID - 1];

            ChestManager.Instance.SendSlotOpen(slotID, (string response) =>
            {
                ChestReward chestReward = Newtonsoft.Json.JsonConvert.DeserializeObject<ChestReward>(response);
                int chestId = ChestManager.Instance.GetChestIdBySlotId(slotID);
                // The flag is cleared before the status check, so a failed open also allows a new
                // request.
                _isRequestSended = false;
                if (chestReward.status == "ok")
                {
                    chest.SetState(EChestState.empty);
                    DataEventManager.Instance.SetDataEvent(DataEventType.REWARD_EARNED_FROM_CHEST_OPEN, new DataEventArgs() { StringValue = "gameChest", IntegerValue = chestId, extraInfo = chestReward });
                    DataEventManager.Instance.SetDataEvent(DataEventType.CHEST_OPENED, new DataEventArgs() { IntegerValue = chestId });
                    EventManager.Instance.SetEarningData(chestReward, 0, chest._chestInfo.chestType.imageName);
                    ChestManager.Instance.SetOpenedManually(slotID);

                    // Once the opened slot is empty, every slot rechecks its unlock animation.
                    for (int i = 0; i < Chests.Length; i++)
                    {
                        Chests[i].CheckShowAnimateForUnlock();
                    }
                }
                else 
                {
                    string errorMessage = "There was an error opening the chest, please try again later.";
                    // The popup callback ignores the response; the popup only informs.
                    EventManager.Instance.SetDefaultPopupMessage((int popupResponse) =>
                    {
                    }, errorMessage, true, true);
                }
            });
        }
    }

    public void ActiveChest(int slotID)
    {
        if (!_isRequestSended)
        {
            _isRequestSended = true;
            ChestManager.Instance.SendSlotActivate(slotID, (string response) =>
            {
                ChestReward chestReward = Newtonsoft.Json.JsonConvert.DeserializeObject<ChestReward>(response);
                if (chestReward.status == "ok")
                {
                    Chests[slotID - 1].SetState(EChestState.waiting);
                    for (int i = 0; i < Chests.Length; i++)
                    {
                        Chests[i].StopTapForUnlockAnim();
                    }
                }
                else 
                {
                    // On failure, the slot falls back to offering an immediate open with diamonds.
                    Chests[slotID - 1].OpenNowWithDiamond();
                }
                _isRequestSended = false;
            });
        }
    }

    public void OpenChestWithDiamond(int slotID, int openChestPrice)
    {
        if (!_isRequestSended)
        {
            EventManager.Instance.ChestOpenRequestSended();
            _isRequestSended = true;
            ChestManager.Instance.SendSlotOpenWithDiamond(slotID, (string response) =>
            {
                int chestId = ChestManager.Instance.GetChestIdBySlotId(slotID);
                SlotChest chest = Chests[slotID - 1];
                ChestReward chestReward = Newtonsoft.Json.JsonConvert.DeserializeObject<ChestReward>(response);
                if (chestReward.status == "ok")
                {
                    chest.OpenedChestWithDiamond();
                    // The price is negated so it is deducted locally, turning 30 into -30. The
                    // same negative value goes into the event string.
                    int diaPrice = openChestPrice * -1;
                    UserManager.Instance.UpdateDiamondLocally(diaPrice);
                    Chests[slotID - 1].SetState(EChestState.empty);
                    EventManager.Instance.SetEarningData(chestReward,
                        openChestPrice, chest._chestInfo.chestType.imageName);
                    DataEventManager.Instance.SetDataEvent(DataEventType.CHEST_OPENED_WITH_DIAMOND, new DataEventArgs() { IntegerValue = chestId, StringValue = diaPrice.ToString() });
                    DataEventManager.Instance.SetDataEvent(DataEventType.REWARD_EARNED_FROM_CHEST_OPEN, new DataEventArgs() { StringValue = "gameChest", IntegerValue = chestId, extraInfo = chestReward });
                    ChestManager.Instance.SetOpenedManually(slotID);

                    for (int i = 0; i < Chests.Length; i++)
                    {
                        Chests[i].CheckShowAnimateForUnlock();
                    }
                }
                else 
                {
                    string errorMessage = "There was an error opening the chest, please try again later.";

                    EventManager.Instance.SetDefaultPopupMessage((int popupResponse) =>
                    {
                        // A popup response of 1 opens the market panel.
                        if (popupResponse == 1)
                        {
                            BaseUIManager.Instance.ActivatePanel(EMenu.market);
                        }
                    }, errorMessage, true, true);
                }
                // The flag is cleared only after the response is handled, in both branches.
                _isRequestSended = false;
            });
        }
    }

    private void OnEnable()
    {
        // The handler is subscribed only while the panel is enabled, so InitChests reruns on new
        // chest info only in that window.
        ChestManager.onChestInfoReceived += ChestManager_OnChestInfoReceived;
    }
    
    private void OnDisable()
    {
        ChestManager.onChestInfoReceived -= ChestManager_OnChestInfoReceived;
    }

    private void ChestManager_OnChestInfoReceived()
    {
        InitChests();
    }

    public SlotChest GetFirstConvenientChest()
    {
        for (int i = 0; i < Chests.Length; i++)
        {
            // Returns the first slot that has chest info, or null when no slot has any.
            if (Chests[i]._chestInfo != null)
            {
                return Chests[i];
            }
        }
        return null;
    }
}
