public enum EMenu
{
    none,
    main,
    play,
    market,
    characters,
    missions,
    social,
    settings,
    animationPanel,
    gameStarting,
    gamePlay,
    endGame,
    commons,
    waiting,
    socialWaiting,
    message,
    loading,
    modeSelection,
    countdown,
    config,
    characterUnlocked,
    /// <summary>
    /// In-game menus are fixed from 1000 up, leaving room to add ordinary menus before them.
    /// </summary>
    runInGame = 1000,
    ropeInGame = 1001,
    carInGame = 1002
}
