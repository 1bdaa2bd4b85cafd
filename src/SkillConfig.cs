/*
 * JSON shape for the skill config: a status, a version and skill entries that GetSkillInfo looks
 * up by id.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SkillConfig
{
    public string status;
    public uint version;
    public List<SkillInfo> mastery;

    public SkillConfig()
    {
        mastery = new List<SkillInfo>();
    }
}

[Serializable]
public class SkillInfo
{
    public int gametype;
    public int id;
    public string name;
}
