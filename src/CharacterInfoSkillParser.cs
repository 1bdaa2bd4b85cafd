/*
 * Caches one game mode's skill lists for character levels 1 to 3 and answers queries over them: a
 * single level's list, all lists up to a level, ids and icon records for skills whose mastery is a
 * positive number, and a count of those skills. The constructor stores the character and mode, and
 * then ParseSkills fills the cache before CalculateAllSkillsCount walks it, so the count reflects
 * the lists as they were at construction. GetAllSkillIds and both icon methods skip the cache and
 * read game types straight from the character.
 */
using System.Collections.Generic;

public class CharacterInfoSkillParser : CharacterInfoParser
{
    /// <summary>
    /// Index i holds the skills of character level i + 1 for _currentMode.
    /// </summary>
    private List<CharacterLevelInfo.Skills>[] levelSkillList;
    private int _allSkillsCount;

    public CharacterInfoSkillParser(CharacterInfo characterInfo, GameType mode)
    {
        _currentCharacterInfo = characterInfo;
        _currentMode = mode;
        // ParseSkills must run first, because CalculateAllSkillsCount iterates levelSkillList and
        // would hit a null array otherwise.
        ParseSkills();
        CalculateAllSkillsCount();
    }

    public void ParseSkills()
    {
        levelSkillList = new List<CharacterLevelInfo.Skills>[3];
        levelSkillList[0] = _currentCharacterInfo.GetCharacterLevelInfo(1).gameType[(int)_currentMode].skills; //skill from character
        levelSkillList[1] = _currentCharacterInfo.GetCharacterLevelInfo(2).gameType[(int)_currentMode].skills; //skill from character
        levelSkillList[2] = _currentCharacterInfo.GetCharacterLevelInfo(3).gameType[(int)_currentMode].skills; //skill from character
    }

    void CalculateAllSkillsCount()
    {
        // int.TryParse sets the out value to 0 when parsing fails, so an empty or non-numeric
        // mastery is treated as no skill.
        int skill = -1;
        for (int i = 0; i < levelSkillList.Length; i++)
        {
            foreach (CharacterLevelInfo.Skills item in levelSkillList[i])
            {
                int.TryParse(item.mastery, out skill);
                // Only positive masteries count; for example, masteries "4", "0" and "x" across
                // the three levels add 1 in total.
                if (skill > 0)
                    _allSkillsCount++;
            }
        }
    }

    public int GetAllSkillsCount()
    {
        return _allSkillsCount;
    }

    public List<CharacterLevelInfo.Skills> GetSkills(int level)
    {
        List<CharacterLevelInfo.Skills> temp = new List<CharacterLevelInfo.Skills>();
        for (int i = 0; i < levelSkillList.Length; i++)
        {
            // The result is cumulative: level 2 merges indices 0 and 1, level 0 or below gives an
            // empty list, and any level above 3 gives all three.
            if ((level - 1) >= i)
                CombineLists(temp, levelSkillList[i]);
        }
        return temp;
    }

    public List<CharacterLevelInfo.Skills> GetSkillsOnTargetedLevel(int level)
    {
        // Level must be 1 to 3 or the array index throws; the stored list itself is returned
        // rather than a new one, so changes by the caller reach the cache.
        return levelSkillList[level - 1];
    }

    public List<CharacterLevelInfo.Skills> GetAllSkillIds(int characterLevel)
    {
        List<CharacterLevelInfo.Skills> temp = new List<CharacterLevelInfo.Skills>();
        // Ignores _currentMode and merges the Run, Rope and Car lists of the given level in that
        // order, without filtering by mastery.
        List<CharacterLevelInfo.Skills> runSkills = _currentCharacterInfo.GetCharacterLevelInfo(characterLevel).gameType[(int)GameType.Run].skills; //skill from character
        List<CharacterLevelInfo.Skills> ropeSkills = _currentCharacterInfo.GetCharacterLevelInfo(characterLevel).gameType[(int)GameType.Rope].skills; //skill from character
        List<CharacterLevelInfo.Skills> carSkills = _currentCharacterInfo.GetCharacterLevelInfo(characterLevel).gameType[(int)GameType.Car].skills; //skill from character

        CombineLists(temp, runSkills);
        CombineLists(temp, ropeSkills);
        CombineLists(temp, carSkills);

        return temp;
    }

    /// <summary>
    /// Covers all three game types, in a list of its own; the parser keeps its own mode's lists.
    /// </summary>
    public List<IconInfo> GetAllSkillIconInfos()
    {
        List<IconInfo> temp = new List<IconInfo>();
        int skill = -1;
        int percent = -1;
        // The outer loop runs over game type indexes 0 to 2 and the inner loop over levels 1 to 3,
        // so one skill can yield several icons.
        for (int i = 0; i < 3; i++)
        {
            List<CharacterLevelInfo.Skills>[] levelSkillList = new List<CharacterLevelInfo.Skills>[3];
            levelSkillList[0] = _currentCharacterInfo.GetCharacterLevelInfo(1).gameType[i].skills; //skill from character
            levelSkillList[1] = _currentCharacterInfo.GetCharacterLevelInfo(2).gameType[i].skills; //skill from character
            levelSkillList[2] = _currentCharacterInfo.GetCharacterLevelInfo(3).gameType[i].skills; //skill from character
            for (int j = 0; j < levelSkillList.Length; j++)
            {
                foreach (CharacterLevelInfo.Skills item in levelSkillList[j])
                {
                    // A percent that fails to parse becomes 0 instead of skipping the icon.
                    int.TryParse(item.percent, out percent);
                    int.TryParse(item.mastery, out skill);
                    if (skill > 0)
                        temp.Add(new IconInfo { Id = skill, Level = j + 1, Percentage = percent });
                }
            }
        }
        return temp;
    }

    /// <summary>
    /// Like GetAllSkillIconInfos but keeps only levels up to targetLevel.
    /// </summary>
    public List<IconInfo> GetAllSkillInfosOnTargetedLevel(int targetLevel)
    {
        List<IconInfo> temp = new List<IconInfo>();
        int skill = -1;
        int percent = -1;
        for (int i = 0; i < 3; i++)
        {
            List<CharacterLevelInfo.Skills>[] levelSkillList = new List<CharacterLevelInfo.Skills>[3];
            levelSkillList[0] = _currentCharacterInfo.GetCharacterLevelInfo(1).gameType[i].skills; //skill from character
            levelSkillList[1] = _currentCharacterInfo.GetCharacterLevelInfo(2).gameType[i].skills; //skill from character
            levelSkillList[2] = _currentCharacterInfo.GetCharacterLevelInfo(3).gameType[i].skills; //skill from character
            for (int j = 0; j < levelSkillList.Length; j++)
            {
                foreach (CharacterLevelInfo.Skills item in levelSkillList[j])
                {
                    int.TryParse(item.percent, out percent);
                    int.TryParse(item.mastery, out skill);
                    if (skill > 0)
                    {
                        int levelOfIcon = j + 1;
                        // With targetLevel 2, icons from levels 1 and 2 are kept and those from
                        // level 3 are dropped; a targetLevel below 1 returns an empty list.
                        if (levelOfIcon <= targetLevel)
                            temp.Add(new IconInfo { Id = skill, Level = levelOfIcon, Percentage = percent });
                    }
                }
            }
        }
        return temp;
    }

    public List<int> GetSkillIds(int playerLevel)
    {
        // Uses the cached mode's cumulative lists, so playerLevel 3 or more covers all three
        // levels.
        List<CharacterLevelInfo.Skills> skills = GetSkills(playerLevel);
        List<int> temp = new List<int>();
        int skill = -1;
        int percent = -1;
        foreach (CharacterLevelInfo.Skills item in skills)
        {
            int.TryParse(item.mastery, out skill);
            int.TryParse(item.percent, out percent);
            // Entries whose mastery is not a positive number are dropped, so the result can be
            // shorter than the merged list.
            if (skill > 0)
                temp.Add(skill);
        }
        return temp;
    }
}
