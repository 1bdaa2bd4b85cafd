/*
 * Maps a mission image name to one of four editor-set sprites; "world_tour" and any unknown name
 * both return dailyAll.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Data/Missions Icon Data")]
public class MissionsIconData : ScriptableObject
{
    public Sprite dailyRun;
    public Sprite dailyRope;
    public Sprite dailyCar;
    public Sprite dailyAll;

    public Sprite GetMissionIcon(string imageName)
    {
        switch (imageName)
        {
            case "world_tour":
                return dailyAll;
            case "daily_run":
                return dailyRun;
            case "daily_rope":
                return dailyRope;
            case "daily_car":
                return dailyCar;

            default:
                return dailyAll;
        }
    }
}
