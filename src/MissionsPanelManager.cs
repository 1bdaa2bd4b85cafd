/*
 * Builds and runs the daily missions popup. It creates one MissionUI row per mission, keeps a
 * progress badge on the missions button, counts down to the reset, and schedules a local
 * notification when the app pauses or quits. Init subscribes to MissionsManager and EventManager
 * events, wires the buttons, then asks for player missions. The reply to that request restarts the
 * TimerCounter coroutine from the remaining time that MissionsManager reports.
 * SetMissionsButtonNotification sets noMissionsLeft, and the timer reads it every tick to decide
 * whether the countdown appears on the button.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using System;
using CharacterAvatarProperties;
using FunRaceDataRequester;
using FunRaceSounds;

public class MissionsPanelManager : PanelManager {

    //Refences
    public MissionsPopUp MissionsPopUpPanel;

    //UI Elements
    public TextMeshProUGUI MissionCountText;
    public Button MissionsPopupButton;
    public Button CloseButton;
    public Button BgButton;
    public GameObject MissionPrefab;
    public Transform MissionParentTransform;
    public TextMeshProUGUI MissionsPanelButtonCountText;
    public Image MissionsPanelButtonBackground;
    public TextMeshProUGUI DescriptionText;
    public RectTransform _viewPortRect;
    public TextMeshProUGUI MissionTimeCountText;
    public Image MissionTimeCountBackground;
    /// <summary>
    /// Written by SetMissionsButtonNotification and read by TimerCounter each second; true when the
    /// collected count equals the mission count.
    /// </summary>
    bool noMissionsLeft = false;

    //Variables
    List<MissionUI> _missionsUI;
    bool _isMissionPanelActive = false;
    private Vector2 _referenceSize;
    private TimeSpan remainingTimeSpan;
    private int remainingTimeInSeconds;
    private Vector3[] fourCornerArray = new Vector3[4];

    public override void Init()
    {
        base.Init();

        // These events are static, so OnDestroy must remove the same handlers, or destroyed panels
        // would keep receiving calls.
        MissionsManager.OnMissionRewardTaked += SetMissionsButtonNotification;
        MissionsManager.OnMissionDataLoaded += SetDailyMissions;
        EventManager.OnCharacterAnimationMenuOpened += EventManager_OnCharacterAnimationMenuOpened;

        //Initialize daily missions
        if (firstTime) {
            SetDailyMissions();
            firstTime = false;
        } else {
            CleanMissionList();
        }
        _viewPortRect.offsetMax = new Vector2(1, 1);


        MissionsPopupButton.onClick.AddListener(() => {
            Activate();
        });
        this.AddCloseButtonAction();

        MissionsPopUpPanel.Init();
        MissionsPopUpPanel.PlaceThroughScreenSize(GetCanvasSize());

        // Subscribed before the request below so the reply reaches ForceRefresh and starts the
        // countdown.
        MissionsManager.OnPlayerMissionGetted += MissionsManager_OnPlayerMissionGetted;
        MissionsManager.Instance.GetPlayerMissions();
    }

    private static bool firstTime = true;

    #region Local Notification 
    private void SetLocalNotification() {
        // Cancelling first keeps repeated pauses from stacking several identical reminders.
        LocalNotificationManager.CancelAllNotificationsKind(LocalNotificationManager.NotificationKind.DailyMissionsReady);

        string text = "Your daily missions are refreshed! It is time for fame and fortune!";

        // Setting notification time to next 9AM
        TimeSpan resetTime = DateTime.Today.AddDays(1) - DateTime.Now;
        int nineAmTrt = 9 * 3600;
        int secondsToReset = (int)(resetTime.TotalSeconds + nineAmTrt);

        //Schedule new notification
        LocalNotificationManager.ScheduleNotification(LocalNotificationManager.NotificationKind.DailyMissionsReady,
                                                      text, secondsToReset);
    }
    #endregion

    #region Mission Creation

    private void SetDailyMissions() {
        // Destroy is deferred to the end of the frame, so iterating the children while destroying
        // them is fine, but old rows still exist during this frame.
        CleanMissionList();

        _missionsUI = new List<MissionUI>();

        List<MissionsManager.MissionInfo> missionInfoList = MissionsManager.Instance.GetMissionInfos();

        for (int i = 0; i < missionInfoList.Count; i++) {
            MissionsManager.MissionInfo missionInfo = missionInfoList[i];
            // Every row is built with GameType.Run and starts in the Ongoing state; the player's
            // saved progress is applied right after.
            MissionUI missionUI = GenerateDefaultMissionUI(GameType.Run, missionInfo.id, missionInfo.name, missionInfo.text, missionInfo.image, missionInfo.targetCount,missionInfo.rewards);
            _missionsUI.Add(missionUI);
            MissionsManager.PlayerMission missionData = MissionsManager.Instance.GetPlayerMission(missionInfo.id);
            int count = missionData.ccount;
            // Missions already collected are switched to Inactive, overriding the Ongoing state
            // set during creation.
            missionUI.AddCompletedMissionCount(missionData.ccount);
            if (missionData.collect) {
                missionUI.ChangeUI(EMissionState.Inactive);
            }
        }

        // Recomputes the badge so it matches the freshly built rows.
        SetMissionsButtonNotification();
    }

    void CleanMissionList() {
        foreach (Transform child in MissionParentTransform) {
            GameObject.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Creates mission UI with the given parameters
    /// </summary>
    /// <param name="type">Game type</param>
    /// <param name="missionID">Mission ID for reaching the stats</param>
    /// <param name="missionName">Displayed mission name</param>
    /// <param name="description">Mission description for user</param>
    /// <param name="imageName">Mission icon, if no image is found it places the default image</param>
    /// <param name="targetCount">Mission target count to complete the task</param>
    /// <param name="rewards">Rewards list</param>
    MissionUI GenerateDefaultMissionUI(GameType type, int missionID, string missionName, string description, string imageName, int targetCount, List<RewardItem> rewards) {

        // The row is instantiated without a parent and attached afterwards under the scroll
        // content.
        Transform MissionTransform = Instantiate(MissionPrefab).GetComponent<Transform>();
        MissionUI missionUI = MissionTransform.GetComponent<MissionUI>();
        missionUI.Init(missionID, missionName, description, imageName, targetCount,rewards);
        missionUI.SetMissionState(EMissionState.Ongoing);

        //Arrenge missionUI in missionsUI Transform 
        MissionTransform.SetParent(MissionParentTransform);
        // SetParent keeps world scale by default, which can leave an odd local scale under a
        // scaled canvas; resetting it to 1 keeps rows at prefab size.
        MissionTransform.localScale = new Vector3(1, 1, 1);


        return missionUI;
    }

    #endregion

    /// <summary>
    /// Generates close button actions to disable
    /// </summary>
    private void AddCloseButtonAction() {
        CloseButton.onClick.AddListener(this.Deactivate);
        BgButton.onClick.AddListener(this.Deactivate);
    }

    /// <summary>
    /// Activates the Mission  and plays animation
    /// </summary>
    public override void Activate() {
        _isMissionPanelActive = true;

        _canvas.enabled = true;
        // Sorting order 3 draws the popup above canvases at lower orders; Deactivate puts it back
        // to 0.
        _canvas.sortingOrder = 3;


        // Resetting the scroll position to top
        Vector2 anchorPosition = MissionParentTransform.GetComponent<RectTransform>().anchoredPosition;
        // Zeroing the anchored y scrolls the list back to the top on every open.
        MissionParentTransform.GetComponent<RectTransform>().anchoredPosition = new Vector2(anchorPosition.x, 0);

        MissionsPopUpPanel.PlayActivateAnimation();
        // Each open re-requests player missions, and the reply restarts the countdown through
        // ForceRefresh.
        MissionsManager.Instance.GetPlayerMissions();

        DataEventManager.Instance.SetDataEvent(DataEventType.CLICK, new DataEventArgs { StringValue = "Missions" });
        BaseUIManager.Instance.PopupActivated(true);
    }

    void MissionsManager_OnPlayerMissionGetted() {
        ForceRefresh();
    }

    /// <summary>
    /// Get remaital time until the new missions. Called when Mission data is received
    /// </summary>
    private void UpdateRemainingTime() {
        remainingTimeSpan = MissionsManager.Instance.GetRemainingMissionTime();
        remainingTimeInSeconds = GetTimeInSeconds(remainingTimeSpan);
    }

    private void ForceRefresh() {
        // String-based StopCoroutine only stops coroutines started by the same name, which is why
        // StartCoroutine below also uses a string. Stopping first prevents two timers from each
        // decrementing once per second.
        StopCoroutine("TimerCounter");
        UpdateRemainingTime();
        StartCoroutine("TimerCounter");
    }

    /// <summary>
    /// Disable mission popup UI
    /// </summary>
    public override void Deactivate() {
        // The popup is collapsed to zero scale besides disabling the canvas.
        MissionsPopUpPanel.transform.localScale = Vector3.zero;

        _isMissionPanelActive = false;

        BaseUIManager.Instance.PopupActivated(false);
        _canvas.sortingOrder = 0;
        _canvas.enabled = false;
    }

    void EventManager_OnCharacterAnimationMenuOpened() {
        // Closes only when the panel is showing, so hidden panels don't report
        // PopupActivated(false).
        if (_canvas.enabled) {
            Deactivate();
        }
    }

    void OnDestroy() {
        MissionsManager.OnPlayerMissionGetted -= MissionsManager_OnPlayerMissionGetted;
        MissionsManager.OnMissionRewardTaked -= SetMissionsButtonNotification;
        MissionsManager.OnMissionDataLoaded -= SetDailyMissions;
        EventManager.OnCharacterAnimationMenuOpened -= EventManager_OnCharacterAnimationMenuOpened;
    }

    #region Mission Notifications
    public void SetMissionsButtonNotification() {

        List<MissionsManager.MissionInfo> missionInfoList = MissionsManager.Instance.GetMissionInfos();
        int claimableCount = 0;
        int collectedCount = 0;

        // Counting example with three missions, one complete but uncollected, one collected and
        // one in progress: claimable is 1, collected is 1, the badge reads "2/3", and the
        // animation runs.
        for (int i = 0; i < missionInfoList.Count; i++) {
            MissionsManager.MissionInfo missionInfo = missionInfoList[i];
            MissionsManager.PlayerMission playerMission = MissionsManager.Instance.GetPlayerMission(missionInfo.id);
            // A mission that is complete but not collected counts as claimable, and a collected
            // one as collected.
            if (playerMission.complate) {
                if (!playerMission.collect) {
                    claimableCount++;
                } else {
                    collectedCount++;
                }
            } else {
                // A collected mission counts as collected even when complate is false.
                if (playerMission.collect) {
                    collectedCount++;
                }
            }
        }

        // With an empty mission list both sides are 0, so the badge hides and noMissionsLeft
        // becomes true.
        if (collectedCount == missionInfoList.Count) {
            MissionsPanelButtonCountText.text = string.Empty;
            MissionsPanelButtonBackground.enabled = false;
            noMissionsLeft = true;
        } else {
            MissionsPanelButtonCountText.text = (collectedCount + claimableCount) + "/" + missionInfoList.Count;
            MissionsPanelButtonBackground.enabled = true;
            noMissionsLeft = false;
        }

        // The badge pulses only while at least one reward is waiting to be claimed.
        bool enableAnimation = claimableCount > 0;
        MissionsPanelButtonBackground.GetComponent<NotificationAnimation>().EnableAnimations(enableAnimation);
    }
    #endregion

    /// <summary>
    /// Creates watch based time description
    /// </summary>
    IEnumerator TimerCounter() {
        // One WaitForSeconds instance is reused to avoid allocating each second.
        WaitForSeconds wait = new WaitForSeconds(1f);
        while (true) {
            string remainingTimeSec = GetSpannedTime(remainingTimeInSeconds);
            // The countdown shows on the button only after every mission is collected; the
            // description always shows it.
            MissionTimeCountText.text = noMissionsLeft ? remainingTimeSec : string.Empty;
            MissionTimeCountBackground.enabled = noMissionsLeft;
            DescriptionText.text = "Daily missions reset in <color=#fed76c>" + remainingTimeSec + "</color>";


            yield return wait;
            #region Time Updates
            // The time counts down locally between server refreshes. It clamps at 0, where
            // GetSpannedTime returns an empty string.
            remainingTimeInSeconds--;
            if (remainingTimeInSeconds < 0) {
                remainingTimeInSeconds = 0;
            }
            #endregion
        }
    }

    /// <summary>
    /// Returns end of the day time
    /// </summary>
    string GetRemainingResetTime() {
        TimeSpan resetTime = DateTime.Today.AddDays(1) - DateTime.Now;
        string dateString = string.Format("{0:00}:{1:00}:{2:00}", resetTime.Hours, resetTime.Minutes, resetTime.Seconds);
        return dateString;
    }

    #region Helper Functions
    int GetTimeInSeconds(TimeSpan span) {
        // The cast truncates fractions, so 90.7 s becomes 90.
        return (int)span.TotalSeconds;
    }

    /// <summary>
    /// Only the hours component is used, so days are dropped: 90000 s gives "1h ". With hours
    /// present, a zero minute hides the seconds too, so 3605 gives "1h " while 3725 gives "1h 2m 5s
    /// ". Under an hour, 65 gives "1m 5s".
    /// </summary>
    public string GetSpannedTime(int seconds) {
        TimeSpan readableTime = TimeSpan.FromSeconds((double)seconds);
        System.Text.StringBuilder elapsedTime = new System.Text.StringBuilder();

        if (readableTime.Hours > 0) {
            elapsedTime.Append(readableTime.Hours.ToString());
            elapsedTime.Append("h ");
            if (readableTime.Minutes > 0) {
                elapsedTime.Append(readableTime.Minutes.ToString());
                elapsedTime.Append("m ");
                if (readableTime.Seconds > 0) {
                    elapsedTime.Append(readableTime.Seconds.ToString());
                    elapsedTime.Append("s ");
                }
            }
        } else {
            if (readableTime.Minutes > 0) {
                elapsedTime.Append(readableTime.Minutes.ToString());
                elapsedTime.Append("m ");
            }
            if (readableTime.Seconds > 0) {
                elapsedTime.Append(readableTime.Seconds.ToString());
                elapsedTime.Append("s");
            }
        }
        return elapsedTime.ToString();
    }
    #endregion

    #region Application State Updates
    /// <summary>
    /// Called when game has paused
    /// </summary>
    void OnApplicationPause(bool paused) {
        // paused is true when the app goes to the background, so the reminder is rescheduled each
        // time the player leaves.
        if (paused) {
            // Creates new notification
            SetLocalNotification();
        }
    }

    /// <summary>
    /// Quitting also schedules the reminder.
    /// </summary>
    void OnApplicationQuit() {
        // Creates new notification
        SetLocalNotification();
    }
    #endregion

}
