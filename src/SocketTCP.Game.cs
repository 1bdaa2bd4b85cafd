using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// What the game keeps on the socket besides the connection (the room and race it is in, the server type)
/// and the socket's start. The host or a test sets server and port (and SocketUDP's port and localPort)
/// right after the object is made: Start connects, and Init uses its fixed address only when nothing set one.
/// </summary>
public partial class SocketTCP
{
    public GameType gameType;
    public RoomType roomType;
    public bool isBotGame;
    public int currentRoomID;
    public List<LobbyPlayer> playersInLobby = new List<LobbyPlayer>();
    public ServerType serverType;

    private LoginManager loginManager;

    public bool IsBotGame()
    {
        return isBotGame;
    }

    /// <summary>
    /// LoginManager and PingCalculator sit on this object, as their callers expect; the UDP socket reports
    /// to this one.
    /// </summary>
    void Awake()
    {
        loginManager = GetComponent<LoginManager>();
        if (loginManager == null)
        {
            loginManager = gameObject.AddComponent<LoginManager>();
        }
        if (GetComponent<PingCalculator>() == null)
        {
            gameObject.AddComponent<PingCalculator>();
        }
        udpSocket = Singleton<SocketUDP>.Instance;
        udpSocket.SetParent(this);
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void Start()
    {
        Init();
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    /// <summary>
    /// Listeners added with ListenAndRemoveSceneChanges belong to the scene that added them; the next scene
    /// adds its own in Start, after this.
    /// </summary>
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (removeAction == null)
        {
            return;
        }
        foreach (int action in removeAction)
        {
            RemoveListener(action);
        }
        removeAction.Clear();
    }
}
