/*
 * Base for skill setups: subclasses must implement SetSkills, while the speed bonus defaults to no
 * effect.
 */
using UnityEngine;


public abstract class SkillSetter
{
    public float GetPercantageOf(float val, float percantage)
    {
        return (val * percantage) / 100.0f;
    }

    public virtual void SetCharacterSpeedBonus(int speedBonusPercantage)
    {
        //nothing
    }
    public abstract void SetSkills();
}
