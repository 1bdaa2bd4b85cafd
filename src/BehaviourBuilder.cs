/// <summary>
/// Base builder whose InitBehaviour hands a level object to the behaviour's managed AI through
/// SetAIProperties.
/// </summary>
public abstract class BehaviourBuilder
{
    public void InitBehaviour(AIBehaviour aIBehaviour, object aiLevel)
    {
        var newAI = aIBehaviour.GetManagedAI();
        newAI.SetAIProperties(aiLevel);
    }

    public abstract void SetupBehaviour(int level);
}
