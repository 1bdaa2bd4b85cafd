/// <summary>
/// One AI state tagged by a RunAIState value and driven through MyUpdate.
/// </summary>
public interface IState
{
    RunAIState State { get; }
    void MyUpdate();
    void StateStarted();
    bool CanTransitionAnyState();
}
