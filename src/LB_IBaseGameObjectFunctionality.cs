/// <summary>
/// Lifecycle hooks named after Unity's, plus an initializer taking any number of arguments.
/// </summary>
public interface LB_IBaseGameObjectFunctionality
{
    void LB_Init(params object[] initializerList);
    void LB_Awake();
    void LB_Start();
    void LB_Update();
    void LB_FixedUpdate();
}
