/*
 * Abstract bot behaviour tied to one AIBase; SetManagedAI stores that AI and passes this behaviour
 * to its SetAIBehaviour, so each side holds the other.
 */
using UnityEngine;


public abstract class AIBehaviour
{
    protected AIBase managedAi;

    protected bool canBePowerUpUse;

    protected float dynamicBehaviourChangeTime = 1.5f;

    protected float dynamicBehaviourTime;

    public abstract void BehaviourUpdate();

    public abstract void MakeDecision();
    public void SetManagedAI(AIBase aiBase)
    {
        managedAi = aiBase;
        managedAi.SetAIBehaviour(this);
    }
    public AIBase GetManagedAI()
    {
        return managedAi;
    }
    public bool GetCanbePowerUpUse()
    {
        return canBePowerUpUse;
    }
}
