/*
 * MonoBehaviour with an empty constructor, Start and Update, and no behavior.
 */
using UnityEngine;

public class SkillIcon : MonoBehaviour
{
    public SkillIcon()
    {

    }

    void Start()
    {

    }

    void Update()
    {

    }
}
