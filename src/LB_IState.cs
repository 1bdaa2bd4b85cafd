/// <summary>
/// One state of a state machine. Enter, Execute and Exit each receive the entity being driven.
/// </summary>
public interface LB_IState<EntityType> where EntityType : class
{
    void Enter(EntityType affectee);
    void Execute(EntityType affectee);
    void Exit(EntityType affectee);
}
