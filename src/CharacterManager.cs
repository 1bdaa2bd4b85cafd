/*
 * Singleton that loads the character and skill configs, fetches the player's character inventory
 * over the TCP socket, and answers lookups on both. CheckCharacterConfigForNewVersion and
 * CheckSkillConfigForNewVersion compare the server version with the saved one. On a mismatch they
 * request fresh JSON (action 161 or 165); otherwise they parse the saved text. A successfully
 * parsed character config goes on to GetInventoryFromServer (action 180), which stores the
 * inventory and raises OnInventoryGetted. Socket replies are handed to the main thread through
 * UnityMainThreadDispatcher before any state changes. Several lookups throw if the config or
 * inventory has not arrived yet.
 */
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterManager
{
    public delegate void InventoryGettedDelegate();
    /// <summary>
    /// Raised after each inventory reply is stored. Handlers are static and stay attached until
    /// removed.
    /// </summary>
    public static event InventoryGettedDelegate OnInventoryGetted;

    CharacterConfig characterConfig;
    CharacterInventory characterInventory;// list of user have characters and upgrade (level) values
    SkillConfig skillConfig;
    ConfigController characterConfigController;
    ConfigController skillConfigController;

    /// <summary>
    /// Socket action numbers. The inventory, upgrade and select requests use 180, 181 and 182
    /// written inline.
    /// </summary>
    const int characterConfigAction = 161;
    const int skillConfigAction = 165;

    /// <summary>
    /// Filled only by GetUserHaveCharacterCardList.
    /// </summary>
    List<int> userHaveCharacters;

    int lastUpgradedCharID = -1;

    /// <summary>
    /// The private constructor keeps this the only instance.
    /// </summary>
    static readonly CharacterManager instance = new CharacterManager();

    CharacterManager()
    {
        // Each controller keeps one config's saved text and version, which the Check methods use
        // to skip a download.
        characterConfigController = new ConfigController("characterConfig", "characterConfig.txt");
        skillConfigController = new ConfigController("skillConfig", "skillConfig.txt");
    }

    public static CharacterManager Instance
    {
        get { return instance; }
    }

    public List<string> GetAllSkinNames()
    {
        // A new list is built on every call.
        List<string> skinNameList = new List<string>
        {
			"CannibalMask","CyberPunkMask","RickMask","ThunderMask","WoodenMask"
		};
        return skinNameList;
    }

    public int LastUpgradedCharID
    {
        get { return lastUpgradedCharID; }
        set { lastUpgradedCharID = value; }
    }

    public void CheckCharacterConfigForNewVersion(uint serverVersion)
    {
        // Any difference, higher or lower, triggers a download.
        if (serverVersion != characterConfigController.configVersion)
        {
            GetCharacterConfig();
        }
        else
        {
            ParseCharacterConfig(characterConfigController.LoadConfig(), false);
        }
    }

    void GetCharacterConfig()
    {
        // The reply handler is registered before the request is sent.
        Singleton<SocketTCP>.Instance.Listen(characterConfigAction, (action, response) =>
         {
             UnityMainThreadDispatcher.Instance().Enqueue(() =>
             {
                 // Parsing, and the inventory request that follows it, run on the main thread.
                 ParseCharacterConfig(response, true);
             });
         }, false);
        Singleton<SocketTCP>.Instance.SendByte(characterConfigAction);
    }

    void GetSkillConfig()
    {
        Singleton<SocketTCP>.Instance.Listen(skillConfigAction, (action, response) =>
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                 ParseSkillConfig(response, true);
            });
        }, false);
        Singleton<SocketTCP>.Instance.SendByte(skillConfigAction);
    }

    void ParseCharacterConfig(string response, bool fromServer)
    {
        // Malformed JSON throws here. The field is already replaced before the status check below.
        characterConfig = Newtonsoft.Json.JsonConvert.DeserializeObject<CharacterConfig>(response);
        if (fromServer)
        {
            // On a server error the config is not saved, its loading action is not removed and no
            // inventory is requested. The error event carries the raw response.
            if (!characterConfig.status.Equals("ok"))
            {
                DataEventManager.Instance.SetDataEvent(DataEventType.ERROR, new DataEventArgs
                {
                    extraInfo = new ErrorDataStruct
                    {
                        Subgroup = "loading",
                        FunctionName = "CharacterManager.ParseCharacterConfig",
                        ActionNumber = characterConfigAction.ToString(),
                        ErrorDetail = response
                    }
                });
                return;
            }
            // Only server data is saved and versioned, so the saved text and version move
            // together.
            characterConfigController.SaveConfig(response);
            characterConfigController.configVersion = characterConfig.version;
        }
        // Marks action 161 as loaded in DataLoader.
        DataLoader.instance.RemoveConfigAction(characterConfigAction);
        GetInventoryFromServer();
    }

    void ParseSkillConfig(string response, bool fromServer)
    {
        // Here the config is saved and versioned before the status check, and action 165 is
        // removed whatever the status.
        skillConfig = Newtonsoft.Json.JsonConvert.DeserializeObject<SkillConfig>(response);
        if (fromServer)
        {
            skillConfigController.SaveConfig(response);
            skillConfigController.configVersion = skillConfig.version;

            if (!skillConfig.status.Equals("ok"))
            {
                DataEventManager.Instance.SetDataEvent(DataEventType.ERROR, new DataEventArgs
                {
                    extraInfo = new ErrorDataStruct
                    {
                        Subgroup = "loading",
                        FunctionName = "CharacterManager.ParseSkillConfig",
                        ActionNumber = skillConfigAction.ToString(),
                        ErrorDetail = response
                    }
                });
            }
        }
        DataLoader.instance.RemoveConfigAction(skillConfigAction);
    }

    public void CheckSkillConfigForNewVersion(uint serverVersion)
    {
        if (serverVersion != skillConfigController.configVersion)
        {
            GetSkillConfig();
        }
        else
        {
            ParseSkillConfig(skillConfigController.LoadConfig(), false);
        }
    }

    public void GetInventoryFromServer(Action callback = null)
    {
        // Each call registers its own callback. The callback runs before action 180 is removed and
        // before OnInventoryGetted is raised.
        Singleton<SocketTCP>.Instance.Listen(180, (action, response) =>
         {
             UnityMainThreadDispatcher.Instance().Enqueue(() =>
             {
                 characterInventory = Newtonsoft.Json.JsonConvert.DeserializeObject<CharacterInventory>(response);
                 List<CharacterInfo> temp = GetAllCharactersFromConfig();
                 if (callback != null)
                     callback();
                 DataLoader.instance.RemoveConfigAction(180);
                 InventoryGetted();
             });
         }, true);
        Singleton<SocketTCP>.Instance.SendByte(180);
    }

    public List<CharacterInfo> GetAllCharactersFromConfig()
    {
        if (characterConfig != null)
        {
            return characterConfig.characterlist;
        }
        return null;
    }

    public CharacterInfo GetCharacterInfo(int characterId)
    {
        List<CharacterInfo> tempCharacterList = GetAllCharactersFromConfig();
        CharacterInfo tempChar = null;
        // If ids repeat, the last match wins. Returns null when not found, and throws when the
        // config is not loaded.
        for (int i = 0; i < tempCharacterList.Count; i++)
        {
            if (tempCharacterList[i].id == characterId)
            {
                tempChar = tempCharacterList[i];
            }
        }
        return tempChar;
    }

    public List<InventoryInfo> GetInventoryInfo()
    {
        return characterInventory.inventory;
    }

    void UpdateUserHaveCharacterCardList(List<InventoryInfo> inventory)
    {
        userHaveCharacters = new List<int>();
        for (int i = 0; i < inventory.Count; i++)
        {
            if (inventory[i].level > 0)
            {
                userHaveCharacters.Add(inventory[i].cardid);
            }
        }
    }

    /// <summary>
    /// Writes each matching inventory level into the config's own CharacterInfo objects, so
    /// currentLevel stays set for later callers. Characters missing from the inventory keep their
    /// previous value, -1 at first. Returns that same list.
    /// </summary>
    public List<CharacterInfo> GetInventoryInfoWithCurrentLevels()
    {
        List<CharacterInfo> tempCharacterList = GetAllCharactersFromConfig();
        List<InventoryInfo> tempInventoryInfo = GetInventoryInfo();
        for (int i = 0; i < characterConfig.characterlist.Count; i++)
        {
            CharacterInfo currentCharacter = characterConfig.characterlist[i];
            for (int j = 0; j < tempInventoryInfo.Count; j++)
            {
                if (tempInventoryInfo[j].cardid == currentCharacter.id)
                {
                    currentCharacter.currentLevel = tempInventoryInfo[j].level;
                }
            }
        }
        return tempCharacterList;
    }

    public void UpgradeCharacter(int characterID, Action<string> callback)
    {
        Singleton<SocketTCP>.Instance.Listen(181, (action, response) =>
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                if (callback != null)
                    callback(response);
            });
        }, true);

        // Built by hand: id 7 gives {"productid":7}.
        string outJson = "{\"productid\":" + characterID + "}";
        Singleton<SocketTCP>.Instance.SendJson(181, outJson);
    }

    public void SelectCharacter(int characterID, Action<string> callback)
    {
        Singleton<SocketTCP>.Instance.Listen(182, (action, response) =>
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                if (callback != null)
                    callback(response);
            });
        }, true);

        // Same pattern as UpgradeCharacter, under action 182 with the key characterid.
        string outJson = "{\"characterid\":" + characterID + "}";
        Singleton<SocketTCP>.Instance.SendJson(182, outJson);
    }

    public SkillInfo GetSkillInfo(int id)
    {
        // Returns the first entry whose id matches, ignoring gametype, or null. Throws before the
        // skill config is loaded.
        foreach (SkillInfo item in skillConfig.mastery)
        {
            if(item.id == id)
            {
                return item;
            }
        }
        return null;
    }

    public string GetCharacterSkinName(int id, int level)
    {
        // Used when the id is not found: level 2 gives "WoodenMask_Level2". Any level other than 1
        // or 2, such as 0 or 4, takes the level3 image.
        string tempSkinName = "WoodenMask_Level" + level;
        foreach (CharacterInfo item in characterConfig.characterlist)
        {
            if (item.id == id)
            {
                if (level == 1)
                {
                    tempSkinName = item.images.level1;
                }
                else if (level == 2)
                {
                    tempSkinName = item.images.level2;
                }
                else
                {
                    tempSkinName = item.images.level3;
                }
            }
        }
        return tempSkinName;
    }

    public void ChangeSkin(SkeletonAnimation skeletonAnimation, int id, int level)
    {
        string tempSkinName = GetCharacterSkinName(id, level);

        // Resetting slots to the setup pose makes the new skin's attachments show, and Apply
        // re-poses the current animation on them.
        skeletonAnimation.skeleton.SetSkin(tempSkinName);
        skeletonAnimation.skeleton.SetSlotsToSetupPose();
        skeletonAnimation.AnimationState.Apply(skeletonAnimation.skeleton);
    }

    public void ChangeUnlockedPlayerSkin(SkeletonAnimation skeletonAnimation, int id, int level)
    {
        // Same steps as ChangeSkin.
        string tempSkinName = GetCharacterSkinName(id, level);

        skeletonAnimation.skeleton.SetSkin(tempSkinName);
        skeletonAnimation.skeleton.SetSlotsToSetupPose();
        skeletonAnimation.AnimationState.Apply(skeletonAnimation.skeleton);
    }

    public List<int> GetSkillIds(int characterId, int playerLevel, GameType gameType)
    {
        List<int> temp = new List<int>();
        if (characterConfig != null)
        {
            List<CharacterInfo> characterInfos = characterConfig.characterlist;
            for (int i = 0; i < characterInfos.Count; i++)
            {
                if (characterInfos[i].id == characterId)
                {
                    // Built for each matching id, so the last match wins. An unknown id returns an
                    // empty list.
                    CharacterInfoSkillParser tempParser = new CharacterInfoSkillParser(characterInfos[i], gameType);
                    temp = tempParser.GetSkillIds(playerLevel);
                }
            }
        }
        return temp;
    }

    public bool IsUserHaveThisCard(int id)
    {
        bool isHaveCard = false;
        // Throws while userHaveCharacters is null, that is, before GetUserHaveCharacterCardList
        // has run.
        if (userHaveCharacters.Contains(id))
        {
            isHaveCard = true;
        }
        return isHaveCard;
    }

    public List<int> GetUserHaveCharacterCardList()
    {
        List<InventoryInfo> temp = GetInventoryInfo();
        // Rebuilt on every call; cards at level 0 are left out.
        UpdateUserHaveCharacterCardList(temp);
        return userHaveCharacters;
    }

    public int GetCharacterCount(int characterId)
    {
        List<InventoryInfo> characterInventory = GetInventoryInfo();
        for (int i = 0; i < characterInventory.Count; i++)
        {
            if (characterInventory[i].cardid == characterId)
            {
                // The first match's count. A missing card returns 0, the same as owning none.
                return characterInventory[i].currentvalue;
            }
        }
        return 0;
    }

    /// <summary>
    /// Changes only the local inventory and sends nothing. Returns the new total, e.g. 3 + 2 gives
    /// 5, or 0 when the card is absent.
    /// </summary>
    public int AddCharacterCount(int characterId, int cardCount)
    {
        for (int i = 0; i < characterInventory.inventory.Count; i++)
        {
            if (characterInventory.inventory[i].cardid == characterId)
            {
                characterInventory.inventory[i].currentvalue = characterInventory.inventory[i].currentvalue + cardCount;
                return characterInventory.inventory[i].currentvalue;
            }
        }
        return 0;
    }

    public string GetRequiredCardCountToUnlockCharacter(int characterId)
    {
        string tempCardSize = string.Empty;
        for (int i = 0; i < characterConfig.characterlist.Count; i++)
        {
            if (characterId == characterConfig.characterlist[i].id)
            {
                // The level 1 cardSize string, or empty when the id is not found.
                tempCardSize = characterConfig.characterlist[i].GetCharacterLevelInfo(1).cardSize;
            }
        }
        return tempCardSize;
    }

    public string GetCharacterName(int id)
    {
        string tempCharName = string.Empty;
        if (characterConfig != null)
        {
            for (int i = 0; i < characterConfig.characterlist.Count; i++)
            {
                if (characterConfig.characterlist[i].id == id)
                {
                    // Takes the first name entry whatever its language. Throws if the name list is
                    // empty.
                    tempCharName = characterConfig.characterlist[i].name[0].name;
                }
            }
        }
        return tempCharName;
    }

    public string GetCharacterDescription(int id)
    {
        string tempCharDesc = string.Empty;
        if (characterConfig != null)
        {
            for (int i = 0; i < characterConfig.characterlist.Count; i++)
            {
                if (characterConfig.characterlist[i].id == id)
                {
                    tempCharDesc = characterConfig.characterlist[i].name[0].desc;
                }
            }
        }
        return tempCharDesc;
    }

    /// <summary>
    /// The last match wins; 0 when the card is absent.
    /// </summary>
    public int GetCharacterTargetValue(int id)
    {
        int temp = 0;
        for (int i = 0; i < characterInventory.inventory.Count; i++)
        {
            if (characterInventory.inventory[i].cardid == id)
            {
                temp = characterInventory.inventory[i].targetvalue;
            }
        }
        return temp;
    }

    public void ClearLastUpgradedChar()
    {
        // Goes through the singleton, which is this same instance.
        Instance.LastUpgradedCharID = -1;
    }

    void InventoryGetted()
    {
        if (OnInventoryGetted != null)
        {
            OnInventoryGetted();
        }
    }
}
