/*
 * Spawns the rope-mode player for an index and lines players up to the left, 1.5 units apart. It
 * then wakes and initialises the player and applies the general skills before the rope skills.
 */
using UnityEngine;

public class RopeCharacterBuilder : FunRaceCharacterBuilder
{

    public override BasePlayer GeneratePlayer(int index)
    {
        float distanceBetweenPlayer = 1.5f;

        StartPosition = Map.Instance.GetFirstPlayerStartPosition() + new Vector2(-2, PlayerPrefab.transform.localScale.y / 2 + 0.5f);

        // Each index moves the spawn further left; for example, index 2 spawns 3 units left of
        // StartPosition.
        GameObject ropePlayer = Object.Instantiate(PlayerPrefab, StartPosition + new Vector2(-index * distanceBetweenPlayer, 0), Quaternion.identity);

        var ropePlayerObject = ropePlayer.GetComponent<RopePlayer>();

        ropePlayerObject.ObjectAwake();
        ropePlayerObject.Init(index);

        SetCharacterSkills(ropePlayerObject);

        RopeSkillSetter skillSetter = new RopeSkillSetter(ropePlayerObject);
        skillSetter.SetSkills();
        return ropePlayerObject;
    }
}
