/*
 * Lets the user choose a name, game type, map and player count for a new social room, then sends
 * them to the server and handles the reply. Game type cycles Run, Rope, Car, while map (1 to 3)
 * and player count (2 to 4) wrap at their limits, and the map label is rebuilt from both game type
 * and map. The create button serializes the choices into socialGameRoomInfo and sends them under
 * action 306, with a listener registered first. The reply is parsed on the main thread, where a
 * success copies the same socialGameRoomInfo into RoomManager's connection info and opens the
 * waiting panel. SetForMenuBringBack must run before Activate, because Activate rebinds the shared
 * back button and going back uses parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Newtonsoft.Json;
using FR_SocialGameRoomInfo;
using FR_SocialGameCreationStatus;
using FR_SocialGameJoinStatus;

public class CreateRoomView : PanelManager
{
    /// <summary>
    /// Map numbers run from 1 to 3 and player counts from 2 to 4, both inclusive; stepping past
    /// either end wraps to the other end.
    /// </summary>
    private const byte MAP_LOWER_LIMIT = 1;
    private const byte MAP_UPPER_LIMIT = 3;
    private const byte PLAYER_LOWER_LIMIT = 2;
    private const byte PLAYER_UPPER_LIMIT = 4;
    /// <summary>
    /// Tags both the creation request and the listener for its reply.
    /// </summary>
    private const int ROOM_CREATION_ACTION_ID = 306;

    #region EditorVariables

    public TMP_InputField RoomNameField;
    /// <summary>
    /// Set only after a successful creation, from the name that was sent rather than the field's
    /// current text.
    /// </summary>
    private string roomNameForLink;

    public Button CreateRoomButton;

    private GameType gameType;
    public TextMeshProUGUI GameTypeText;
    public Button GameTypeButtonIncrease;
    public Button GameTypeButtonDecrease;

    private byte mapType;
    public TextMeshProUGUI MapTypeText;
    public Button MapTypeButtonIncrease;
    public Button MapTypeButtonDecrease;

    private byte playerNumber;
    public TextMeshProUGUI PlayerNumberText;
    public Button PlayerNumberIncrease;
    public Button PlayerNumberDecrease;

    #endregion

    #region Helpers

    private FriendsPanelManager parent;
    private Button commonButtonReference;

    /// <summary>
    /// Built when a request is sent and read again when the reply arrives, so a second click before
    /// the reply replaces what the reply handler reads.
    /// </summary>
    private SocialGameRoomInfo socialGameRoomInfo;

    /// <summary>
    /// Follows every edit of the field, so it is empty exactly when the name is missing;
    /// StartSendingInfoToServer checks it instead of the field.
    /// </summary>
    private string lastRoomName;

    #endregion

    #region CommonFunctions

    public void SetForMenuBringBack(Button commonButton, FriendsPanelManager parent)
    {
        commonButtonReference = commonButton;
        this.parent = parent;
    }

    /// <summary>
    /// Sets the defaults Run, map 1 and 2 players, fills their labels, then wires every button and
    /// the name field.
    /// </summary>
    public override void Init()
    {
        base.Init();

        InitUIObjects();

        gameType = GameType.Run;
        GameTypeText.text = gameType.ToString();

        mapType = MAP_LOWER_LIMIT;
        MapTypeText.text = MapNames.GetMapName(gameType, mapType);

        playerNumber = PLAYER_LOWER_LIMIT;
        PlayerNumberText.text = playerNumber.ToString();

        CreateRoomButton.onClick.AddListener(StartSendingInfoToServer);

        GameTypeButtonIncrease.onClick.AddListener(ChangeNextGameType);
        GameTypeButtonDecrease.onClick.AddListener(ChangePreviousGameType);

        MapTypeButtonIncrease.onClick.AddListener(ChangeNextMap);
        MapTypeButtonDecrease.onClick.AddListener(ChangePreviousMap);

        PlayerNumberIncrease.onClick.AddListener(IncreasePlayerNumber);
        PlayerNumberDecrease.onClick.AddListener(DecreasePlayerNumber);

        lastRoomName = string.Empty;

        // On select the field is cleared for fresh typing, but the previous text is kept in
        // lastRoomName so it can be restored; it is kept after the clearing, which raises
        // onValueChanged with an empty string.
        RoomNameField.onSelect.AddListener((arg0) =>
        {
            RoomNameField.text = string.Empty;
            lastRoomName = arg0;
        });
        RoomNameField.onValueChanged.AddListener((arg0) =>
        {
            lastRoomName = arg0;
        });

        RoomNameField.onEndEdit.AddListener((arg0) =>
        {
            if (RoomNameField.text.Length == 0)
            {
                // Leaving the field empty restores the text it had before selection, so a click
                // without typing does not erase the name.
                RoomNameField.text = lastRoomName;
            }
        });
    }

    public override void Activate()
    {
        // The back button is shared with other panels, so its old listeners are removed before it
        // is bound to this view's return.
        commonButtonReference.onClick.RemoveAllListeners();
        commonButtonReference.onClick.AddListener(GoBackToMainView);
        _canvas.enabled = true;
        _canvas.sortingOrder = 1;
        PlayActivateAnimations();
    }

    private void GoBackToMainView()
    {
        parent.BringBackToParentView();
    }
    #region Deactivation

    public override void Deactivate()
    {
        // Stopping by name first means a repeated Deactivate restarts the wait instead of running
        // two hides.
        StopCoroutine("DeactivateWithAnimation");
        StartCoroutine("DeactivateWithAnimation", _animationTime);
    }

    IEnumerator DeactivateWithAnimation(float waitTime)
    {
        PlayDeactivateAnimations();
        yield return new WaitForSeconds(waitTime);
        // The canvas is pushed behind and disabled only after the animation time, so the closing
        // animation stays visible.
        _canvas.sortingOrder = -2;
        _canvas.enabled = false;
    }

    #endregion

    #region ErrorPopups

    private void SendEmptyInputFieldPopup()
    {
        EventManager.Instance.SetDefaultPopupMessage(
            (popupResponse) => { },
            "Please Enter a Room Name.",
            true,
            true);
    }

    #endregion

    #endregion

    #region ButtonFunctions

    #region GameMode

    /// <summary>
    /// Run goes to Rope, Rope to Car and Car to Run; any other value is left as it is. The map
    /// number is kept and only its label is rebuilt for the new type.
    /// </summary>
    void ChangeNextGameType()
    {
        if (gameType == GameType.Car)
        {
            gameType = GameType.Run;
        }
        else if (gameType == GameType.Run)
        {
            gameType = GameType.Rope;
        }
        else if (gameType == GameType.Rope)
        {
            gameType = GameType.Car;
        }

        GameTypeText.text = gameType.ToString();
        MapTypeText.text = MapNames.GetMapName(gameType, mapType);
    }

    /// <summary>
    /// Reverse of ChangeNextGameType: Run goes to Car, Car to Rope and Rope to Run.
    /// </summary>
    void ChangePreviousGameType()
    {
        if (gameType == GameType.Car)
        {
            gameType = GameType.Rope;
        }
        else if (gameType == GameType.Run)
        {
            gameType = GameType.Car;
        }
        else if (gameType == GameType.Rope)
        {
            gameType = GameType.Run;
        }

        GameTypeText.text = gameType.ToString();
        MapTypeText.text = MapNames.GetMapName(gameType, mapType);
    }

    #endregion

    #region MapNumber

    void ChangeNextMap()
    {
        mapType++;

        // mapType is a byte, so at 3 the increment gives 4, which wraps to 1.
        if (mapType > MAP_UPPER_LIMIT)
        {
            mapType = MAP_LOWER_LIMIT;
        }

        MapTypeText.text = MapNames.GetMapName(gameType, mapType);
    }

    void ChangePreviousMap()
    {
        mapType--;

        // From 1 the decrement gives 0, which is below the lower limit and wraps to 3; the byte
        // never reaches 255.
        if (mapType < MAP_LOWER_LIMIT)
        {
            mapType = MAP_UPPER_LIMIT;
        }

        MapTypeText.text = MapNames.GetMapName(gameType, mapType);
    }

    #endregion

    #region PlayerNumber

    void IncreasePlayerNumber()
    {
        playerNumber++;

        // Example: 4 becomes 5, which is over the limit, so it wraps to 2.
        if (playerNumber > PLAYER_UPPER_LIMIT)
        {
            playerNumber = PLAYER_LOWER_LIMIT;
        }

        PlayerNumberText.text = playerNumber.ToString();
    }

    void DecreasePlayerNumber()
    {
        playerNumber--;

        if (playerNumber < PLAYER_LOWER_LIMIT)
        {
            playerNumber = PLAYER_UPPER_LIMIT;
        }

        PlayerNumberText.text = playerNumber.ToString();
    }

    #endregion
    #endregion

    #region ServerFunctions

    private void StartSendingInfoToServer()
    {
        // An empty name stops here with a popup and sends nothing.
        if (lastRoomName.Length == 0)
        {
            SendEmptyInputFieldPopup();
            return;
        }

        string json = ConverToJson();
        SendRoomCreationRequest(ROOM_CREATION_ACTION_ID, json);
    }

    private string ConverToJson()
    {
        socialGameRoomInfo = new SocialGameRoomInfo();
        socialGameRoomInfo.Name = RoomNameField.text;
        socialGameRoomInfo.Size = playerNumber;
        socialGameRoomInfo.Gametype = (byte)gameType;
        // The map is sent as text, so map 2 becomes "2"; the game type goes out as its byte value.
        socialGameRoomInfo.Mapid = mapType.ToString();

        return JsonConvert.SerializeObject(socialGameRoomInfo);
    }

    private void SendRoomCreationRequest(int actionId, string json)
    {
        // The listener is registered before the send so the reply cannot arrive unhandled. Its
        // callback hands parsing to the main thread dispatcher, because parsing changes the UI.
        SocketTCP.Instance.Listen(actionId, (action, response) =>
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() => ParseServerResponse(response));
        }, true);
        SocketTCP.Instance.SendJson(actionId, json);
    }

    private void ParseServerResponse(string response)
    {
        // The reply must hold a "status" key; the dictionary indexer throws if it is missing, and
        // a success also needs "iid".
        Dictionary<string, string> result = JsonConvert.DeserializeObject<Dictionary<string, string>>(response);

        if (result["status"] == "ok")
        {
            // The room info is stored before the panels switch, so the waiting panel finds it in
            // place.
            SetGameInfoToRoomManager(result["iid"]);
            GoBackToMainView();
            BaseUIManager.Instance.ActivatePanel(EMenu.socialWaiting);
            roomNameForLink = socialGameRoomInfo.Name;
            RoomManager.instance.SetSocialRoomName(roomNameForLink);
        }
        else
        {
            string errorMsg = "A game room with this name exists... Please, change the name.";
            EventManager.Instance.SetDefaultPopupMessage(
                (popupResponse) => { },
                errorMsg);
        }
    }

    private void SetGameInfoToRoomManager(string iid)
    {
        // An existing connection info object is updated in place and handed to RoomManager only
        // when none existed yet.
        GameConnectionInfo gameConnectionInfo = RoomManager.instance.GetGameConnectionInfo();
        bool isEmpty = false;
        if (gameConnectionInfo == null)
        {
            isEmpty = true;
            gameConnectionInfo = new GameConnectionInfo();
        }

        gameConnectionInfo.iid = iid;
        gameConnectionInfo.gametype = socialGameRoomInfo.Gametype;
        gameConnectionInfo.gamemap = socialGameRoomInfo.Mapid;
        gameConnectionInfo.roomsize = socialGameRoomInfo.Size;
        gameConnectionInfo.roomtype = (byte)MultiplayerRoomType.SOCIAL_ROOM;

        // The current room id is taken from the map number, so map "3" gives 3.
        SocketTCP.Instance.currentRoomID = int.Parse(socialGameRoomInfo.Mapid);

        if (isEmpty)
        {
            RoomManager.instance.SetGameConnectionInfo(gameConnectionInfo);
        }
    }


    #endregion

    #region Animations

    /// <summary>
    /// Recalculates each UI object's coordinates from the parent panel's size.
    /// </summary>
    public override void SetSizeFromParentPanel(Vector2 size)
    {
        for (int i = 0; i < UIObjects.Length; i++)
        {
            UIObjects[i].CalculateCoordinates(size);
        }
    }

    #endregion
}
