/*
 * Forwards each animation call to every Animable in AnimableObjects, in array order, so one call
 * drives the whole group; Init should run before the play and stop calls.
 */
using UnityEngine;

public class AnimationManager : MonoBehaviour
{
    public Animable[] AnimableObjects;    

    public void Init()
    {        
        for (int i = 0; i < AnimableObjects.Length; i++)
        {
            AnimableObjects[i].Init();
        }
    }

    public void PlayAnimation()
    {
        for (int i = 0; i < AnimableObjects.Length; i++)
        {
            AnimableObjects[i].PlayAnimation();
        }
    }

    public void PlayLoopAnimation()
    {
        for (int i = 0; i < AnimableObjects.Length; i++)
        {
            AnimableObjects[i].PlayLoopAnimation();
        }
    }

    public void StopAnimation()
    {
        for (int i = 0; i < AnimableObjects.Length; i++)
        {
            AnimableObjects[i].StopAnimation();
        }
    }
}
