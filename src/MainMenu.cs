/*
 * Drives the main menu screen. It switches between the signing-in, waiting and room-login panels,
 * restores the last game mode and AI level from PlayerPrefs, and leads the player from a mode
 * toggle to a player-count button to one of three map buttons. Picking a mode sets the socket's
 * game type and shows that mode's list. A count button then places the map row, gives the three
 * MapButtons room IDs and rebinds their clicks, and a map click asks RoomManager to log into that
 * room. Online data from the TCP socket is moved to the main thread, cached, and pushed to every
 * room and map button.
 */
using System;
using System.Collections.Generic;
using FunRaceSounds;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Cached in Start from Camera.main; PlayButtonClick uses its position as the sound origin, so
    /// a click handled before Start would find it null.
    /// </summary>
    private Transform cameraTransform;

    /// <summary>
    /// Flipped by AITestToggle, which also writes the new value to PlayerPrefs under "AITest" as
    /// the text of the bool.
    /// </summary>
    [SerializeField]
    bool _isAiTest = false;
    public MenuManager _menuManager;
	public Canvas TestCanvas;

    public InputField roomField;
    /// <summary>
    /// Static handle to the menu; Awake overwrites it, so if two menus awake the later one wins.
    /// </summary>
    public static MainMenu instance;
    public GameObject waitPanel;
    public GameObject loginPanel;
    public TextMeshProUGUI waitText;
    public GameObject bg;
    /// <summary>
    /// Each button receives the same raw data string in UpdateOnlineText.
    /// </summary>
    public List<RoomButton> rooms;
    public GameObject runList;
    public GameObject ropeList;
    public GameObject carList;
    public Toggle newCarToggle;
    public GameObject mapParent;
    /// <summary>
    /// The three map choices; their roomID values and click handlers are rewritten every time a
    /// player-count button is pressed.
    /// </summary>
    public MapButton map1;
    public MapButton map2;
    public MapButton map3;
    /// <summary>
    /// Last string passed to UpdateOnlineText, kept so map buttons rebound later can be filled
    /// without waiting for the next server message.
    /// </summary>
    private string lastOnlineData;

    /// <summary>
    /// Set by BotToggle and passed unchanged as the last argument of RoomManager.LoginToRoom.
    /// </summary>
    public bool isBotGame;

    public Toggle runToggle;
    public Toggle ropeToggle;
    public Toggle carToggle;

    /// <summary>
    /// Player-count buttons; the anchored x of the chosen one, offset by its parent's left edge,
    /// decides where the map row appears.
    /// </summary>
    public RectTransform button1;
    public RectTransform button2;
    public RectTransform button3;
    public RectTransform button4;

    public GameObject mainCanvas;
    public GameObject characterCanvas;
    public GameObject characterAnim;

    public TMP_Dropdown dropdownAILevel;
    /// <summary>
    /// Set only by SetAILevel; unlike LastAILevel it is not written to PlayerPrefs.
    /// </summary>
    public int AILevel;


    /// <summary>
    /// Runs before any Start, so the signing-in panel is showing and the login panel hidden from
    /// the first frame until a ChangeStateTo method changes them.
    /// </summary>
    private void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        instance = this;
        ChangeToSignIntoGame();
        ResizeBackgroundImage();
    }

    private void ResizeBackgroundImage()
    {
        float screenWidth = CameraManager.Instance.GetScreenWidth();
        float normalBgWidth = 0.09765625f;
        float resizeScale = normalBgWidth * screenWidth;
    }

    /// <summary>
    /// Restores the saved AI level and game mode, then subscribes to server message 204.
    /// </summary>
    private void Start()
    {
        if (dropdownAILevel != null){
            dropdownAILevel.value = LastAILevel;
        }
        // "LastType" is only read here: 1 turns on run, 2 turns on rope, and any other value,
        // including the default 3, turns on car. Setting isOn raises the toggle's own
        // value-changed event.
        int lastRoomType = PlayerPrefs.GetInt("LastType", 3);

        if(lastRoomType == 1) {
            runToggle.isOn = true;
        } else if(lastRoomType == 2) {
            ropeToggle.isOn = true;
        } else {
            carToggle.isOn = true;
        }

        // The callback is re-posted through UnityMainThreadDispatcher so UI objects are touched
        // only on Unity's main thread, and the data is dropped unless the scene at build index 1
        // is active when it runs.
        Singleton<SocketTCP>.Instance.Listen(204, (int action, string response) => 
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                if (SceneManager.GetActiveScene().buildIndex == 1)
                {
                    UpdateOnlineText(response); 
                }
            });
        }, false);

				// Looked up once; PlayButtonClick depends on this having run.
				cameraTransform = Camera.main.transform;
    }


    /// <summary>
    /// The four panel-state methods each set the wait caption, show waitPanel and hide loginPanel;
    /// they differ only in the text. GoTo*Room calls ChangeStateToWaiting right before logging into
    /// a room.
    /// </summary>
    public void ChangeToSignIntoGame()
    {
        waitText.text = "Signing into game...";
        waitPanel.SetActive(true);
        loginPanel.SetActive(false);
    }
    public void ChangeStateToWaiting()
    {
        waitText.text = "Loginning to room...";
        loginPanel.SetActive(false);
        waitPanel.SetActive(true);
    }
    public void ChangeStateToLogin()
    {
        waitText.text = "Waiting other players...";
        loginPanel.SetActive(false);
        waitPanel.SetActive(true);
    }
    public void LoginUnavailable()
    {
        waitText.text = "Room is unavailable";
        loginPanel.SetActive(false);
        waitPanel.SetActive(true);
    }
    /// <summary>
    /// With isClose true it logs out of the room and shows the login panel only after a 205 reply
    /// containing "ok"; any other reply leaves the wait panel up. With false it shows the login
    /// panel at once.
    /// </summary>
    public void ChangeStateToLobby(bool isClose)
    {
        if (isClose)
        {
            Singleton<SocketTCP>.Instance.LogoutRoom();
            Singleton<SocketTCP>.Instance.Listen(205, (int action, string response) =>
            {
                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                {
                    if(response.Contains("ok")) {
                        // currentRoomID is read when the reply is handled, after the logout, not
                        // when ChangeStateToLobby was called.
                        roomField.text = Singleton<SocketTCP>.Instance.currentRoomID.ToString();
                        loginPanel.SetActive(true);
                        waitPanel.SetActive(false);
                    }
                    
                });
            }, true);
        }
        else
        {
            roomField.text = Singleton<SocketTCP>.Instance.currentRoomID.ToString();
            loginPanel.SetActive(true);
            waitPanel.SetActive(false);
        }
    }
    /// <summary>
    /// Entry point for a player-count button in run mode: refreshes the three map backgrounds for
    /// that count, then rebinds the map buttons to run rooms.
    /// </summary>
    public void PlayerButtonForRun(int playerCount)
    {
        SetMapButtonBGs(playerCount);
        SetMapButtonToRun(playerCount);
    }

    /// <summary>
    /// Same as PlayerButtonForRun, but the map buttons are bound to rope rooms.
    /// </summary>
    public void PlayerButtonForRope(int playerCount)
    {
        SetMapButtonBGs(playerCount);
        SetMapButtonToRope(playerCount);
    }

    /// <summary>
    /// Same as PlayerButtonForRun, but the map buttons are bound to car rooms.
    /// </summary>
    public void PlayerButtonForCar(int playerCount)
    {
        SetMapButtonBGs(playerCount);
        SetMapButtonToCar(playerCount);
    }

    private void PlayButtonClick()
    {
        AudioController.Instance.PlaySound(SoundTypes.powerUpButtonTriggered, cameraTransform.position);
    }

    /// <summary>
    /// Caches the data before forwarding it, so SetMapOnlineData and later rebinds see the newest
    /// string.
    /// </summary>
    public void UpdateOnlineText(string data)
    {
        lastOnlineData = data;
        foreach (RoomButton rb in rooms)
        {
            rb.SetOnlineText(data);
        }
        SetMapOnlineData();
    }

    private void SetMapOnlineData()
    {
        // Null or empty means no server data has arrived yet, so the map buttons keep their
        // current text.
        if (string.IsNullOrEmpty(lastOnlineData)){
            return;
        }
        map1.SetOnlineText(lastOnlineData);
        map2.SetOnlineText(lastOnlineData);
        map3.SetOnlineText(lastOnlineData);
    }

    private void SetMapButtonBGs(int count)
    {
        map1.SetBGSprite(count);
        map2.SetBGSprite(count);
        map3.SetBGSprite(count);
    }


    public void BotToggle(bool isOn){
        isBotGame = isOn;
    }

    /// <summary>
    /// Ignores the toggle's value and flips the stored flag, so the flag matches the UI only if
    /// this runs exactly once per change.
    /// </summary>
    public void AITestToggle(){
        _isAiTest = !_isAiTest;
				PlayerPrefs.SetString("AITest", _isAiTest.ToString());
    }

    /// <summary>
    /// Sets all three toggles so exactly one is on before ChangeToggle reads them.
    /// </summary>
    public void SelectRunToggle()
    {
        runToggle.isOn = true;
        ropeToggle.isOn = false;
        carToggle.isOn = false;
        ChangeToggle();
    }

    public void SelectRopeToggle()
    {
        runToggle.isOn = false;
        ropeToggle.isOn = true;
        carToggle.isOn = false;
        ChangeToggle();
    }

    public void SelectCarToggle()
    {
        runToggle.isOn = false;
        ropeToggle.isOn = false;
        carToggle.isOn = true;
        ChangeToggle();
    }

    /// <summary>
    /// Checks run, then rope, then car and takes the first that is on. The map row is hidden first
    /// and stays hidden until a SetMapButtonTo method reactivates it. If no toggle is on, only the
    /// map row is hidden and gameType keeps its old value.
    /// </summary>
    public void ChangeToggle()
    {
        mapParent.SetActive(false);
        if (runToggle.isOn)
        {
            Singleton<SocketTCP>.Instance.gameType = GameType.Run;
            runList.SetActive(true);
            ropeList.SetActive(false);
            carList.SetActive(false);
        }
        else if (ropeToggle.isOn)
        {
            Singleton<SocketTCP>.Instance.gameType = GameType.Rope;
            runList.SetActive(false);
            ropeList.SetActive(true);
            carList.SetActive(false);
        }
        else if (carToggle.isOn)
        {
            Singleton<SocketTCP>.Instance.gameType = GameType.Car;
            runList.SetActive(false);
            ropeList.SetActive(false);
            carList.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the map row and records the count on the UDP socket singleton. It clears the old
    /// listeners, moves the row under the chosen count button, and gives the three maps IDs whose
    /// tens digit is the count and units digit the map: count 3 gives 31, 32, 33. Each map is then
    /// bound to GoToRunRoom. A count outside 1 to 4 leaves the row visible with no listeners and
    /// the old roomIDs.
    /// </summary>
    private void SetMapButtonToRun(int count)
    {
        mapParent.gameObject.SetActive(true);
        Singleton<SocketUDP>.Instance.playerCountInRoom = count;
        // RemoveAllListeners drops only listeners added at runtime with AddListener; without it
        // each count press would stack another handler and one click would log in several times.
        map1.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
        map2.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
        map3.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
        // Left edge of the count buttons' parent in its local space. The row's x is this plus the
        // chosen button's anchored x: xMin -400 with button2 at 150 puts the row at -250.
        float start = button1.parent.GetComponent<RectTransform>().rect.xMin;

        if (count == 1) {
          mapParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(start + button1.anchoredPosition.x, -340);
          map1.roomID = 11;
          map2.roomID = 12;
          map3.roomID = 13;

          // The delegate reads map1.roomID when clicked, not when added, so a click uses whatever
          // ID the latest count press assigned.
          map1.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToRunRoom(map1.roomID);
          });
          map2.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToRunRoom(map2.roomID);
          });
          map3.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToRunRoom(map3.roomID);
          });
        } else if (count == 2) {
          mapParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(start + button2.anchoredPosition.x, -340);

          map1.roomID = 21;
          map2.roomID = 22;
          map3.roomID = 23;

          map1.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToRunRoom(map1.roomID);
          });
          map2.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToRunRoom(map2.roomID);
          });
          map3.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToRunRoom(map3.roomID);
          });
        }
        else if (count == 3)
        {
          mapParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(start + button3.anchoredPosition.x, -340);
          map1.roomID = 31;
          map2.roomID = 32;
          map3.roomID = 33;

          map1.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToRunRoom(map1.roomID);
          });
          map2.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToRunRoom(map2.roomID);
          });
          map3.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToRunRoom(map3.roomID);
          });
        }
        else if (count == 4)
        {
          mapParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(start + button4.anchoredPosition.x, -340);
          map1.roomID = 41;
          map2.roomID = 42;
          map3.roomID = 43;

          map1.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToRunRoom(map1.roomID);
          });
          map2.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToRunRoom(map2.roomID);
          });
          map3.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToRunRoom(map3.roomID);
          });
        }
        // Applies the cached server data to the rebound buttons right away.
        SetMapOnlineData();
    }

    /// <summary>
    /// Same steps as SetMapButtonToRun, but the IDs gain a leading 1 (count 2 gives 121, 122, 123)
    /// and clicks go to GoToRopeRoom.
    /// </summary>
    private void SetMapButtonToRope(int count)
    {
        mapParent.gameObject.SetActive(true);
        Singleton<SocketUDP>.Instance.playerCountInRoom = count;
        map1.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
        map2.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
        map3.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
        float start = button1.parent.GetComponent<RectTransform>().rect.xMin;

        if (count == 1) {
          mapParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(start + button1.anchoredPosition.x, -340);

          map1.roomID = 111;
          map2.roomID = 112;
          map3.roomID = 113;

          map1.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToRopeRoom(map1.roomID);
          });
          map2.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToRopeRoom(map2.roomID);
          });
          map3.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToRopeRoom(map3.roomID);
          });
        } else if (count == 2) {
          mapParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(start + button2.anchoredPosition.x, -340);

          map1.roomID = 121;
          map2.roomID = 122;
          map3.roomID = 123;

          map1.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToRopeRoom(map1.roomID);
          });
          map2.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToRopeRoom(map2.roomID);
          });
          map3.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToRopeRoom(map3.roomID);
          });
        }
        else if (count == 3)
        {
          mapParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(start + button3.anchoredPosition.x, -340);

          map1.roomID = 131;
          map2.roomID = 132;
          map3.roomID = 133;

          map1.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToRopeRoom(map1.roomID);
          });
          map2.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToRopeRoom(map2.roomID);
          });
          map3.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToRopeRoom(map3.roomID);
          });
        }
        else if (count == 4)
        {
          mapParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(start + button4.anchoredPosition.x, -340);

          map1.roomID = 141;
          map2.roomID = 142;
          map3.roomID = 143;

          map1.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToRopeRoom(map1.roomID);
          });
          map2.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToRopeRoom(map2.roomID);
          });
          map3.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToRopeRoom(map3.roomID);
          });
        }
        SetMapOnlineData();
    }

    /// <summary>
    /// Same steps as SetMapButtonToRun, but the IDs gain a leading 2 (count 4 gives 241, 242, 243)
    /// and clicks go to GoToCarRoom.
    /// </summary>
    private void SetMapButtonToCar(int count)
    {
        mapParent.gameObject.SetActive(true);
        Singleton<SocketUDP>.Instance.playerCountInRoom = count;
        map1.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
        map2.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
        map3.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
        float start = button1.parent.GetComponent<RectTransform>().rect.xMin;

        if (count == 1) {
          mapParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(start + button1.anchoredPosition.x, -340);

          map1.roomID = 211;
          map2.roomID = 212;
          map3.roomID = 213;

          map1.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToCarRoom(map1.roomID);
          });
          map2.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToCarRoom(map2.roomID);
          });
          map3.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToCarRoom(map3.roomID);
          });
        } else if (count == 2) {
          mapParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(start + button2.anchoredPosition.x, -340);

          map1.roomID = 221;
          map2.roomID = 222;
          map3.roomID = 223;

          map1.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToCarRoom(map1.roomID);
          });
          map2.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToCarRoom(map2.roomID);
          });
          map3.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToCarRoom(map3.roomID);
          });
        }
        else if (count == 3)
        {
          mapParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(start + button3.anchoredPosition.x, -340);

          map1.roomID = 231;
          map2.roomID = 232;
          map3.roomID = 233;

          map1.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToCarRoom(map1.roomID);
          });
          map2.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToCarRoom(map2.roomID);
          });
          map3.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToCarRoom(map3.roomID);
          });
        }
        else if (count == 4)
        {
          mapParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(start + button4.anchoredPosition.x, -340);
          map1.roomID = 241;
          map2.roomID = 242;
          map3.roomID = 243;

          map1.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToCarRoom(map1.roomID);
          });
          map2.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToCarRoom(map2.roomID);
          });
          map3.gameObject.GetComponent<Button>().onClick.AddListener(delegate 
          {
            GoToCarRoom(map3.roomID);
          });
        }
        SetMapOnlineData();
    }

    /// <summary>
    /// Plays the click sound, shows the waiting panel, stores 0 under "IsEditorMode" and sets the
    /// game type before logging in.
    /// </summary>
    public void GoToRunRoom(int id)
    {
        PlayButtonClick();
        ChangeStateToWaiting();
        PlayerPrefs.SetInt("IsEditorMode",0);
        Singleton<SocketTCP>.Instance.gameType = GameType.Run;
        // The player count is whatever the last SetMapButtonTo call stored. id % 10 is the units
        // digit the SetMapButtonTo methods gave the map (213 gives 3). Random.Range with ints
        // excludes the upper bound, so the value is 0 to 3.
        RoomManager.instance.LoginToRoom(id, Singleton<SocketUDP>.Instance.playerCountInRoom, GameType.Run, id % 10, GetNickname(), UnityEngine.Random.Range(0,4), isBotGame);
    }
    /// <summary>
    /// Same as GoToRunRoom with GameType.Rope; rope IDs such as 122 still pass 2 as id % 10.
    /// </summary>
    public void GoToRopeRoom(int id)
    {
        PlayButtonClick();
        ChangeStateToWaiting();
        PlayerPrefs.SetInt("IsEditorMode", 0);
        Singleton<SocketTCP>.Instance.gameType = GameType.Rope;
        RoomManager.instance.LoginToRoom(id, Singleton<SocketUDP>.Instance.playerCountInRoom, GameType.Rope, id % 10, GetNickname(), UnityEngine.Random.Range(0,4), isBotGame);
    }
    /// <summary>
    /// Same as GoToRunRoom with GameType.Car; car IDs such as 241 pass 1 as id % 10.
    /// </summary>
    public void GoToCarRoom(int id)
    {
        PlayButtonClick();
        ChangeStateToWaiting();
        PlayerPrefs.SetInt("IsEditorMode", 0);
        Singleton<SocketTCP>.Instance.gameType = GameType.Car;
        RoomManager.instance.LoginToRoom(id, Singleton<SocketUDP>.Instance.playerCountInRoom, GameType.Car, id % 10, GetNickname(), UnityEngine.Random.Range(0,4), isBotGame);
    }

    string GetNickname()
    {
        return PlayerPrefs.GetString("Nickname");
    }

    public void OpenCharacterPage()
    {
        mainCanvas.SetActive(false);
        characterCanvas.SetActive(true);
        characterAnim.SetActive(true);
    }

    /// <summary>
    /// Reverses OpenCharacterPage, then calls ChangeToggle, which hides the map row and reapplies
    /// gameType from the toggles.
    /// </summary>
    public void CloseCharacterPage()
    {
        mainCanvas.SetActive(true);
        characterCanvas.SetActive(false);
        characterAnim.SetActive(false);
        ChangeToggle();
    }

    /// <summary>
    /// Keeps the level in memory and persists it through LastAILevel, which Start loads back into
    /// the dropdown.
    /// </summary>
    public void SetAILevel(int level){
        AILevel = level;
        LastAILevel = level;
    }

    /// <summary>
    /// Backed directly by the PlayerPrefs key "LastAILevel" with default 0. Every read goes to
    /// PlayerPrefs, and only SetAILevel can write it.
    /// </summary>
    public int LastAILevel {
        get{
            return PlayerPrefs.GetInt("LastAILevel", 0);
        }
        private set{
            PlayerPrefs.SetInt("LastAILevel", value);
        }
    }

    /// <summary>
    /// Disables only the TestCanvas component, so its GameObject stays active, then has the
    /// MenuManager close the test UI.
    /// </summary>
    public void OpenMainCanvas()
    {
        TestCanvas.enabled = false;
        _menuManager.CloseTestUI();
    }
}
