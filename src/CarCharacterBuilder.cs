using UnityEngine;

public class CarCharacterBuilder : FunRaceCharacterBuilder
{
    public override BasePlayer GeneratePlayer(int index)
    {
        // Horizontal spacing in units between the starting spots of successive racers.
        float percentage = 2.5f;
        StartPosition = Map.Instance.GetFirstPlayerStartPosition() + new Vector2(-2f, PlayerPrefab.transform.localScale.y / 2f + 0.5f);
        // Index 0 spawns at the start point and each higher index 2.5 units further left.
        GameObject temp = Object.Instantiate(PlayerPrefab, StartPosition + new Vector2(-index * percentage, 0f), Quaternion.identity);
        // VehiclePlayer has to be on the first child of the prefab root.
        VehiclePlayer _char = temp.transform.GetChild(0).GetComponent<VehiclePlayer>();
        _char.ObjectAwake();
        _char.Init(index);
        SetCharacterSkills(_char);
        CarSkillSetter carSkill = new CarSkillSetter(_char);
        carSkill.SetSkills();
        return _char;
    }
}
