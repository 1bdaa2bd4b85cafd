using System;

/// <summary>
/// One chest definition. lockSecond is a duration in seconds.
/// </summary>
[Serializable]
public struct ChestType
{
    public string name;
    public string imageName;
    public int lockSecond;
}
