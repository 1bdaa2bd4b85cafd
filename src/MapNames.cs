/*
 * Turns a game type and a one-based map number into a map display name.
 */
using UnityEngine;

public static class MapNames
{
    public static readonly string[] RunMapNames = { "Spring", "Ice", "Desert" };
    public static readonly string[] RopeMapNames = { "Spring", "Ice", "Desert" };
    public static readonly string[] CarMapNames = { "Spring", "Ice", "Desert" };

    public static string GetMapName(GameType gameType, int mapNo)
    {
        switch (gameType)
        {
            case GameType.Run:
                // mapNo is one-based: 1 gives "Spring" and 3 gives "Desert", while 0 or any number
                // above the array length throws IndexOutOfRangeException.
                return RunMapNames[mapNo - 1];

            case GameType.Rope:
                return RopeMapNames[mapNo - 1];

            case GameType.Car:
                return CarMapNames[mapNo - 1];

            default:
                // Any GameType other than these three returns this text instead of throwing.
                return "INVALID MAP";
        }
    }
}
