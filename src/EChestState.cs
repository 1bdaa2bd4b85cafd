/// <summary>
/// empty is 0, so a default value means no chest.
/// </summary>
public enum EChestState
{
    empty,
    readyToOpen,
    waiting,
    locked
}
