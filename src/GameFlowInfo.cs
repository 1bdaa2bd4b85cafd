/*
 * Shows a short on-screen feed of race events (power-up hits, finishes, disconnects) and an
 * end-of-race podium and reward display. Each feed line comes from one of three pools, one per
 * layout, and is filled with player nicknames and icons. It is parented under the panel, then
 * tracked in a list capped at three visible entries. The pools and list exist only after Instance
 * has been read once, since Init runs from that getter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class GameFlowInfo : MonoBehaviour
{
    public static GameFlowInfo Instance
    {
        get
        {
            // Looked up lazily on first access; Init runs here, so the pools and list are only
            // created on that first read.
            if (instance == null)
            {
                instance = (GameFlowInfo)FindObjectOfType(typeof(GameFlowInfo));
                instance.Init();
            }
            return instance;
        }
    }

    public PowerupIconData IconData;
    public Canvas InfoPanel;

    const int maxItemCount = 3;
    const float textDestroyTime = 5f;
    public GameObject panel;

    public GameObject justText;
    public GameObject oneText;
    public GameObject twoText;

    [SerializeField]
    private List<GameFlowInfoText> currents;

    public GameObject CloseButton;
    public TextMeshProUGUI ranks;
    public TextMeshProUGUI RewardText;

    private Stack<JustTextUI> justTextPool;
    private Stack<OneTextUI> oneTextPool;
    private Stack<TwoTextUI> twoTextPool;
    private static GameFlowInfo instance;

    private void Init()
    {
        instance = this;
        currents = new List<GameFlowInfoText>();

        justTextPool = new Stack<JustTextUI>();
        oneTextPool = new Stack<OneTextUI>();
        twoTextPool = new Stack<TwoTextUI>();
    }

    #region POOL MANAGEMENT

    /// <summary>
    /// When the pool is empty, a new instance is built, given this controller, pushed, and then
    /// popped straight back out. An empty pool therefore always yields a fresh object rather than
    /// failing.
    /// </summary>
    private JustTextUI GetJustText()
    {
        if (justTextPool.Count == 0)
        {
            JustTextUI textUI = Instantiate(justText).GetComponent<JustTextUI>();
            textUI.Init(this);
            AddJustTextToPool(textUI);
        }
        return justTextPool.Pop();
    }

    public void AddJustTextToPool(JustTextUI go)
    {
        justTextPool.Push(go);
    }

    private OneTextUI GetOneText()
    {
        if (oneTextPool.Count == 0)
        {
            OneTextUI textUI = Instantiate(oneText).GetComponent<OneTextUI>();
            textUI.Init(this);
            AddOneTextToPool(textUI);
        }
        return oneTextPool.Pop();
    }

    public void AddOneTextToPool(OneTextUI go)
    {
        oneTextPool.Push(go);
    }

    private TwoTextUI GetTwoText()
    {
        if (twoTextPool.Count == 0)
        {
            TwoTextUI textUI = Instantiate(twoText).GetComponent<TwoTextUI>();
            textUI.Init(this);
            AddTwoTextToPool(textUI);
        }
        return twoTextPool.Pop();
    }

    public void AddTwoTextToPool(TwoTextUI go)
    {
        twoTextPool.Push(go);
    }
    #endregion

    #region ACTIONS

    private void EventManager_OnGameFinished()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Rank is zero-based, so rank 3 gives "4th".
    /// </summary>
    private string GetRankText(int rank)
    {
        if (rank == 0)
            return "1st";
        if (rank == 1)
            return "2nd";
        if (rank == 2)
            return "3rd";
        return (rank + 1) + "th";
    }

    public void SetNewItemWithTwo(int ownerID, int hurtID, PowerUpType powerupType)
    {
        // New lines are appended, so index 0 is the oldest line, and it is dropped first when
        // three are already shown.
        if (currents.Count == maxItemCount) currents[0].ImmediateDestroy();

        var ownerName = FunRaceGameController.Instance.GetPlayerWithID(ownerID).Nickname;
        var hurtName = FunRaceGameController.Instance.GetPlayerWithID(hurtID).Nickname;
        var textUI  = GetTwoText();
        // The power-up enum value is cast to int to pick its icon from IconData.
        textUI.SetData(new GameFlowInfoStruct() { LeftText = ownerName, RightText = hurtName, Icon = IconData.GetPowerUpIcon((int)powerupType) });
        textUI.gameObject.SetActive(true);
        // Each feed line removes itself after five seconds unless it is dropped earlier.
        textUI.SetDestroyCountdown(textDestroyTime);
        textUI.SetParent(panel.transform);
        currents.Add(textUI);
    }

    public void SetNewItemWithOne(int ownerID)
    {
        if (currents.Count == maxItemCount) currents[0].ImmediateDestroy();

        var ownerName = FunRaceGameController.Instance.GetPlayerWithID(ownerID).Nickname;
        var textUI = GetOneText();
        textUI.SetData(new GameFlowInfoStruct() { LeftText = ownerName, Icon = IconData.FinishIcon });
        textUI.gameObject.SetActive(true);
        textUI.SetDestroyCountdown(textDestroyTime);
        textUI.SetParent(panel.transform);
        currents.Add(textUI);
    }

    public void SetDisconnectMessage(int ownerID)
    {
        if (currents.Count == maxItemCount) currents[0].ImmediateDestroy();
        var ownerName = FunRaceGameController.Instance.GetPlayerWithID(ownerID).Nickname;
        var textUI = GetJustText();
        textUI.SetData(new GameFlowInfoStruct() { LeftText = ownerName, Message = "disconnected" });
        textUI.gameObject.SetActive(true);
        textUI.SetDestroyCountdown(textDestroyTime);
        textUI.SetParent(panel.transform);
        currents.Add(textUI);
    }

    public void SetPodiumMessage(int rank)
    {
        // Walking backwards keeps the remaining indices valid if ImmediateDestroy removes entries
        // from currents during the loop; Clear then empties whatever is left.
        for(int i = currents.Count - 1; i >= 0; i--)
        {
            currents[i].ImmediateDestroy();
        }
        currents.Clear();

        // The podium line gets no countdown and is not added to currents, so the three-line cap
        // and later clears never remove it.
        var textUI = GetOneText();
        textUI.SetData(new GameFlowInfoStruct() { LeftText = GetRankText(rank), Icon = IconData.FinishIcon });
        textUI.gameObject.SetActive(true);
        textUI.SetParent(panel.transform);
        CloseButton.SetActive(false);
    }

    public void SetEndPanel(List<BasePlayer> players)
    {
        // Disabling the Canvas component hides the feed without deactivating this GameObject.
        InfoPanel.enabled = false;
        ranks.text = string.Empty;
    }

    public void SetRewardText(List<string> rewards)
    {
        // The text is cleared first so that repeated calls replace the previous rewards instead of
        // adding to them.
        RewardText.text = string.Empty;
        foreach(var reward in rewards)
        {
            // Each reward goes on a line of its own.
            RewardText.text += reward + "\n";
        }
    }

    #endregion

    /// <summary>
    /// This does nothing for a line that is no longer tracked, so it can be called twice for the
    /// same line.
    /// </summary>
    public void RemoveFromCurrents(GameFlowInfoText textUi)
    {
        if (currents.Contains(textUi))
        {
            currents.Remove(textUi);
        }
    }



}
