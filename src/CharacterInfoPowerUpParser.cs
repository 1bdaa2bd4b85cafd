/*
 * Reads a character's power-up id strings for one game mode from levels 1 to 3 and turns them into
 * IconInfo lists through PowerupConfig. The constructor fills levelPowersArray, with index 0 for
 * level 1, then counts ids above zero. Every getter reads that array.
 */
using System;
using System.Collections.Generic;

public class CharacterInfoPowerUpParser : CharacterInfoParser
{
    /// <summary>
    /// Three lists, one per character level, referencing the config's own lists.
    /// </summary>
    private List<string>[] levelPowersArray;
    private int _allPowerUpsCount;

    public CharacterInfoPowerUpParser(CharacterInfo characterInfo, GameType mode)
    {
        _currentCharacterInfo = characterInfo;
        _currentMode = mode;
        ParsePowerUps();
        CalculatePowerUpCount();
    }

    void ParsePowerUps()
    {
        levelPowersArray = new List<string>[3];
        levelPowersArray[0] = _currentCharacterInfo.GetCharacterLevelInfo(1).gameType[(int)_currentMode].power; //power up from character
        levelPowersArray[1] = _currentCharacterInfo.GetCharacterLevelInfo(2).gameType[(int)_currentMode].power; //power up from character
        levelPowersArray[2] = _currentCharacterInfo.GetCharacterLevelInfo(3).gameType[(int)_currentMode].power; //power up from character
    }

    void CalculatePowerUpCount()
    {
        for (int i = 0; i < levelPowersArray.Length; i++)
        {
            foreach (string powerId in levelPowersArray[i])
            {
                // Convert.ToInt32 throws on a non-numeric string. Only ids above zero are counted,
                // so ["0","12"] adds 1.
                int powerUpId = Convert.ToInt32(powerId);
                if (powerUpId > 0)
                    _allPowerUpsCount++;
            }
        }
    }

    public int GetAllPowerUpsCount()
    {
        return _allPowerUpsCount;
    }

    public List<IconInfo> GetPowerUpIds(int playerLevel)
    {
        List<IconInfo> temp = new List<IconInfo>();
        for (int i = 0; i < levelPowersArray.Length; i++)
        {
            for (int j = 0; j < levelPowersArray[i].Count; j++)
            {
                GameType type;
                int powerUpId;
                // Levels add up: playerLevel 2 takes the lists at i=0 and i=1. Ids that
                // PowerupConfig does not resolve are dropped. Each icon is tagged with
                // playerLevel, not the level the power came from.
                if (playerLevel >= i + 1 && PowerupConfig.Instance.GetPowerupID(int.Parse(levelPowersArray[i][j]), out type, out powerUpId))
                {
                    temp.Add(new IconInfo { Id = powerUpId, Type = type, Level = playerLevel });
                }
            }
        }
        return temp;
    }

    public List<IconInfo> GetAllPowerupIds()
    {
        List<IconInfo> temp = new List<IconInfo>();
        for (int i = 0; i < levelPowersArray.Length; i++)
        {
            for (int j = 0; j < levelPowersArray[i].Count; j++)
            {
                GameType type;
                int powerUpId;
                if (PowerupConfig.Instance.GetPowerupID(int.Parse(levelPowersArray[i][j]), out type, out powerUpId))
                {
                    // Level records which character level's list the id came from.
                    temp.Add(new IconInfo { Level = i + 1, Id = powerUpId, Type = type });
                }
            }
        }
        return temp;
    }

    public List<IconInfo> GetPowerUpIdsInTargetedLevel(int level)
    {
        List<IconInfo> temp = new List<IconInfo>();
        // level must be 1 to 3, or the index is out of range.
        for (int i = 0; i < levelPowersArray[level - 1].Count; i++)
        {
            GameType type;
            int powerUpId;
            if (PowerupConfig.Instance.GetPowerupID(int.Parse(levelPowersArray[level - 1][i]), out type, out powerUpId))
            {
                temp.Add(new IconInfo { Id = powerUpId, Level = level, Type = type });
            }
        }
        return temp;
    }
}
