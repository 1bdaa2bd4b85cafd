/*
 * Keeps the game's chest data: the chest and economy configs, both cached on disk and refreshed
 * from the server when their versions differ, plus the live state of the four game slots and the
 * free slot. Config responses are parsed into chest types and the quick-open time, then the slot
 * list is requested. Each config action is struck off DataLoader's pending list once handled.
 * Every socket reply is handed to UnityMainThreadDispatcher's queue before it touches shared
 * state. Remaining lock times are worked out from the server's "now" plus local time elapsed since
 * that reply, so slot info must arrive before any countdown is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
using Fabric.Crashlytics;

/// <summary>
/// Singleton built eagerly in a static readonly field; its private constructor binds each config to
/// a PlayerPrefs key and a file under persistentDataPath.
/// </summary>
public class ChestManager
{
    /// <summary>
    /// Last accepted chest config, from the disk cache or the server; the lookups below read it
    /// directly.
    /// </summary>
    public ChestJson chestJson;
    public List<ChestType> chestTypes;
    /// <summary>
    /// Last slot reply whose status was "ok"; the slot lookups read it, so they need one reply
    /// before use.
    /// </summary>
    public FullSlot fullSlot;

    private static readonly ChestManager instance = new ChestManager();
    public delegate void OnChestInfoReceived();
    /// <summary>
    /// Raised after each accepted slot reply, before DataLoader is told and before any caller's
    /// callback.
    /// </summary>
    public static event OnChestInfoReceived onChestInfoReceived;

    /// <summary>
    /// Local clock reading taken when serverNow was last parsed; the two together estimate the
    /// current server time.
    /// </summary>
    private DateTime lastServerTime;
    private DateTime serverNow;

    private ConfigController chestConfig;
    private ConfigController economyConfig;
    private ChestManager()
    {
        chestConfig = new ConfigController("ChestConfig", "chestConfig.txt");
        economyConfig = new ConfigController("EconomyConfig", "economyConfig.txt");
    }

    public static ChestManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Socket action numbers for the chest config and economy config requests; also used as
    /// DataLoader pending-action ids.
    /// </summary>
    private const int chestAction = 162;
    private const int chestEconomyAction = 163;

    public int SecondForQuickOpen { get; private set; }

    #region Server Communication
    /// <summary>
    /// A version that differs from the stored one forces a fetch. Otherwise the cached file is
    /// used, but only if its own embedded version also matches. A missing or unreadable cache ends
    /// in a fetch, through either the null check or the catch.
    /// </summary>
    public void CheckChestConfigForNewVersion(uint serverVersion)
    {
        if (serverVersion != chestConfig.configVersion)
        {
            GetChestConfig();
        }
        else
        {
            try
            {
                chestJson = JsonConvert.DeserializeObject<ChestJson>(chestConfig.LoadConfig());
                if (chestJson == null || chestJson.version != serverVersion)
                {
                    GetChestConfig();
                }
                else
                {
                    ParseChestConfig(chestJson);
                }
            }
            catch (Exception e)
            {
                Crashlytics.RecordCustomException("GetChestConfig", "Something went wrong when try to get chest config from server", e.ToString());
                GetChestConfig();
            }
        }
    }

    /// <summary>
    /// Same flow as the chest check, but the cache is only tested for being empty. Any parse
    /// failure, such as a missing "version" key, falls into the catch, which fetches again and logs
    /// an error event.
    /// </summary>
    public void CheckEconomyConfigForNewVersion(uint serverVersion)
    {
        if (serverVersion != economyConfig.configVersion)
        {
            GetChestEconomyConfig();
        }
        else
        {
            try
            {
                var economyData = economyConfig.LoadConfig();
                if (string.IsNullOrEmpty(economyData))
                {
                    GetChestEconomyConfig();
                }
                else
                {
                    ParseEconomyConfig(economyData);
                }
            }
            catch (Exception e)
            {
                GetChestEconomyConfig();
                DataEventManager.Instance.SetDataEvent(DataEventType.ERROR,
                   new DataEventArgs() { extraInfo = new ErrorDataStruct() { Subgroup = "loading", FunctionName = "ChestManager.CheckEconomyConfigForNewVersion", ActionNumber = chestEconomyAction.ToString(), ErrorDetail = e.ToString() } });
            }
        }
    }

    private void GetChestConfig()
    {
        // The handler is registered before the request is sent, so the reply cannot arrive
        // unheard.
        SocketTCP.Instance.Listen(chestAction, (int action, string response) =>
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                var receivedChestJson = JsonConvert.DeserializeObject<ChestJson>(response);
                // Only an "ok" reply replaces the cache and the stored version; anything else is
                // logged and leaves the old state as it was.
                if (receivedChestJson != null && receivedChestJson.status == "ok")
                {
                    chestJson = receivedChestJson;
                    chestConfig.SaveConfig(response);
                    chestConfig.configVersion = chestJson.version;
                    ParseChestConfig(chestJson);
                }
                else
                {
                    DataEventManager.Instance.SetDataEvent(DataEventType.ERROR,
                       new DataEventArgs() { extraInfo = new ErrorDataStruct() { Subgroup = "loading", FunctionName = "ChestManager.GetChestConfig", ActionNumber = chestAction.ToString(), ErrorDetail = response } });
                }
            });
        }, false);
        SocketTCP.Instance.SendByte(chestAction);
    }

    private void GetChestEconomyConfig()
    {
        SocketTCP.Instance.Listen(chestEconomyAction, (int action, string response) =>
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                // Unlike the chest config, this reply is saved and parsed with no status check.
                economyConfig.SaveConfig(response);
                ParseEconomyConfig(response);
            });
        }, false);
        SocketTCP.Instance.SendByte(chestEconomyAction);
    }

    /// <summary>
    /// Expects a JSON object with a "version" key and an optional "quickopen" object whose "second"
    /// field sets SecondForQuickOpen; without "quickopen" the previous value stays.
    /// </summary>
    private void ParseEconomyConfig(string response)
    {
        var dict = JsonConvert.DeserializeObject<Dictionary<string,object>>(response);
        if (dict.ContainsKey("quickopen"))
        {
            var quickOpen = JsonConvert.DeserializeObject<Dictionary<string, int>>(dict["quickopen"].ToString());
            SecondForQuickOpen = quickOpen["second"];
        }
        //set config version
        economyConfig.configVersion = uint.Parse(dict["version"].ToString());
        DataLoader.instance.RemoveConfigAction(chestEconomyAction);
    }

    /// <summary>
    /// Rebuilds chestTypes from the rarity list (name and lock seconds only). It then requests slot
    /// info and only afterwards clears the config action, so both are still pending together.
    /// </summary>
    private void ParseChestConfig(ChestJson chestJson)
    {
        chestTypes = new List<ChestType>();
        for (int i = 0; i < chestJson.chestraritylist.Count; i++)
        {
            ChestType chestType = new ChestType();
            chestType.name = chestJson.chestraritylist[i].name;
            chestType.lockSecond = chestJson.chestraritylist[i].locksecond;
            chestTypes.Add(chestType);
        }
        GetChestSlotInfos();
        DataLoader.instance.RemoveConfigAction(chestAction);
    }

    /// <summary>
    /// Fetches slot state (action 171). On "ok" it stores the slots, re-anchors the server clock,
    /// raises onChestInfoReceived, clears action 171, then hands the raw reply to callback. Errors
    /// are tagged "loading" in scene 0 and "JSON" elsewhere.
    /// </summary>
    public void GetChestSlotInfos(Action<string> callback = null)
    {
        SocketTCP.Instance.Listen(171, (int action, string response) =>
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                var receivedSlot = JsonConvert.DeserializeObject<FullSlot>(response);
                if (receivedSlot.status == "ok")
                {
                    fullSlot = receivedSlot;
                    // lastServerTime is reset only when "now" parses, so serverNow and
                    // lastServerTime always move as a pair.
                    if (GetServerTime(fullSlot.now, out serverNow))
                    {
                        lastServerTime = DateTime.Now;
                    }

                    if (onChestInfoReceived != null)
                    {
                        onChestInfoReceived();
                    }
                    DataLoader.instance.RemoveConfigAction(171);
                    if (callback != null)
                    {
                        callback(response);
                    }
                }
                else
                {
                    string subgroup = "loading";
                    if (SceneManager.GetActiveScene().buildIndex != 0)
                    {
                        subgroup = "JSON";
                    }
                    DataEventManager.Instance.SetDataEvent(DataEventType.ERROR,
                       new DataEventArgs() { extraInfo = new ErrorDataStruct() { Subgroup = subgroup, ActionNumber = "171", FunctionName = "ChestManager.GetChestSlotInfos", ErrorDetail = response } });
                }
            });
        }, true);
        SocketTCP.Instance.SendByte(171);
    }

    /// <summary>
    /// Reschedules local notifications from current slot state. Each active chest gets one at its
    /// remaining seconds, keyed by slot id. If nothing is active, there is a one-hour reminder when
    /// some slot is filled, or a one-day one when all are empty. The daily chest notice is always
    /// cancelled and rescheduled.
    /// </summary>
    public void HandleChestNotifications()
    {
        ActiveChestInfo[] activeChests = Instance.GetChestsOnSlots();

        int filledSlotCount = 0;
        bool isAnyChestActivate = false;
        for (int i = 0; i < activeChests.Length; i++)
        {
            if (activeChests[i] != null)
            {
                filledSlotCount++;
                if (activeChests[i].active)
                {
                    isAnyChestActivate = true;
                }
            }
        }

        // Example: slot 1 full and active with 2100 s left, slot 2 full but inactive: one unlock
        // notice at 2100 s for slot 1, and because a chest is active neither fallback below fires.
        for (int i = 0; i < activeChests.Length; i++)
        {
            if (activeChests[i] != null)
            {
                if (activeChests[i].active)
                {
                    int remainingSecond = activeChests[i].remainingSecond;
                    string chestNotificationMessage = "Your reward chest is ready, come and get your rewards!";
                    LocalNotificationManager.ScheduleNotification(LocalNotificationManager.NotificationKind.ChestRewardUnlocked, chestNotificationMessage, remainingSecond, activeChests[i].slotID);
                }
            }
        }
        if (filledSlotCount > 0 && !isAnyChestActivate)
        {
            int remainingSecond = 3600;
            string lockedChestNotificationMessage = "You have a reward chest waiting, come and activate it!";
            LocalNotificationManager.ScheduleNotification(LocalNotificationManager.NotificationKind.ChestRewardNotActivated, lockedChestNotificationMessage, remainingSecond, 0);
        }
        else if (filledSlotCount == 0 && !isAnyChestActivate)
        {
            int remainingSecond = 86400;
            string lockedChestNotificationMessage = "It is time to win rewards, Fun Race awaits!";
            LocalNotificationManager.ScheduleNotification(LocalNotificationManager.NotificationKind.AllSlotsEmpty, lockedChestNotificationMessage, remainingSecond, 0);
        }

        ActiveChestInfo freeChest = Instance.GetFreeChestInfo();

        int remainingSeconds = freeChest.remainingSecond;
        string notificationMessage = "Daily chest is ready to loot!";
        LocalNotificationManager.CancelAllNotificationsKind(LocalNotificationManager.NotificationKind.DailyChestIsReady);
        LocalNotificationManager.ScheduleNotification(LocalNotificationManager.NotificationKind.DailyChestIsReady, notificationMessage, remainingSeconds, 0);
    }

    /// <summary>
    /// Parses an ISO-style time, keeping any offset or "Z" through RoundtripKind. On failure it
    /// returns false, and date holds what TryParse left, DateTime.MinValue.
    /// </summary>
    private bool GetServerTime(string time, out DateTime date)
    {
        DateTime serverDateTime = DateTime.MaxValue;
        if (DateTime.TryParse(time, null, System.Globalization.DateTimeStyles.RoundtripKind, out serverDateTime))
        {
            date = serverDateTime;
            return true;
        }
        else
        {
            date = serverDateTime;
            return false;
        }
    }

    /// <summary>
    /// Index i holds slot id i+1 for ids 1 to 4. An entry is null when the slot is missing or its
    /// status is not "full".
    /// </summary>
    public ActiveChestInfo[] GetChestsOnSlots()
    {
        ActiveChestInfo[] activeChests = new ActiveChestInfo[4];

        for (int i = 0; i < 4; i++)
        {
            SlotInfo slotInfo = GetSlotByID(i + 1);
            if (slotInfo != null && slotInfo.status == "full")
            {
                ActiveChestInfo activeChest = new ActiveChestInfo();
                activeChest.slotID = i + 1;
                activeChest.enable = slotInfo.enable;
                activeChest.active = slotInfo.active;
                activeChest.chestType = GetChestTypeFromID(slotInfo.chestid);
                activeChest.remainingSecond = GetRemainingSecond(slotInfo.activatedtime, activeChest.chestType.lockSecond);
                activeChest.chestid = slotInfo.chestid;
                activeChests[i] = activeChest;
            }
            else
            {
                activeChests[i] = null;
            }
        }

        return activeChests;
    }

    /// <summary>
    /// True only if none of slots 1 to 4 is active or enabled; missing slots are ignored.
    /// </summary>
    public bool CanBeStartedForCountdown()
    {
        for (int i = 0; i < 4; i++)
        {
            SlotInfo slotInfo = GetSlotByID(i + 1);
            if (slotInfo != null)
            {
                if (slotInfo.active || slotInfo.enable)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// The free slot is reported as slot id 0; needs fullSlot to be loaded.
    /// </summary>
    public ActiveChestInfo GetFreeChestInfo()
    {
        ActiveChestInfo activeChest = new ActiveChestInfo();
        SlotInfo slotInfo = fullSlot.freeslot;

        activeChest.slotID = 0;
        activeChest.enable = slotInfo.enable;
        activeChest.active = slotInfo.active;
        activeChest.chestType = GetChestTypeFromID(slotInfo.chestid);
        activeChest.remainingSecond = GetRemainingSecond(slotInfo.activatedtime, activeChest.chestType.lockSecond);

        return activeChest;
    }

    /// <summary>
    /// Linear search that returns the first slot with this id, or null if the slot list is null or
    /// has no match.
    /// </summary>
    private SlotInfo GetSlotByID(int id)
    {
        if (fullSlot.gameslot == null)
        {
            return null;
        }
        for (int i = 0; i < fullSlot.gameslot.Count; i++)
        {
            if (fullSlot.gameslot[i].id == id)
            {
                return fullSlot.gameslot[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Two lookups: the chest entry gives rarity id and image, and the rarity entry gives name and
    /// lock seconds. An unknown chest id leaves rarityId at 0, so a rarity with id 0 is used if one
    /// exists, else name stays null and lockSecond 0.
    /// </summary>
    public ChestType GetChestTypeFromID(int id)
    {
        int rarityId = 0;
        ChestType chestType = new ChestType();
        for (int i = 0; i < chestJson.chestlist.Count; i++)
        {
            if (chestJson.chestlist[i].id == id)
            {
                rarityId = chestJson.chestlist[i].rarityid;
                chestType.imageName = chestJson.chestlist[i].imagename;
                break;
            }
        }
        // No break here, so a later duplicate rarity id overwrites an earlier one.
        for (int i = 0; i < chestJson.chestraritylist.Count; i++)
        {
            if (chestJson.chestraritylist[i].id == rarityId)
            {
                chestType.name = chestJson.chestraritylist[i].name;
                chestType.lockSecond = chestJson.chestraritylist[i].locksecond;
            }
        }
        return chestType;
    }

    /// <summary>
    /// Estimated server time = serverNow + (local now − lastServerTime). Example: lock 3600 s,
    /// activated 10:00:00, server "now" 10:20:00 received 5 min ago: estimate 10:25:00, elapsed
    /// 1500 s, result 2100. A result of zero or less means the lock time has passed.
    /// </summary>
    private int GetRemainingSecond(string activatedTime, int lockSecond)
    {
        DateTime date;
        GetServerTime(activatedTime, out date);
        DateTime serverDateTime = DateTime.MaxValue;

        TimeSpan timeBetweenRequests = DateTime.Now - lastServerTime;
        serverDateTime = serverNow.Add(timeBetweenRequests);

        int remainingSecond = lockSecond - (int)(serverDateTime - date).TotalSeconds;
        return remainingSecond;
    }

    /// <summary>
    /// Sends {"slotid":N} as action 172. On reply, the slot list is refetched first, so fullSlot is
    /// already updated when callback runs, and callback gets the activation reply, not the refetch
    /// reply.
    /// </summary>
    public void SendSlotActivate(int slotID, Action<string> callback)
    {
        string slotData = "{\"slotid\":" + slotID + "}";
        SocketTCP.Instance.Listen(172, (int action, string response) =>
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                GetChestSlotInfos((string res) =>
                {
                    if (callback != null)
                    {
                        ActiveChestInfo[] activeChests = Instance.GetChestsOnSlots();
                        callback(response);
                    }
                });
            });
        }, true);
        SocketTCP.Instance.SendJson(172, slotData);
    }

    /// <summary>
    /// Local change only, with no server call; the slot must exist or this throws.
    /// </summary>
    public void SetOpenedManually(int slotID)
    {
        GetSlotByID(slotID).enable = false;
        GetSlotByID(slotID).active = false;
    }

    /// <summary>
    /// Here callback runs before the refetch is requested, so fullSlot still holds the state from
    /// before the open when callback sees the reply.
    /// </summary>
    public void SendSlotOpen(int slotID, Action<string> callback)
    {
        string slotData = "{\"slotid\":" + slotID + "}";
        SocketTCP.Instance.Listen(173, (int action, string response) =>
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                if (callback != null)
                {
                    callback(response);
                }
                GetChestSlotInfos();
            });
        }, true);
        SocketTCP.Instance.SendJson(173, slotData);
    }

    public void SendSlotOpenWithDiamond(int slotID, Action<string> callback)
    {
        string slotData = "{\"slotid\":" + slotID + "}";
        SocketTCP.Instance.Listen(174, (int action, string response) =>
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                if (callback != null)
                {
                    callback(response);
                }
                GetChestSlotInfos();
            });
        }, true);
        SocketTCP.Instance.SendJson(174, slotData);
    }

    public void AddChestToSlot(int slotID, bool enable, DateTime activatedTime)
    {
        Dictionary<string, object> newSlot = new Dictionary<string, object>();
        newSlot.Add("slotid", slotID);
        // Integer Range excludes its maximum, so the chest id is 2, 3 or 4.
        int chestId = UnityEngine.Random.Range(2, 5);
        newSlot.Add("slot", chestId);
        newSlot.Add("enable", enable);
        newSlot.Add("active", enable);
        // Sent as UTC with the "K" specifier, which adds "Z", so GetServerTime reads it back as
        // UTC.
        newSlot.Add("activatedtime", activatedTime.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssK"));

        SocketTCP.Instance.Listen(800, (int action, string response) =>
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                // Success is judged by the substring "ok" anywhere in the reply; the slot list is
                // refetched only then.
                if (response.Contains("ok"))
                {
                    GetChestSlotInfos();
                }
            });
        }, false);
        SocketTCP.Instance.SendJson(800, JsonConvert.SerializeObject(newSlot));
    }
    #endregion

    #region BasicControls
    /// <summary>
    /// The last matching chest entry wins. Fixed placeholder strings come back when the id is not
    /// found or no config is loaded.
    /// </summary>
    public string GetChestImageName(int itemid)
    {
        string name = "Chest Name";
        if (chestJson != null)
        {
            for (var i = 0; i < chestJson.chestlist.Count; i++)
            {
                if (itemid == chestJson.chestlist[i].id)
                {
                    name = chestJson.chestlist[i].imagename;
                }
            }
        }
        else
        {
            name = "There is no chest name!!!";
        }

        return name;
    }

    public string GetChestName(int itemid)
    {
        string name = "Chest";
        if (chestJson != null)
        {
            for (var i = 0; i < chestJson.chestlist.Count; i++)
            {
                if (itemid == chestJson.chestlist[i].id)
                {
                    // Takes the first localized name whatever its language; an empty name list
                    // throws here.
                    name = chestJson.chestlist[i].name[0].name;
                }
            }
        }
        else
        {
            name = "There is no chest name!!!";
        }

        return name;
    }

    public int GetFreeChestId()
    {
        return fullSlot.freeslot.chestid;
    }

    /// <summary>
    /// Returns the last matching slot's chest id, or -1 after reporting to Crashlytics when no slot
    /// matches; throws if the slot list is null.
    /// </summary>
    public int GetChestIdBySlotId(int slotId)
    {
        int chestId = -1;
        for (int i = 0; i < fullSlot.gameslot.Count; i++)
        {
            if (fullSlot.gameslot[i].id == slotId)
            {
                chestId = fullSlot.gameslot[i].chestid;
            }
        }

        if (chestId == -1)
        {
            Crashlytics.RecordCustomException("ChestId = -1", "Chest Id can not be assigned", "ChestManager Line 628");
        }

        return chestId;
    }

    public List<ChestGeneralContent> GetChestGeneralContent()
    {
        return chestJson.chestcontent;
    }
    #endregion
}

[Serializable]
public class ActiveChestInfo
{
    public ChestType chestType;
    public int remainingSecond;
    public bool enable;
    public bool active;
    public int slotID;
    public int chestid;
}

[Serializable]
public class ChestJson
{
    public List<ChestJsonData> chestlist;
    public List<ChestInfo> chestraritylist;
    public List<ChestGeneralContent> chestcontent;
    public string status;
    public uint version;

    public ChestJson()
    {
        chestlist = new List<ChestJsonData>();
        chestraritylist = new List<ChestInfo>();
    }
}

[Serializable]
public class ChestJsonData
{
    public int id;
    public List<Name> name;
    public int price;
    public int rarityid;
    public string imagename;
    public int typeid;

    public ChestJsonData()
    {
        name = new List<Name>();
    }
}

[Serializable]
public class Name
{
    public string language;
    public string name;
}

[Serializable]
public class ChestInfo
{
    public int id;
    public int locksecond;
    public string name;
}

[Serializable]
public class ChestGeneralContent
{
    public int id;
    public List<Earning> content;
}

/// <summary>
/// Slot reply shape: status must be "ok" to be accepted, and "now" is the server time parsed by
/// GetServerTime.
/// </summary>
public class FullSlot
{
    public SlotInfo freeslot;
    public List<SlotInfo> gameslot;
    public string status;
    public string now;

    public FullSlot()
    {
        gameslot = new List<SlotInfo>();
    }
}

/// <summary>
/// A status of "full" marks an occupied slot; activatedtime is a time string read by GetServerTime.
/// </summary>
public class SlotInfo
{
    public string activatedtime;
    public bool active;
    public int chestid;
    public bool enable;
    public string status;
    public int id;
}

[Serializable]
public class ChestReward
{
    public int diamond;
    public string status;
    public List<Earning> earn = new List<Earning>();

    public ChestReward()
    {
        earn = new List<Earning>();
    }
}

[Serializable]
public class Earning
{
    public int Count;
    public int Type;
    public int Value;
}

/// <summary>
/// Pairs a version number kept in PlayerPrefs with a JSON text file under persistentDataPath.
/// </summary>
public class ConfigController
{
    private string configKey;
    private string path;

    public ConfigController(string configKey, string fileName)
    {
        this.configKey = configKey;
        path = Application.persistentDataPath + "/" + fileName;
    }

    /// <summary>
    /// Stored as a string; a missing or unparsable value reads as 0, which differs from a real
    /// server version and so forces a fetch.
    /// </summary>
    public uint configVersion
    {
        get
        {
            uint version;
            if (uint.TryParse(PlayerPrefs.GetString(configKey, "0"), out version))
            {
                return version;
            }
            return 0u;
        }
        set
        {
            PlayerPrefs.SetString(configKey, value.ToString());
        }
    }

    public void SaveConfig(string json)
    {
        if (!File.Exists(path))
        {
            File.Create(path).Dispose();
        }
        File.WriteAllText(path, json);
    }

    /// <summary>
    /// Returns an empty string when the file does not exist.
    /// </summary>
    public string LoadConfig()
    {
        string json = string.Empty;
        if (File.Exists(path))
        {
            json = File.ReadAllText(path);
        }
        return json;
    }
}
