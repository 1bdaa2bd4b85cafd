/// <summary>
/// Has the same signature as the GameMessageEventCallback delegate, so the method can be passed as
/// one.
/// </summary>
public interface FR_IGameServerMessageHandler
{
    void GameMessageEventCallback(FR_GameMessageEvent e);
}
