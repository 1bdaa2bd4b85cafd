/*
 * Spawns a car player for a slot index, lines the slots up leftward from the first start position,
 * and applies character and car skills to it.
 */
using UnityEngine;

public class CarCharacterBuilder : FunRaceCharacterBuilder
{
    public override BasePlayer GeneratePlayer(int index)
    {
        float spacing = 2.5f;
        StartPosition = Map.Instance.GetFirstPlayerStartPosition() + new Vector2(-2f, PlayerPrefab.transform.localScale.y / 2f + 0.5f);
        // Each index sits 2.5 units further left, so index 2 starts five units behind index 0. The
        // VehiclePlayer lives on the first child, and ObjectAwake runs before Init.
        GameObject playerObject = Object.Instantiate(PlayerPrefab, StartPosition + new Vector2(-index * spacing, 0f), Quaternion.identity);
        VehiclePlayer vehiclePlayer = playerObject.transform.GetChild(0).GetComponent<VehiclePlayer>();
        vehiclePlayer.ObjectAwake();
        vehiclePlayer.Init(index);
        SetCharacterSkills(vehiclePlayer);
        CarSkillSetter carSkill = new CarSkillSetter(vehiclePlayer);
        carSkill.SetSkills();
        return vehiclePlayer;
    }
}
