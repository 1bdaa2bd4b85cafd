/// <summary>
/// Matches FR_IGameServerMessageHandler.GameMessageEventCallback, so that method converts to this
/// delegate.
/// </summary>
public delegate void GameMessageEventCallback(FR_GameMessageEvent e);
