/*
 * Turns game events raised through DataEventManager into analytics records and sends them with
 * UserDataManager.Instance.SendDataEventToRemote. The constructor subscribes one handler that
 * switches on the event type. Some cases only update the shared dataEvent profile (currency,
 * ratings, character, session). Some gather race facts in raceDataContainer. The rest build and
 * send one or more records at once. Every send starts from GetCloneDataEvent, so a record carries
 * the profile values set by earlier events plus the cached appVersion, before Group, SubGroup and
 * property slots are filled; DeConstruct detaches the handler.
 */
using System.Collections.Generic;
using UnityEngine;
using FunRaceHelpers;

public class DataCollector
{
    //Fields
    private UserDataEvent dataEvent;
    /// <summary>
    /// Gathers facts about the race in progress until SendRaceData turns it into a record and
    /// replaces it with a fresh container.
    /// </summary>
    private RaceTypeDataContainer raceDataContainer;
    /// <summary>
    /// The race container SendRaceData sent last; SendEndRaceClickData reads its SubGroup and first
    /// property, and it stays null until the first race record is sent.
    /// </summary>
    private RaceTypeDataContainer lastRaceDataContainer;
    private RewardTypeDataContainer rewardTypeDataContainer;
    /// <summary>
    /// Replaced by GAME_DATA_SETTED; MATCH_COMPLETED reads its gameid, so until that event arrives
    /// the constructor's default instance is used.
    /// </summary>
    private GameData gameData;
    /// <summary>
    /// Replaced by GAME_CONNECTION_INFO_SETTED; supplies mode and map to the race container and the
    /// mode name to end-game reward records.
    /// </summary>
    private GameConnectionInfo gameConnectionInfo;

    /// <summary>
    /// Last sign-in payload; the setters called from the SIGN_IN case all read its Result.
    /// </summary>
    private DataTemplates.LoginDataTemplate signInData;
    /// <summary>
    /// Login request fields as a key/value map; SetDevice reads its "devicetype" entry.
    /// </summary>
    private Dictionary<string, object> sendedLoginData;

    /// <summary>
    /// Running averages of reported latencies: each update halves the sum of the old value and the
    /// new sample. menuLatency is never reset here, while raceLatency goes back to 0 after each
    /// race record.
    /// </summary>
    private float menuLatency;
    private float raceLatency;
    /// <summary>
    /// Text attached once to the next login record, then cleared.
    /// </summary>
    private string loginNotificationMessage;
    /// <summary>
    /// App version parsed in APP_VERSION_SETTED; GetCloneDataEvent writes it into every record, and
    /// SendSignUpDataEvent sets it again explicitly.
    /// </summary>
    private int appVersion;

    /// <summary>
    /// Subscribes to the static DataEventManager event and creates default objects, so handler
    /// cases can read fields before any setter event arrives. The static event holds a reference to
    /// this instance until DeConstruct runs.
    /// </summary>
    public DataCollector()
    {
        DataEventManager.OnDataEventSetted += DataEventManager_OnDataEventSetted;
        raceDataContainer = new RaceTypeDataContainer();
        rewardTypeDataContainer = new RewardTypeDataContainer();
        dataEvent = new UserDataEvent();
        gameData = new GameData();
        signInData = new DataTemplates.LoginDataTemplate();
        sendedLoginData = new Dictionary<string, object>();
        gameConnectionInfo = new GameConnectionInfo();
        // Starts as an empty string rather than null, so SendLoginData can call Trim on it without
        // a null check.
        loginNotificationMessage = string.Empty;
    }

    /// <summary>
    /// Detaches the handler; without this call a discarded collector keeps receiving events and
    /// sending records alongside any newer instance.
    /// </summary>
    public void DeConstruct()
    {
        DataEventManager.OnDataEventSetted -= DataEventManager_OnDataEventSetted;
    }

    //Event Method
    //Its handles and coorporate all valid events
    void DataEventManager_OnDataEventSetted(DataEventType dataEventType, DataEventArgs eventArgs)
    {
        // Each case either updates stored state (dataEvent, raceDataContainer, gameData,
        // latencies) or builds and sends records right away; event types not listed reach default
        // and are ignored. A hard cast of extraInfo throws InvalidCastException on a wrong type,
        // while an as cast yields null that fails later inside the Send method.
        switch (dataEventType)
        {
            case DataEventType.USER_START_DATE_SETTED:
                dataEvent.UserStartDate = eventArgs.StringValue;
                break;

            case DataEventType.COUNTRY_SETTED:
                dataEvent.Country = eventArgs.StringValue;
                break;

            case DataEventType.SERVER_SETTED:
                dataEvent.Server = eventArgs.StringValue;
                break;

            case DataEventType.DEVICE_SETTED:
                dataEvent.Device = eventArgs.IntegerValue;
                break;

            case DataEventType.APP_VERSION_SETTED:
                // The raw version string is normalized by SystemHelpers.GetFixedAppVersion and
                // cached in appVersion, because GetCloneDataEvent writes that field into every
                // record.
                appVersion = SystemHelpers.GetFixedAppVersion(eventArgs.StringValue);
                dataEvent.AppVersion = appVersion;
                break;

            case DataEventType.GOLD_COUNT_SETTED:
                dataEvent.Gold = eventArgs.IntegerValue;
                break;

            case DataEventType.DIAMOND_COUNT_SETTED:
                dataEvent.Diamond = eventArgs.IntegerValue;
                break;

            case DataEventType.SHOE_COUNT_SETTED:
                dataEvent.Shoe = eventArgs.IntegerValue;
                break;

            case DataEventType.WHEEL_COUNT_SETTED:
                dataEvent.Wheel = eventArgs.IntegerValue;
                break;

            case DataEventType.HOOK_COUNT_SETTED:
                dataEvent.Hook = eventArgs.IntegerValue;
                break;

            case DataEventType.CHARACTER_ID_SETTED:
                // Ignores the event arguments and reads both character id and level from
                // UserManager, so the event is only useful once UserManager holds the new
                // character.
                SetUserCharacterData();
                break;

            case DataEventType.CHARACTER_LEVEL_SETTED:
                dataEvent.CharacterLevel = eventArgs.IntegerValue;
                break;

            case DataEventType.RUN_SECRET_ELO_SETTED:
                dataEvent.SeloRun = (eventArgs.IntegerValue);
                break;

            case DataEventType.ROPE_SECRET_ELO_SETTED:
                dataEvent.SeloRope = (eventArgs.IntegerValue);
                break;

            case DataEventType.CAR_SECRET_ELO_SETTED:
                dataEvent.SeloCar = (eventArgs.IntegerValue);
                break;

            case DataEventType.PLAYER_RATING_SETTED:
                dataEvent.PlayerRating = eventArgs.IntegerValue;
                break;

            case DataEventType.AB_GROUP_SETTED:
                dataEvent.ABGroup = eventArgs.IntegerValue;
                break;
            case DataEventType.RACE_RESULT_SETTED:
                // Writes the result string into the shared Group field; every Send method sets its
                // own Group after GetCloneDataEvent.
                dataEvent.Group = eventArgs.StringValue;
                break;

            // Accepted with no action; GDPR_CONTENT_SETTED below is handled the same way.
            case DataEventType.REWARD_SETTED:
                break;

            case DataEventType.CHARACTER_UNLOCKED:
                // extraInfo must be a List<int>; with as, any other type gives null and
                // SendUnlockedCharacterData throws when reading Count.
                List<int> unlockedCharacterIds = eventArgs.extraInfo as List<int>;
                SendUnlockedCharacterData(unlockedCharacterIds);
                break;

            case DataEventType.CHARACTER_UPGRADED:
                SendUpgradeCharacterData(eventArgs);
                break;

            case DataEventType.SIGN_UP:
                SendSignUpDataEvent();
                break;

            case DataEventType.GDPR_CONTENT_SETTED:
                break;

            case DataEventType.TUTORIAL_MODULE_COMPLATE:
                string tutorialModuleName = eventArgs.StringValue;
                SendTutorialModuleComplate(tutorialModuleName);
                break;

            case DataEventType.CLICK:
                string menuName = eventArgs.StringValue;
                SendClickData(menuName);
                break;

            case DataEventType.END_RACE_CLICK:
                string clickName = eventArgs.StringValue;
                SendEndRaceClickData(clickName);
                break;

            case DataEventType.CHEST_PURCHASE:
                SendChestPurchase(eventArgs);
                break;

            case DataEventType.CHEST_PURCHASED_FROM_STORE:
                SendPurchasedChestOpen(eventArgs);
                break;

            case DataEventType.PURCHASE_VIA_DIAMOND:
                SendPurchaseViaDiamondData(eventArgs);
                break;

            // Hard casts: a payload of another type throws InvalidCastException here instead of
            // storing null.
            case DataEventType.GAME_DATA_SETTED:
                gameData = (GameData)eventArgs.extraInfo;
                break;

            case DataEventType.GAME_CONNECTION_INFO_SETTED:
                gameConnectionInfo = (GameConnectionInfo)(eventArgs.extraInfo);
                break;

            case DataEventType.MATCH_COMPLETED:
                // Race type and match id both come from gameData.gameid, while mode and map come
                // from the connection info. GAME_DATA_SETTED and GAME_CONNECTION_INFO_SETTED must
                // arrive before this case for the race record to carry their values.
                raceDataContainer.SetRaceType(gameData.gameid);
                raceDataContainer.SetMatchId(gameData.gameid);
                raceDataContainer.SetModeName(gameConnectionInfo.gametype);
                raceDataContainer.SetMapId(gameConnectionInfo.gamemap);
                break;

            case DataEventType.SIGN_IN:
                // signInData must be assigned before the setters run, because each of them reads
                // signInData.Result.
                signInData = (DataTemplates.LoginDataTemplate)eventArgs.extraInfo;
                SetUserStartDate();
                SetCountry();
                SetSessionId(signInData.Result.SessionId);
                SetUserSignData();
                break;

            case DataEventType.LOGIN_INFO_SENDED:
                // The as cast yields null for any non-dictionary payload, and SetDevice then
                // throws when indexing it.
                sendedLoginData = eventArgs.extraInfo as Dictionary<string, object>;
                SetDevice();
                break;

            case DataEventType.LOGIN:
                // Only an IntegerValue of exactly 1 sends the login record; any other value leaves
                // it unsent.
                if (eventArgs.IntegerValue == 1)
                {
                    SendLoginData();
                }
                break;

            case DataEventType.LOGIN_NOTIFICATION:
                // Stored, not sent; SendLoginData attaches it to the next login record.
                loginNotificationMessage = eventArgs.StringValue;
                break;

            case DataEventType.LOADING_ENDED:
                SendLoadingFinishData();
                break;
            case DataEventType.USER_INFO_SETTED:
                // Refreshes character, currency and rating fields on dataEvent from UserManager,
                // overwriting values set earlier by the individual *_SETTED cases or by sign-in.
                SetUserCharacterData();
                SetUserCurrencyData();
                SetUserRatingData();
                break;

            case DataEventType.FINISH_GAME:
                // Final ranking and in-race user info are filled in before SendRaceData, which
                // reads raceDataContainer and then replaces it.
                raceDataContainer.SetPlayerEndRaceRanking();
                raceDataContainer.SetUserInfoInRace();
                SendRaceData();
                break;

            case DataEventType.RANKING_CHANGED:
                raceDataContainer.SetRankChangeCount();
                break;

            case DataEventType.PLAYER_HAS_FIRST_PLACE:
                raceDataContainer.SetPlayerHasFirstRank();
                break;

            case DataEventType.FINISH_TYPE_SETTED:
                // Stores the finish type without sending; a later FINISH_GAME sends it with the
                // race record.
                raceDataContainer.SetFinishType(eventArgs.StringValue);
                break;

            case DataEventType.PLAYER_KICKED:
                // Records the kick reason as the finish type and sends at once, so this race
                // record goes out without the end ranking and in-race user info that FINISH_GAME
                // adds.
                raceDataContainer.SetFinishType(eventArgs.StringValue);
                SendRaceData();
                break;

            case DataEventType.END_GAME_REWARD_SETTED:
                // The mode name from the current connection info goes to the creator with the
                // reward list; SendRewardData then sends one record per returned container.
                List<RewardItem> rewardList = (eventArgs.extraInfo as List<RewardItem>);
                EndGameRewardDataCreator endGameCreator = new EndGameRewardDataCreator(rewardList, gameConnectionInfo.gametype.ToString());
                List<RewardTypeDataContainer> endGameRewardDataContainerList = endGameCreator.GetRewardTypeData();
                SendRewardData(endGameRewardDataContainerList);
                break;

            case DataEventType.DAILY_MISSION_REWARD_SETTED:
                ChestReward chestReward = (eventArgs.extraInfo as ChestReward);
                DailyMissionRewardDataCreator dailyMissionCreator = new DailyMissionRewardDataCreator(chestReward, eventArgs.IntegerValue);
                List<RewardTypeDataContainer> dailyMissionRewardContainerList = dailyMissionCreator.GetRewardTypeData();
                SendRewardData(dailyMissionRewardContainerList);
                break;

            case DataEventType.CHEST_EARNED_FROM_MISSION:
                // extraInfo must be an int[] with at least two entries: index 0 is the chest id
                // and index 1 the mission id. Example: {7, 3} gives Property1Name "7" and
                // Property2Value "3", with Property1Value fixed at "1".
                int[] chestIdAndMissionId = (eventArgs.extraInfo as int[]);
                RewardTypeDataContainer chestRewardInfo = new RewardTypeDataContainer(){
                    Group = "reward", 
                    SubGroup = "dailyMission",
                    Property1Type = "chest", 
                    Property1Name = chestIdAndMissionId[0].ToString(),
                    Property1Value = "1",
                    Property2Type = "dailyMission",
                    Property2Value = chestIdAndMissionId[1].ToString()
                };
                SendGainedChestData(chestRewardInfo);
                break;

            case DataEventType.REWARD_EARNED_FROM_CHEST_OPEN:
                ChestReward reward = (eventArgs.extraInfo as ChestReward);
                // The same IntegerValue goes to both creators, as an int for rewards and as text
                // for the cards; reward records are sent before card records.
                ChestRewardDataCreator chestCreator = new ChestRewardDataCreator(reward, eventArgs.IntegerValue, eventArgs.StringValue);
                List<RewardTypeDataContainer> chestRewardDataContainerList = chestCreator.GetRewardTypeData();

                ChestCardsDataCreator chestCardsCreator = new ChestCardsDataCreator(reward, eventArgs.IntegerValue.ToString());
                List<ChestCardDataEventContainer> chestCardsDatas = chestCardsCreator.GetChestCardsTypeDatas();

                SendRewardData(chestRewardDataContainerList);
                SendChestCardsData(chestCardsDatas);
                break;

            case DataEventType.CHEST_OPENED:
                SendChestOpenData(eventArgs.IntegerValue);
                break;

            case DataEventType.CHEST_OPENED_WITH_DIAMOND:
                SendChestOpenWithDiamondData(eventArgs.IntegerValue, eventArgs.StringValue);
                break;

            case DataEventType.REWARD_EARNED_FROM_MARKET:
                ChestReward marketReward = (eventArgs.extraInfo as ChestReward);
                MarketRewardCreator marketRewardCreator = new MarketRewardCreator(marketReward, eventArgs.IntegerValue);
                List<DataEventDataContainer> marketDatas = marketRewardCreator.GetRewardTypeDatas();
                SendMarketRewardData(marketDatas);
                break;

            case DataEventType.IN_APP_PURCHASE:
                // These three IAP cases read name.android, id and purchase.amount from the bundle,
                // so a null or mistyped payload throws inside the Send method.
                MarketDataTemplate.Bundleproduct purchasedBundle = (eventArgs.extraInfo as MarketDataTemplate.Bundleproduct);
                SendInAppPurchaseData(purchasedBundle);
                break;

            case DataEventType.IAP_CHECKOUT:
                MarketDataTemplate.Bundleproduct checkOut = eventArgs.extraInfo as MarketDataTemplate.Bundleproduct;
                SendInAppPurchaseCheckOut(checkOut);
                break;

            case DataEventType.IAP_CANCELLED:
                MarketDataTemplate.Bundleproduct purchaseInfo = eventArgs.extraInfo as MarketDataTemplate.Bundleproduct;
                SendInAppPurchaseCancelled(purchaseInfo, eventArgs.StringValue);
                break;

            case DataEventType.MATCH_MAKING_START_REAL:
                SendMatchMakingStartReal();
                break;

            case DataEventType.MATCH_MAKING_START_ROBOT:
                SendMatchMakingStartBot();
                break;

            case DataEventType.MATCH_MAKING_CANCEL:
                SendMatchMakingCancel();
                break;

            case DataEventType.MATCH_MAKING_SUCCEED_REAL:
                // extraInfo must hold a boxed double; a boxed float or int makes this unboxing
                // cast throw InvalidCastException.
                SendMatchMakingSucceed((double)eventArgs.extraInfo);
                break;

            case DataEventType.MATCH_MAKING_FAILED_REAL:
                SendMatchMakingFailed(eventArgs.IntegerValue);
                break;

            case DataEventType.IAP_ERROR:
                SendIAPErrorData(eventArgs);
                break;

            case DataEventType.ERROR:
                SendErrorData(eventArgs.extraInfo as ErrorDataStruct);
                break;

            case DataEventType.MENU_LATENCY_UPDATE:
                // Running average in which the newest sample weighs half; extraInfo must be a
                // boxed float. Example starting from 0: samples 40 then 60 give (0+40)/2 = 20,
                // then (20+60)/2 = 40.
                menuLatency = (menuLatency + (float)eventArgs.extraInfo) / 2.0f;
                break;

            case DataEventType.RACE_LATENCY_UPDATE:
                // Same averaging for the race; SendRaceData writes the result into the race record
                // and resets it to 0.
                raceLatency = (raceLatency + (float)eventArgs.extraInfo) / 2.0f;
                break;

            case DataEventType.SOCIAL_INVITE:
                SendSocialInvite();
                break;

            case DataEventType.FROM_SOCIAL_INVITE:
                SendFromSocialInvite();
                break;

            default:
                break;
        }
    }

    private void SetSessionId(int sessionId)
    {
        dataEvent.SessionId = sessionId;
    }

    private void SetUserSignData()
    {
        // Copies character and rating values from the sign-in payload; a later USER_INFO_SETTED
        // overwrites the same fields from UserManager.
        dataEvent.CharacterId = signInData.Result.Data.Characterid;
        dataEvent.CharacterLevel = signInData.Result.Data.CharacterLevel;

        dataEvent.PlayerRating = signInData.Result.Data.Elos.Rating;
        dataEvent.SeloRun = signInData.Result.Data.Selo.Run;
        dataEvent.SeloRope = signInData.Result.Data.Selo.Rope;
        dataEvent.SeloCar = signInData.Result.Data.Selo.Car;
    }

    private void SetUserStartDate()
    {
        dataEvent.UserStartDate = signInData.Result.Startdate;
    }

    private void SetCountry()
    {
        dataEvent.Country = signInData.Result.Country;
    }

    private void SetDevice()
    {
        // Convert.ToInt32 accepts a boxed number or numeric text; a missing "devicetype" key makes
        // the Dictionary indexer throw KeyNotFoundException.
        dataEvent.Device = System.Convert.ToInt32(sendedLoginData["devicetype"]);
    }

    private void SetAppVersion()
    {
        // Writes only dataEvent, while GetCloneDataEvent takes the version for each record from
        // the appVersion field.
        dataEvent.AppVersion = System.Convert.ToInt32(sendedLoginData["appVersion"]);
    }

    private void SetUserCharacterData()
    {
        // Pulls live values from the UserManager singleton rather than from event arguments; the
        // two methods below do the same for currency and ratings.
        dataEvent.CharacterId = UserManager.Instance.GetCharacterID();
        dataEvent.CharacterLevel = UserManager.Instance.GetCharacterLevel();
    }

    private void SetUserCurrencyData()
    {
        dataEvent.Gold = UserManager.Instance.GetGoldCount();
        dataEvent.Diamond = UserManager.Instance.GetDiamondCount();
        dataEvent.Wheel = UserManager.Instance.GetWheelTokenCount();
        dataEvent.Hook = UserManager.Instance.GetHookTokenCount();
        dataEvent.Shoe = UserManager.Instance.GetShoeTokenCount();
    }

    private void SetUserRatingData()
    {
        dataEvent.PlayerRating = UserManager.Instance.GetPlayerRating();
        dataEvent.SeloRun = UserManager.Instance.GetRunRating();
        dataEvent.SeloRope = UserManager.Instance.GetRopeRating();
        dataEvent.SeloCar = UserManager.Instance.GetCarRating();
    }

    private void SendLoginData()
    {                
        UserDataEvent clonedDataEvent = GetCloneDataEvent();

        // Login records report -1 for every currency instead of the stored balances.
        clonedDataEvent.Group = "login";
        clonedDataEvent.Gold = -1;
        clonedDataEvent.Diamond = -1;
        clonedDataEvent.Shoe = -1;
        clonedDataEvent.Wheel = -1;
        clonedDataEvent.Hook = -1;

        // Trimmed first, so a whitespace-only message counts as empty. A non-empty message is
        // attached and then cleared, so each notification goes out with one login record only.
        loginNotificationMessage = loginNotificationMessage.Trim();
        if (!string.IsNullOrEmpty(loginNotificationMessage)){
            clonedDataEvent.Property1Type = "notification";
            clonedDataEvent.Property1Value = loginNotificationMessage;
            loginNotificationMessage = string.Empty;
        }

        UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
    }

    private void SendLoadingFinishData()
    {
        UserDataEvent clonedDataEvent = GetCloneDataEvent();
        clonedDataEvent.Group = "loading";
        clonedDataEvent.SubGroup = "finish";

        UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
    }

    private void SendRaceData()
    {
        // The record is built from the current container before that container is saved as
        // lastRaceDataContainer and replaced, so the next race starts empty and end-race clicks
        // still see this race.
        UserDataEvent raceDataEvent = GenerateRaceData();
        lastRaceDataContainer = raceDataContainer;
        raceDataContainer = new RaceTypeDataContainer();

        // Property3Type carries race latency with two decimals, e.g. 12.3456 becomes "12.35";
        // ToString uses the current culture, so the separator may be a comma. The reset makes each
        // race report only samples since the previous race record.
        raceDataEvent.Property3Type = raceLatency.ToString("0.00");
        raceLatency = 0.0f;
        UserDataManager.Instance.SendDataEventToRemote(raceDataEvent);
    }
    private UserDataEvent GenerateRaceData()
    {
        // Copies the container's slots into the record except Property2Name and Property3Type;
        // SendRaceData fills Property3Type.
        UserDataEvent raceDataEvent = GetCloneDataEvent();

        raceDataEvent.Group = raceDataContainer.Group;
        raceDataEvent.SubGroup = raceDataContainer.SubGroup;
        raceDataEvent.Property1Type = raceDataContainer.Property1Type;
        raceDataEvent.Property1Name = raceDataContainer.Property1Name;
        raceDataEvent.Property1Value = raceDataContainer.Property1Value;
        raceDataEvent.Property2Type = raceDataContainer.Property2Type;
        raceDataEvent.Property2Value = raceDataContainer.Property2Value;
        raceDataEvent.Property3Name = raceDataContainer.Property3Name;
        raceDataEvent.Property3Value = raceDataContainer.Property3Value;
        raceDataEvent.Property4Type = raceDataContainer.Property4Type;
        // Property4Name is shifted down by one when it parses as an int: "3" becomes "2" and "1"
        // becomes "0". Null or non-numeric text leaves TryParse's 0, which is sent as "0".
        int containerRank = 0;
        if (int.TryParse(raceDataContainer.Property4Name, out containerRank))
        {
            containerRank--;
        }
        raceDataEvent.Property4Name = containerRank.ToString();
        raceDataEvent.Property4Value = raceDataContainer.Property4Value;
        return raceDataEvent;
    }

    private void SendRewardData(List<RewardTypeDataContainer> rewardDataContainerList)
    {
        // Starts a new record from GetCloneDataEvent for each container and copies Group, SubGroup
        // and the first two property slots; an empty list sends nothing, a null list throws.
        for (int i = 0; i < rewardDataContainerList.Count; ++i)
        {
            UserDataEvent rewardDataEvent = GetCloneDataEvent();
            rewardDataEvent.Group = rewardDataContainerList[i].Group;
            rewardDataEvent.SubGroup = rewardDataContainerList[i].SubGroup;
            rewardDataEvent.Property1Type = rewardDataContainerList[i].Property1Type;
            rewardDataEvent.Property1Name = rewardDataContainerList[i].Property1Name;
            rewardDataEvent.Property1Value = rewardDataContainerList[i].Property1Value;
            rewardDataEvent.Property2Type = rewardDataContainerList[i].Property2Type;
            rewardDataEvent.Property2Name = rewardDataContainerList[i].Property2Name;
            rewardDataEvent.Property2Value = rewardDataContainerList[i].Property2Value;
            UserDataManager.Instance.SendDataEventToRemote(rewardDataEvent);
        }
    }


    private void SendGainedChestData(RewardTypeDataContainer chestRewardDataContainer)
    {
        // Sends the single chest container built in the CHEST_EARNED_FROM_MISSION case, copying
        // the same slots as SendRewardData.
        UserDataEvent chestDataEvent = GetCloneDataEvent();
        chestDataEvent.Group = chestRewardDataContainer.Group;
        chestDataEvent.SubGroup = chestRewardDataContainer.SubGroup;
        chestDataEvent.Property1Type = chestRewardDataContainer.Property1Type;
        chestDataEvent.Property1Name = chestRewardDataContainer.Property1Name;
        chestDataEvent.Property1Value = chestRewardDataContainer.Property1Value;
        chestDataEvent.Property2Type = chestRewardDataContainer.Property2Type;
        chestDataEvent.Property2Name = chestRewardDataContainer.Property2Name;
        chestDataEvent.Property2Value = chestRewardDataContainer.Property2Value;
        UserDataManager.Instance.SendDataEventToRemote(chestDataEvent);
    }

    private void SendUnlockedCharacterData(List<int> unlockedCharacterIds)
    {
        UserDataEvent clonedDataEvent = GetCloneDataEvent();
        clonedDataEvent.Group = "unlockChar";

        //SubGroup
        for (int i = 0; i < unlockedCharacterIds.Count; i++)
        {
            clonedDataEvent.SubGroup = unlockedCharacterIds[i].ToString();
            UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
        }
    }

    private void SendUpgradeCharacterData(DataEventArgs eventArgs)
    {
        UserDataEvent clonedDataEvent = GetCloneDataEvent();
        // extraInfo must be an int[] with at least five entries in the order level, shoe, hook,
        // wheel, gold; costs are negated to show spending. One record goes out per positive cost,
        // in the order shoe, wheel, hook, gold. Example: {4, 10, 0, 0, 200} sends ShoeToken "-10"
        // and gold "-200", and zero costs send nothing.
        int[] data = (eventArgs.extraInfo as int[]);

        int characterID = eventArgs.IntegerValue;
        int characterLevel = data[0];
        int shoe = data[1] * (-1);
        int hook = data[2] * (-1);
        int wheel = data[3] * (-1);
        int gold = data[4] * (-1);

        clonedDataEvent.Group = "upgradeChar";
        clonedDataEvent.SubGroup = characterID.ToString();
        clonedDataEvent.Property1Type = "update";
        clonedDataEvent.Property2Name = "characterLevel";
        clonedDataEvent.Property2Value = characterLevel.ToString();
        // The level is updated only when the upgraded character is the one held in the profile;
        // otherwise the record keeps that character's level.
        if (clonedDataEvent.CharacterId == characterID)
        {
            clonedDataEvent.CharacterLevel = characterLevel;
        }

        if (shoe < 0)
        {
            clonedDataEvent.Property1Name = "ShoeToken";
            clonedDataEvent.Property1Value = shoe.ToString();
            UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
        }
        
        if (wheel < 0)
        {
            clonedDataEvent.Property1Name = "WheelToken";
            clonedDataEvent.Property1Value = wheel.ToString();
            UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
        }

        if (hook < 0)
        {
            clonedDataEvent.Property1Name = "HookToken";
            clonedDataEvent.Property1Value = hook.ToString();
            UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
        }
        
        if (gold < 0)
        {
            clonedDataEvent.Property1Name = "gold";
            clonedDataEvent.Property1Value = gold.ToString();
            UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
        }
    }

    private void SendSocialInvite()
    {
        UserDataEvent clonedDataEvent = GetCloneDataEvent();
        clonedDataEvent.Group = "socialInvite";
        clonedDataEvent.SubGroup = "6";
        UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
    }

    private void SendFromSocialInvite()
    {
        UserDataEvent clonedDataEvent = GetCloneDataEvent();
        clonedDataEvent.Group = "fromInvite";

        UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
    }

    private void SendChestOpenData(int chestId)
    {
        UserDataEvent clonedDataEvent = GetCloneDataEvent();

        // chestOpen records tell free, diamond ("update" plus the price text) and store opening
        // apart by Property1Type.
        clonedDataEvent.Group = "chestOpen";
        clonedDataEvent.SubGroup = chestId.ToString();
        clonedDataEvent.Property1Type = "free";

        UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
    }

    private void SendChestOpenWithDiamondData(int chestId, string price)
    {
        UserDataEvent clonedDataEvent = GetCloneDataEvent();

        clonedDataEvent.Group = "chestOpen";
        clonedDataEvent.SubGroup = chestId.ToString();
        clonedDataEvent.Property1Type = "update";
        clonedDataEvent.Property1Name = "diamond";
        clonedDataEvent.Property1Value = price;

        UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
    }

    private void SendChestCardsData(List<ChestCardDataEventContainer> earnedCharacterCardList)
    {
        // One record is created before the loop, and each card overwrites only the listed fields;
        // Property1Name, Property2Type, Property3Type and Property4Type keep what
        // GetCloneDataEvent gave them.
        UserDataEvent clonedDataEvent = GetCloneDataEvent();

        for (int i = 0; i < earnedCharacterCardList.Count; ++i)
        {
            clonedDataEvent.Group = earnedCharacterCardList[i].Group;
            clonedDataEvent.SubGroup = earnedCharacterCardList[i].SubGroup;
            clonedDataEvent.Property1Type = earnedCharacterCardList[i].Property1Type;
            clonedDataEvent.Property1Value = earnedCharacterCardList[i].Property1Value;
            clonedDataEvent.Property2Name = earnedCharacterCardList[i].Property2Name;
            clonedDataEvent.Property2Value = earnedCharacterCardList[i].Property2Value;
            clonedDataEvent.Property3Name = earnedCharacterCardList[i].Property3Name;
            clonedDataEvent.Property3Value = earnedCharacterCardList[i].Property3Value;
            clonedDataEvent.Property4Name = earnedCharacterCardList[i].Property4Name;
            clonedDataEvent.Property4Value = earnedCharacterCardList[i].Property4Value;
            UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
        }
    }

    private void SendSignUpDataEvent()
    {
        UserDataEvent clonedDataEvent = GetCloneDataEvent();

        // Every numeric profile field is set to -1 and the start date to a constant. Device comes
        // from SystemHelpers.GetDeviceType rather than dataEvent, while fields not set here, such
        // as Country and Server, still come from dataEvent.
        clonedDataEvent.Group = "signUp";
        clonedDataEvent.UserStartDate = "1970-01-01";
        clonedDataEvent.Device = SystemHelpers.GetDeviceType();
        clonedDataEvent.AppVersion = appVersion;
        clonedDataEvent.Gold = -1;
        clonedDataEvent.Diamond = -1;
        clonedDataEvent.Shoe = -1;
        clonedDataEvent.Wheel = -1;
        clonedDataEvent.Hook = -1;
        clonedDataEvent.SessionId = -1;
        clonedDataEvent.SeloRun = -1;
        clonedDataEvent.SeloCar = -1;
        clonedDataEvent.SeloRope = -1;
        clonedDataEvent.PlayerRating = -1;
        clonedDataEvent.CharacterId = -1;
        clonedDataEvent.CharacterLevel = -1;
        clonedDataEvent.ABGroup = -1;

        UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
    }

    private void SendEndRaceClickData(string clickName)
    {
        UserDataEvent clonedDataEvent = GetCloneDataEvent();
        clonedDataEvent.Group = "endRaceClick";
        // Needs lastRaceDataContainer, which SendRaceData sets; before the first race record it is
        // null and this line throws.
        clonedDataEvent.SubGroup = lastRaceDataContainer.SubGroup;
        clonedDataEvent.Property1Type = clickName;
        clonedDataEvent.Property1Name = lastRaceDataContainer.Property1Type;
        clonedDataEvent.Property1Value = lastRaceDataContainer.Property1Name;

        // An empty click name sends nothing, and a null one throws on Equals.
        if (!clickName.Equals(string.Empty))
        {
            UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
        }

    }
    private void SendTutorialModuleComplate(string moduleName)
    {
        UserDataEvent clonedDataEvent = GetCloneDataEvent();
        clonedDataEvent.Group = "tutorial";
        clonedDataEvent.SubGroup = moduleName;

        // Empty module names are skipped; SendClickData applies the same check to menu names.
        if (!moduleName.Equals(string.Empty))
        {
            UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
        }
    }

    private void SendClickData(string menuName)
    {
        UserDataEvent clonedDataEvent = GetCloneDataEvent();
        clonedDataEvent.Group = "click";
        clonedDataEvent.SubGroup = menuName;

        if (!menuName.Equals(string.Empty))
        {
            UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
        } 
    }

    private void SendMarketRewardData(List<DataEventDataContainer> marketData)
    {
        // As in SendChestCardsData, one record is reused across the loop; only Property2Type,
        // Property3Type and Property4Type stay as GetCloneDataEvent set them.
        UserDataEvent clonedDataEvent = GetCloneDataEvent();

        for (int i = 0; i < marketData.Count; i++)
        {
            clonedDataEvent.Group = marketData[i].Group;
            clonedDataEvent.SubGroup = marketData[i].SubGroup;
            clonedDataEvent.Property1Type = marketData[i].Property1Type;
            clonedDataEvent.Property1Value = marketData[i].Property1Value;
            clonedDataEvent.Property1Name = marketData[i].Property1Name;
            clonedDataEvent.Property2Name = marketData[i].Property2Name;
            clonedDataEvent.Property2Value = marketData[i].Property2Value;
            clonedDataEvent.Property3Name = marketData[i].Property3Name;
            clonedDataEvent.Property3Value = marketData[i].Property3Value;
            clonedDataEvent.Property4Name = marketData[i].Property4Name;
            clonedDataEvent.Property4Value = marketData[i].Property4Value;
            UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
        }
    }

    private void SendInAppPurchaseCancelled(MarketDataTemplate.Bundleproduct bundleInfo, string reason)
    {
        // Cancellation, checkout and purchase records share a layout: bundle name in
        // Property1Name, bundle id in Property1Value and amount under "price" in slot 3.
        // Cancellation adds the reason as SubGroup.
        UserDataEvent clonedDataEvent = GetCloneDataEvent();
        clonedDataEvent.Group = "purchaseCancelled";
        clonedDataEvent.SubGroup = reason;
        clonedDataEvent.Property1Name = bundleInfo.name.android;
        clonedDataEvent.Property1Value = bundleInfo.id.ToString();
        clonedDataEvent.Property3Name = "price";
        clonedDataEvent.Property3Value = bundleInfo.purchase.amount.ToString();
        UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
    }

    private void SendInAppPurchaseCheckOut(MarketDataTemplate.Bundleproduct bundleInfo)
    {
        UserDataEvent clonedDataEvent = GetCloneDataEvent();
        clonedDataEvent.Group = "checkOut";
        clonedDataEvent.Property1Name = bundleInfo.name.android;
        clonedDataEvent.Property1Value = bundleInfo.id.ToString();
        clonedDataEvent.Property2Name = "bundle";
        clonedDataEvent.Property3Name = "price";
        clonedDataEvent.Property3Value = bundleInfo.purchase.amount.ToString();
        UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
    }

    private void SendInAppPurchaseData(MarketDataTemplate.Bundleproduct bundleInfo)
    {
        UserDataEvent clonedDataEvent = GetCloneDataEvent();
        clonedDataEvent.Group = "iap";
        clonedDataEvent.SubGroup = "product";
        clonedDataEvent.Property1Type = "product";
        clonedDataEvent.Property1Name = bundleInfo.name.android;
        clonedDataEvent.Property1Value = bundleInfo.id.ToString();
        clonedDataEvent.Property3Name = "price";
        clonedDataEvent.Property3Value = bundleInfo.purchase.amount.ToString();
        UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
    }

    private void SendMatchMakingStartReal()
    {
        UserDataEvent clonedDataEvent = GetCloneDataEvent();
        clonedDataEvent.Group = "matchMaking";
        clonedDataEvent.SubGroup = "Start_Real";

        // Menu latency goes in slot 2 with two decimals; unlike raceLatency it is not reset after
        // sending.
        clonedDataEvent.Property2Name = "menu latency";
        clonedDataEvent.Property2Value = menuLatency.ToString("0.00");
        UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
    }

    private void SendMatchMakingStartBot()
    {
        UserDataEvent clonedDataEvent = GetCloneDataEvent();
        clonedDataEvent.Group = "matchMaking";
        clonedDataEvent.SubGroup = "Start_Robot";

        clonedDataEvent.Property1Type = "st";
        clonedDataEvent.Property1Name = "Search Type";
        // Robot searches are reported with the search type badConnection in every case.
        clonedDataEvent.Property1Value = "badConnection";

        clonedDataEvent.Property2Name = "menu latency";
        clonedDataEvent.Property2Value = menuLatency.ToString("0.00");

        UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
    }

    private void SendMatchMakingSucceed(double matchTime)
    {
        UserDataEvent clonedDataEvent = GetCloneDataEvent();
        clonedDataEvent.Group = "matchMaking";
        clonedDataEvent.SubGroup = "Succeed_Real";

        clonedDataEvent.Property1Type = "matchMakingTime";
        // matchTime uses the default double formatting, not the two-decimal format used for
        // latencies.
        clonedDataEvent.Property1Value = matchTime.ToString();

        UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
    }

    private void SendMatchMakingCancel()
    {
        UserDataEvent clonedDataEvent = GetCloneDataEvent();
        clonedDataEvent.Group = "matchMaking";
        clonedDataEvent.SubGroup = "Start_Cancel";
        UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
    }

    private void SendMatchMakingFailed(int botCount)
    {
        UserDataEvent clonedDataEvent = GetCloneDataEvent();
        clonedDataEvent.Group = "matchMaking";
        clonedDataEvent.SubGroup = "Failed_Real";
        // The bot count is stored as text in Property1Type.
        clonedDataEvent.Property1Type = botCount.ToString();
        UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
    }

    private void SendChestPurchase(DataEventArgs eventArgs)
    {
        UserDataEvent clonedDataEvent = GetCloneDataEvent();
        int chestPurchasedPrice = eventArgs.IntegerValue;
        string chestPlace = eventArgs.StringValue;

        clonedDataEvent.Group = "chestPurchase";
        clonedDataEvent.SubGroup = chestPlace;
        clonedDataEvent.Property1Type = "update";

        int chestPrice = chestPurchasedPrice;
        // Deducts the price from the local diamond count before sending, e.g. a price of 50 calls
        // UpdateDiamondLocally(-50) and sends "-50". The chest place from StringValue goes into
        // SubGroup.
        chestPrice *= -1;

        UserManager.Instance.UpdateDiamondLocally(chestPrice);

        clonedDataEvent.Property1Name = "diamond";
        clonedDataEvent.Property1Value = "-" + chestPurchasedPrice;
        UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
    }

    private void SendPurchasedChestOpen(DataEventArgs eventArgs)
    {
        UserDataEvent clonedDataEvent = GetCloneDataEvent();
        clonedDataEvent.Group = "chestOpen";
        // extraInfo must be non-null; its ToString text becomes SubGroup.
        clonedDataEvent.SubGroup = eventArgs.extraInfo.ToString();
        clonedDataEvent.Property1Type = "store";

        UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
    }

    private void SendPurchaseViaDiamondData(DataEventArgs eventArgs)
    {
        UserDataEvent clonedDataEvent = GetCloneDataEvent();
        string diamondCount = eventArgs.StringValue;
        int bundleId = eventArgs.IntegerValue;
        ChestReward reward = eventArgs.extraInfo as ChestReward;
        
        clonedDataEvent.Group = "purchaseViaDiamond";
        clonedDataEvent.SubGroup = bundleId.ToString();
        clonedDataEvent.Property1Type = "update";
        
        // StringValue must be numeric text, or Convert.ToInt32 throws FormatException; the diamond
        // cost is deducted locally and sent before any gold record.
        int diamondCnt = System.Convert.ToInt32(diamondCount);
        diamondCnt *= -1;
        UserManager.Instance.UpdateDiamondLocally(diamondCnt);

        clonedDataEvent.Property1Name = "diamond";
        clonedDataEvent.Property1Value = "-" + diamondCount;

        UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);

        // extraInfo must be a ChestReward, or this loop throws on null. The record sent above is
        // reused, so gold records keep its group, subgroup and "update" type with only
        // Property1Name/Value changed. Only gold earnings are reported, each adding Count × Value
        // locally, e.g. 3 × 100 = 300.
        for (int i = 0; i < reward.earn.Count; i++)
        {
            int itemType = reward.earn[i].Type;
            if (itemType == (int)EarningType.gold)
            {                
                int goldCnt = reward.earn[i].Count * reward.earn[i].Value;

                clonedDataEvent.Property1Name = "gold";
                clonedDataEvent.Property1Value = goldCnt.ToString();

                UserManager.Instance.UpdateGoldLocally(goldCnt);                
                UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
            }
        }
    }

    private void SendIAPErrorData(DataEventArgs eventArgs)
    {
        UserDataEvent clonedDataEvent = GetCloneDataEvent();
        clonedDataEvent.Group = "error";
        clonedDataEvent.SubGroup = "iapPurchase";
        // IntegerValue, StringValue and the extraInfo text fill slot 1; extraInfo must be
        // non-null.
        clonedDataEvent.Property1Type = eventArgs.IntegerValue.ToString();
        clonedDataEvent.Property1Name = eventArgs.StringValue;
        clonedDataEvent.Property1Value = eventArgs.extraInfo.ToString();
        UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
    }

    private void SendErrorData(ErrorDataStruct errorDataStruct)
    {
        // Maps the error struct's subgroup, function name, action number and detail into slots; a
        // null struct throws on the first read.
        UserDataEvent clonedDataEvent = GetCloneDataEvent();
        clonedDataEvent.Group = "error";
        clonedDataEvent.SubGroup = errorDataStruct.Subgroup;

        clonedDataEvent.Property1Name = "function_name";
        clonedDataEvent.Property1Value = errorDataStruct.FunctionName;

        clonedDataEvent.Property2Name = "action_number";
        clonedDataEvent.Property2Value = errorDataStruct.ActionNumber;

        clonedDataEvent.Property3Name = "details";
        clonedDataEvent.Property3Value = errorDataStruct.ErrorDetail;

        UserDataManager.Instance.SendDataEventToRemote(clonedDataEvent);
    }

    private UserDataEvent GetCloneDataEvent()
    {
        // Every record starts here: the method takes dataEvent, calls ResetCommonFields and writes
        // the cached appVersion, so records carry the profile values set by earlier events.
        UserDataEvent clonedDataEvent = dataEvent;
        clonedDataEvent.ResetCommonFields();
        clonedDataEvent.AppVersion = appVersion;
        return clonedDataEvent;
    }
}
