/*
 * Abstract Unity component that builds race players: subclasses create a player for an index,
 * SetCharacterSkills looks up the player's skin in the character config and adds skills from each
 * level up to the player's level for the current game type, and GenerateratePlatformPlayer spawns
 * a platform player placed by rank.
 */
using UnityEngine;

public abstract class FunRaceCharacterBuilder : MonoBehaviour
{
    public GameObject PlatformPlayerPrefab;
    public GameObject PlayerPrefab;
    protected Vector2 StartPosition;

    public abstract BasePlayer GeneratePlayer(int index);

    /// <summary>
    /// The loop does not stop at the first match, so every config entry whose id equals SkinID adds
    /// its skills and then sets the character info.
    /// </summary>
    public void SetCharacterSkills(BasePlayer player)
    {
        var allCharacters = CharacterManager.Instance.GetAllCharactersFromConfig();
        foreach (var character in allCharacters)
        {
            if (player.SkinID == character.id)
            {
                GetCharacterSkills(player, character);
                player.SetCharacterInfo(character);
            }
        }
    }

    private void GetCharacterSkills(BasePlayer player, CharacterInfo characterInfo)
    {
         // Levels are 1-based: a level of 3 with 5 configured levels adds the skills of levels 1,
         // 2 and 3, while level 0, a negative level or one above the count adds nothing.
         if(player.PlayerLevel <= characterInfo.GetLevelCount() && player.PlayerLevel > 0 && characterInfo.GetLevelCount() > 0)
         {
            for (int i = 1; i <= player.PlayerLevel; i++)
            {
                var characterlevelInfo = characterInfo.GetCharacterLevelInfo(i);
                AddCharacterskills(player,characterlevelInfo);
            }
         }
    }

    private void AddCharacterskills(BasePlayer player, CharacterLevelInfo characterLevelInfo)
    {
        // The current game type on the SocketTCP singleton, cast to int, indexes gameType to pick
        // the skill list for this mode.
        if (characterLevelInfo.gameType[(int)Singleton<SocketTCP>.Instance.gameType].skills == null)
        {
            return;
        }

        foreach (var skill in characterLevelInfo.gameType[(int)Singleton<SocketTCP>.Instance.gameType].skills)
        {
            int mastery = -1;
            int percent = -1;
            // TryParse writes 0 to its out value when parsing fails, so the -1 starting values are
            // replaced and a bad mastery or percent string becomes 0.
            int.TryParse(skill.mastery, out mastery);
            int.TryParse(skill.percent, out percent);

            if (mastery == FunRaceCommons.CharacterCommons.ChracterSkillCommons.ERROR_PRONE_MASTERY_VALUE)
            {
                continue;
            }

            player.AddCharacterSkill(FunRaceHelpers.CharacterHelpers.MapToCharacterSkillEnum(mastery)
                                    , percent);
        }
    }

    public PlatformPlayer GenerateratePlatformPlayer(int id, string nickname, int level, int rank, bool isControlling)
    {
        PlatformPlayer player = Instantiate(PlatformPlayerPrefab).GetComponent<PlatformPlayer>();
        player.SetPlatformPlayerSetting(id, nickname, level, rank, isControlling);
        // The position comes from the level builder for the given rank, so the rank passed here
        // decides where the platform appears.
        player.transform.position = FunRaceGameController.Instance.LevelBuilder.GetPlayerPlatformPosition(rank);
        return player;
    }
}
