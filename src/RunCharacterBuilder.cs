/*
 * Spawns the run-mode player for an index and lines players up to the left, 1.5 units apart. It
 * then wakes and initialises the player and applies the general skills before the run skills.
 */
using UnityEngine;

public class RunCharacterBuilder : FunRaceCharacterBuilder
{
    public override BasePlayer GeneratePlayer(int index)
    {
        float distanceBetweenPlayer = 1.5f;

        StartPosition = Map.Instance.GetFirstPlayerStartPosition() + new Vector2(-2, PlayerPrefab.transform.localScale.y / 2 + 0.5f);

        // For example, index 2 spawns 3 units left of StartPosition.
        GameObject runnerPlayer = Object.Instantiate(PlayerPrefab, StartPosition + new Vector2(-index * distanceBetweenPlayer, 0),Quaternion.identity);

        var playerObject = runnerPlayer.GetComponent<Player>();

        playerObject.ObjectAwake();
        playerObject.Init(index);

        SetCharacterSkills(playerObject);

        RunSkillSetter skillSetter = new RunSkillSetter(playerObject);
        skillSetter.SetSkills();
        return playerObject;
    }
}
