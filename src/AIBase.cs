/*
 * Abstract base for a bot controller. Subclasses implement the per-frame update and the level,
 * mistake-rate, behaviour and power-up hooks. The base holds the controlled player and a slow-down
 * weight that behaviours set and others read back.
 */
using UnityEngine;


public abstract class AIBase
{
    public BasePlayer controlledPlayer;
    protected AIBehaviour currentBehaviour;

    protected int previousLevel;
    private float slowDownEffect;
    public abstract void MyUpdate();
    public abstract void ChangeMistakeFrequency(float value);
    public abstract void ChangeAILevel(int level);
    public abstract void SetAIBehaviour(AIBehaviour aIBehaviour);
    public abstract void OnDestroy();
    public abstract bool PowerUpCanBeUsed();
    public void SetSlowDownWeight(float slowDownWeight)
    {
        slowDownEffect = slowDownWeight;
    }
    public float GetSlowDownWeight()
    {
        return slowDownEffect;
    }
    public virtual void SetAIProperties(object propertyContainer)
    {

    }
    public void SetControlledPlayer()
    {
        // Reads the player from FunRaceGameController.Instance, so that instance must exist before
        // this is called.
        controlledPlayer = FunRaceGameController.Instance.GetControllingPlayer();
    }
    public virtual void WaitForControlledPlayer(bool val)
    {
        
    }

    public int GetCurrentAILevel()
    {
        return previousLevel;
    }
}
