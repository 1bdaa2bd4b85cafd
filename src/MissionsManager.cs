/*
 * Fetches mission definitions (action 168), the player's mission progress (190) and reward claims
 * (191) over the shared TCP socket, and caches each response through its own ConfigController.
 * CheckMissionsConfigForNewVersion loads the definitions from the server or the cache, then always
 * requests player progress. Socket replies are queued onto Unity's main thread before parsing.
 * Static events then tell listeners that data loaded, progress arrived or a reward was claimed.
 * Progress parsing also works out how long is left until the server's next midnight.
 */
using UnityEngine;
using System;

using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine.UI;
using System.Globalization;

public class MissionsManager : MonoBehaviour {

    private static readonly MissionsManager instance = new MissionsManager();
    public delegate void MissionDataAction();

    /// <summary>
    /// The events are static, so listeners subscribe on the type and not on Instance.
    /// </summary>
    public static event MissionDataAction OnMissionDataLoaded;
    public static event MissionDataAction OnMissionRewardTaked;
    public static event MissionDataAction OnPlayerMissionGetted;

    private MissionConfig missionConfig;
    private PlayerMissionConfig playerMissionConfig;
    private ChestReward missionRewards;
    private ConfigController missionConfigController;
    private ConfigController playerMissionsController;
    private ConfigController missionRewardsController;

    const int missionsConfigAction = 168;
    const int playerMissionsAction = 190;
    const int missionRewardAction = 191;

    DateTime currentServerTime;
    TimeSpan remainingTime;

    private MissionsManager()
    {
        missionConfigController = new ConfigController("missionConfig", "missionConfig.txt");
        playerMissionsController = new ConfigController("playerMissions", "playerMissions.txt");
        // Each of the three responses has its own cache name and file, so saving one never
        // overwrites another.
        missionRewardsController = new ConfigController("missionRewards", "missionRewards.txt");
    }

    public static MissionsManager Instance
    {
        get
        {
            return instance;
        }
    }

    public void CheckMissionsConfigForNewVersion(uint serverVersion)
    {
        // Any version difference fetches from the server; only an equal version parses the cached
        // text.
        if (serverVersion != missionConfigController.configVersion)
        {
            GetMissionConfig();
        }
        else
        {
            ParseMissionsConfig(missionConfigController.LoadConfig(), false);
        }

        // Player progress is requested on both paths, so it is fetched even when the definitions
        // come from the cache.
        GetPlayerMissions();
    }

    private void GetMissionConfig()
    {
        // The listener is registered before the request goes out, and the reply is parsed on the
        // main thread.
        SocketTCP.Instance.Listen(missionsConfigAction, (int action, string response) =>
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                ParseMissionsConfig(response, true);
            });
        });
        SocketTCP.Instance.SendByte(missionsConfigAction);
    }
#region Parser
    private void ParseMissionsConfig(string response, bool fromServer)
    {
        missionConfig = JsonConvert.DeserializeObject<MissionConfig>(response);
        if (fromServer)
        {
            // A reply whose status is not "ok" is neither saved nor versioned, so the next check
            // fetches from the server again. It is still kept in missionConfig, and the error is
            // logged.
            if (missionConfig.status == "ok")
            {
                missionConfigController.SaveConfig(response);
                missionConfigController.configVersion = missionConfig.version;
            }
            else
            {
                // status : no means something wrong with action no or err code is not equal to zero
                // DATA COLLECT USER EVENT
                DataEventManager.Instance.SetDataEvent(DataEventType.ERROR, new DataEventArgs
                {
                    extraInfo = new ErrorDataStruct
                    {
                        Subgroup = "loading",
                        FunctionName = "MissionsManager.ParseMissionConfig",
                        ActionNumber = missionsConfigAction.ToString(),
                        ErrorDetail = response
                    }
                });
                // DATA COLLECT USER EVENT
            }
            
        }
        DataLoader.instance.RemoveConfigAction(missionsConfigAction);
    }
#endregion

    public void GetPlayerMissions(Action callback = null)
    {
        SocketTCP.Instance.Listen(playerMissionsAction, (int action, string response) =>
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                ParsePlayerMissions(response, true);
                // When the caller gives a callback, the caller handles completion; without one,
                // the loader's player-missions step is cleared here. OnPlayerMissionGetted fires
                // in both cases.
                if (callback != null)
                {
                    callback();
                }
                else
                {
                    DataLoader.instance.RemoveConfigAction(playerMissionsAction);
                }
                if (OnPlayerMissionGetted != null)
                {
                    OnPlayerMissionGetted();
                }
            });
        }, true);
        SocketTCP.Instance.SendByte(playerMissionsAction);
    }

    private void ParsePlayerMissions(string response, bool fromServer)
    {
        playerMissionConfig = JsonConvert.DeserializeObject<PlayerMissionConfig>(response);
        if (fromServer)
        {
            if (playerMissionConfig.status == "ok")
            {
                playerMissionsController.SaveConfig(response);

                // remainingTime changes only when the "now" string parses; otherwise it keeps its
                // earlier value.
                if(GetServerTime(playerMissionConfig.now, out currentServerTime))
                {
                    // Time left until the next midnight of the server's "now" calendar day,
                    // e.g. server 22:30 gives 1:30. It stays zero until a parse succeeds.
                    remainingTime = currentServerTime.Date.AddDays(1).Subtract(currentServerTime);
                }
            }
        }

        if (OnMissionDataLoaded != null)
        {
            OnMissionDataLoaded();
        }

        // This clears the missions-config action number (168). The null check lets parsing run
        // when no loader exists.
        if(DataLoader.instance !=null)
            DataLoader.instance.RemoveConfigAction(missionsConfigAction);
    }

    /// <summary>
    /// Returns zero until a progress reply with a parsable "now" arrives. The value is fixed at
    /// parse time and does not count down.
    /// </summary>
    public TimeSpan GetRemainingMissionTime()
    {
        return remainingTime;
    }

    bool GetServerTime(string time, out DateTime date)
    {       
        DateTime parsedDate = DateTime.MaxValue;
        DateTimeStyles styles = DateTimeStyles.RoundtripKind;

        // RoundtripKind keeps the zone kind from the string: a trailing "Z" gives a UTC time, and
        // no zone marker gives an unspecified one. The midnight calculation uses that kind.
        if (DateTime.TryParse(time, null, styles, out parsedDate))
        {
            date = parsedDate;
            return true;
        }

        // On failure TryParse has set parsedDate to DateTime.MinValue, so that value is what the
        // caller receives.
        date = parsedDate;
        return false; 

    }

    public void TakeRewards(int missionID)
    {
        SocketTCP.Instance.Listen(missionRewardAction, (int action, string response) =>
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                ParseRewards(response, true);
                EventManager.Instance.ChestOpenRequestSended();

                bool isChestReward = false;
                // Finds the claimed mission in the definitions. Each chest reward it has logs a
                // chest-earned event (chest id and mission id) and a chest-opened event.
                for(int i = 0; i < missionConfig.missions.Count; i++)
                {
                    if(missionID == missionConfig.missions[i].id)
                    {                      
                        for (int j = 0; j < missionConfig.missions[i].rewards.Count; j++)
                        {                            
                            if(missionConfig.missions[i].rewards[j].itemtype == (int)RewardType.Chest)
                            {
                                isChestReward = true;
                                DataEventManager.Instance.SetDataEvent(DataEventType.CHEST_EARNED_FROM_MISSION, new DataEventArgs
                                {
                                    extraInfo = new int[] {missionConfig.missions[i].rewards[j].itemid, missionID }
                                });
                                DataEventManager.Instance.SetDataEvent(DataEventType.CHEST_OPENED, new DataEventArgs
                                {
                                    // chest type
                                    IntegerValue = missionConfig.missions[i].rewards[j].itemid
                                });
                            }
                        }
                    }
                }
                // Every chest reward shows the "wood_chest" image, whatever its chest id, and
                // mission rewards are passed with a price of 0.
                EventManager.Instance.SetEarningData(missionRewards, 0, isChestReward ? "wood_chest" : string.Empty);
                
                if (!isChestReward)
                {
                    DataEventManager.Instance.SetDataEvent(DataEventType.DAILY_MISSION_REWARD_SETTED, new DataEventArgs
                    {
                        IntegerValue = missionID,
                        extraInfo = missionRewards
                    });
                }

                // Progress is refreshed without a callback, so its handler also clears the
                // loader's player-missions step before the claimed event fires.
                GetPlayerMissions();
                RewardTook();
            });
        }, true);

        // The body is built by joining strings; for example, mission 7 gives {"missionid":7}.
        string takeRewardsJson = "{\"missionid\":" + missionID + "}";

        SocketTCP.Instance.SendJson(missionRewardAction, takeRewardsJson);
    }

    void RewardTook()
    {
        if (OnMissionRewardTaked != null)
        {
            OnMissionRewardTaked();
        }
    }

    void ParseRewards(string response, bool fromServer)
    {
        missionRewards = JsonConvert.DeserializeObject<ChestReward>(response);
        if (fromServer)
        {
            // Only an "ok" reply is saved, but missionRewards keeps whatever was parsed and is
            // used for the earning data.
            if (missionRewards.status == "ok")
            {
                missionRewardsController.SaveConfig(response);
            }
        }

        DataLoader.instance.RemoveConfigAction(missionsConfigAction);
    }

	#region MissionClasses
	/// <summary>
	/// Needs a parsed mission config first; before that, missionConfig is null.
	/// </summary>
	public List<MissionInfo> GetMissionInfos()
    {
        return missionConfig.missions;
    }

    [Serializable]
    public class MissionInfo
    {
        public int id;
        public string image;
        public string name;
        public string text;
        public int targetCount;
        public List<RewardItem> rewards;
    }

    public class MissionConfig
    {
        public string status;
        public uint version;
        public List<MissionInfo> missions;
        /// <summary>
        /// Starts with an empty list, so JSON without a "missions" key still gives a list to
        /// iterate.
        /// </summary>
        public MissionConfig()
        {
            missions = new List<MissionInfo>();
        }
    }

    public class PlayerMissionConfig
    {
        public string status;
        public string now;
        public List<PlayerMission> missions;
        public PlayerMissionConfig()
        {
            missions = new List<PlayerMission>();
        }
    }

    [Serializable]
    public class PlayerMission
    {
        public int id;
        public int ccount;
        public bool complate;
        public bool collect;
    }
    #endregion

    /// <summary>
    /// Linear search over the player's missions. Returns null when no entry has the id, and needs
    /// player missions to have been parsed.
    /// </summary>
    public MissionsManager.PlayerMission GetPlayerMission(int id)
    {
        foreach (var item in playerMissionConfig.missions)
        {
            if(item.id == id)
            {
                return item;
            }
        }
        return null;
    }
}
