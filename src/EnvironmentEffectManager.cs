/*
 * Lazily created singleton that routes power-up types to their effect objects. The first read of
 * Instance finds a manager in the scene and calls Init, which has the subclass build the
 * dictionary and then initialises every effect in it, so an override must fill the dictionary
 * before InitEnvironmentEffects runs. Which subclass sits in the scene decides the set of playable
 * effects.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnvironmentEffectManager : MonoBehaviour
{
    private static EnvironmentEffectManager instance;

    public EnvironmentEffectData Data;
    protected Dictionary<PowerUpType, EnvironmentEffect> EnvironmentEffectDictionary;

    public static EnvironmentEffectManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(EnvironmentEffectManager)) as EnvironmentEffectManager;
                instance.Init();
            }

            return instance;
        }
    }

    public void Init()
    {
        SetupEnvironmentEffectDictionary();
        InitEnvironmentEffects();
    }

    public virtual void SetupEnvironmentEffectDictionary() { }

    public void InitEnvironmentEffects()
    {
        foreach (KeyValuePair<PowerUpType, EnvironmentEffect> i in EnvironmentEffectDictionary)
            i.Value.Init();
    }

    public void PlayEffect(PowerUpType type, float duration)
    {
        // Types not mapped by the active subclass are ignored silently.
        if (EnvironmentEffectDictionary.ContainsKey(type))
            EnvironmentEffectDictionary[type].PlayEffect(duration);
    }

    public void StopEffect(PowerUpType type)
    {
        if (EnvironmentEffectDictionary.ContainsKey(type))
            EnvironmentEffectDictionary[type].StopEffect();
    }
}
