/*
 * Data shapes that Newtonsoft.Json fills from the character config and inventory replies. Each
 * CharacterInfo holds per-level CharacterLevelInfo entries, and each level holds per-mode GameType
 * entries with power and skill lists. Most level values are kept as strings, and the inventory
 * records one card's level and progress.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

public class CharacterConfig
{
    public string status;
    public uint version;
    public List<CharacterInfo> characterlist;

    public CharacterConfig()
    {
        characterlist = new List<CharacterInfo>();
    }
}

[Serializable]
public class CharacterInfo
{
    public int id;
    public int category;
    public uint version;
    public int type;
    public int isexclusive;
    public int run;
    public int car;
    public int rope;
    public int currentLevel;

    public List<CharacterNames> name;
    public CharacterImages images;

    /// <summary>
    /// This field is private, but JsonProperty still lets Newtonsoft fill it. It is read only
    /// through GetCharacterLevelInfo and GetLevelCount.
    /// </summary>
    [JsonProperty(PropertyName = "levels")]
    CharacterLevelInfo[] levels;

    public CharacterInfo()
    {
        name = new List<CharacterNames>();
        // The value -1 stays until GetInventoryInfoWithCurrentLevels copies in a level from the
        // inventory.
        currentLevel = -1;
    }

    /// <summary>
    /// Scans every entry and keeps the last one whose level matches. With no match it falls back to
    /// levels[0], so asking for 4 when levels hold 1 to 3 returns the first entry. An empty array
    /// throws.
    /// </summary>
    public CharacterLevelInfo GetCharacterLevelInfo(int level)
    {
        CharacterLevelInfo returnItem = levels[0];
        for (int i = 0; i < levels.Length; i++)
        {
            if (levels[i].level == level)
            {
                returnItem = levels[i];
            }
        }
        return returnItem;
    }

    public int GetLevelCount()
    {
        return levels.Length;
    }

    [Serializable]
    public class CharacterNames
    {
        public string language;
        public string name;
        public string desc;
    }

    [Serializable]
    public class CharacterImages
    {
        public string level1;
        public string level2;
        public string level3;
    }
}

[Serializable]
public class CharacterLevelInfo
{
    public int level;
    /// <summary>
    /// These values stay as strings. For example, cardSize is passed on unparsed by
    /// GetRequiredCardCountToUnlockCharacter.
    /// </summary>
    public string videoWatchCount;
    public string cardSize;
    public string energyBarMax;
    public string minLevel;
    public string levelRange;
    public string maxOpenCount;
    public string helpPercent;        
    public string singleCardFactor;
    public string singleCardType;    
    public string singleCardIsHide;
    public string inAppActive;
    public string itunesStoreName;
    public string playStoreName;
    public string usdValue;

    public string upgradeGoldValue;
    public string upgradeHookValue;
    public string upgradeShoeValue;
    public string upgradeWheelValue;

    /// <summary>
    /// The parsers index this list with an int cast of a game mode. List order must therefore
    /// follow that mode order, and the icon methods need at least three entries.
    /// </summary>
    public List<GameType> gameType;
    public List<Props> properties;

    public CharacterLevelInfo()
    {
        gameType = new List<GameType>();
        properties = new List<Props>();
    }

    [Serializable]
    public class GameType
    {
        public List<string> power;
        public List<Skills> skills;

        public GameType()
        {
            power = new List<string>();
            skills = new List<Skills>();
        }
    }

    [Serializable]
    public class Props
    {
        public string metric;
        public string value;
    }

    [Serializable]
    public class Skills
    {
        public string mastery;
        public string percent;
    }
}

[Serializable]
public class CharacterInventory
{
    public List<InventoryInfo> inventory;
    public string status;

    public CharacterInventory()
    {
        inventory = new List<InventoryInfo>();
    }
}

[Serializable]
public class InventoryInfo
{
    /// <summary>
    /// Matched against CharacterInfo.id.
    /// </summary>
    public int cardid;
    public int level;
    public int status;
    /// <summary>
    /// AddCharacterCount changes currentvalue locally.
    /// </summary>
    public int currentvalue;
    public int targetvalue;
}
