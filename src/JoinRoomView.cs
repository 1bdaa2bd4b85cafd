using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using FR_SocialGameJoinStatus;
using TMPro;

/// <summary>
/// Panel for joining a social room by typed name or by an incoming link: it finds the room (307),
/// moves to the room's server if needed, then joins it (308).
/// </summary>
public class JoinRoomView : PanelManager
{
    private const int ROOM_FIND_REQUEST = 307;

    public TMP_InputField RoomNameField;

    public Button JoinRoomButton;

    public FriendsPanelManager parent;
    private Button commonButtonReference;

    string lastRoomName;

    /// <summary>
    /// Blocks a second join request until the reply to the first one has been handled.
    /// </summary>
    private bool isRequestSended;

    public override void Init()
    {
        base.Init();

        InitUIObjects();
        JoinRoomButton.onClick.AddListener(StartSendingInfoToServer);
        lastRoomName = string.Empty;

        // The text before selection is kept after the clearing, which raises onValueChanged with
        // an empty string.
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
                RoomNameField.text = lastRoomName;
            }
        });

        // Link requests can come in while this view is hidden; the subscription is removed in
        // OnDestroy.
        EventManager.OnSocialRoomRequestReceived += JoinRoomFromLink;
    }

    private void OnDestroy()
    {
        EventManager.OnSocialRoomRequestReceived -= JoinRoomFromLink;
    }

    public void SetForMenuBringBack(Button commonButton, FriendsPanelManager parent)
    {
        commonButtonReference = commonButton;
        this.parent = parent;
    }

    public override void Activate()
    {
        // Joining re-enables the button when the view opens, because a join disables it.
        JoinRoomButton.enabled = true;
        commonButtonReference.onClick.RemoveAllListeners();
        commonButtonReference.onClick.AddListener(GoBackToMainView);
        _canvas.enabled = true;
        _canvas.sortingOrder = 1;
        PlayActivateAnimations();
    }

    public override void Deactivate()
    {
        StopCoroutine("DeactivateWithAnimation");
        StartCoroutine("DeactivateWithAnimation", _animationTime);
    }

    IEnumerator DeactivateWithAnimation(float waitTime)
    {
        PlayDeactivateAnimations();
        yield return new WaitForSeconds(waitTime);
        _canvas.sortingOrder = -2;
        _canvas.enabled = false;
    }

    private void GoBackToMainView()
    {
        parent.BringBackToParentView();
    }

    private void SendEmptyInputFieldPopup()
    {
        EventManager.Instance.SetDefaultPopupMessage(
            (popupResponse) => { },
            "Please Enter a Room Name.",
            true,
            true);
    }

    private void StartSendingInfoToServer()
    {
        // An empty name shows the popup without touching the request flag or the button.
        if (lastRoomName.Length == 0)
        {
            SendEmptyInputFieldPopup();
            return;
        }

        // The button is disabled before the flag check, so a click during a pending request also
        // leaves it disabled.
        JoinRoomButton.enabled = false;
        if (isRequestSended)
            return;

        isRequestSended = true;
        string json = ConverToJson();
        SendFindRoomRequest(ROOM_FIND_REQUEST, json);
    }

    private void Update()
    {
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.F) && !RoomNameField.isFocused)
        {
            EventManager.Instance.SetRoomRequestReceived("1");
        }
#endif
    }

    public void JoinRoomFromLink(string roomName)
    {
        if (roomName.Length == 0)
        {
            SendEmptyInputFieldPopup();
            return;
        }

        // Same guard as a manual join; lastRoomName is set so a successful join can show and store
        // the linked name.
        JoinRoomButton.enabled = false;
        if (isRequestSended)
            return;

        isRequestSended = true;
        lastRoomName = roomName;
        string json = ConvertToJsonFromLink(roomName);
        SendFindRoomRequest(ROOM_FIND_REQUEST, json);
    }

    private string ConvertToJsonFromLink(string roomName)
    {
        SocialFindRoomRequest request = new SocialFindRoomRequest();
        request.Name = roomName;

        return JsonConvert.SerializeObject(request);
    }

    private string ConverToJson()
    {
        SocialFindRoomRequest request = new SocialFindRoomRequest();
        request.Name = RoomNameField.text;

        return JsonConvert.SerializeObject(request);
    }

    private void SendFindRoomRequest(int actionNo, string json)
    {
        SocketTCP.Instance.Listen(actionNo, (action, response) =>
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() => 
            {
                ParseServerResponse(response);
                // The flag is cleared only after the response is parsed, so there is no second
                // send while the first is being handled.
                isRequestSended = false;
            });
        }, true);
        SocketTCP.Instance.SendJson(actionNo, json);
    }

    private void ParseServerResponse(string response)
    {
        Dictionary<string, object> result = JsonConvert.DeserializeObject<Dictionary<string, object>>(response);
        if(result["status"].ToString() == "ok")
        {
            // "server" arrives as a nested object; it is turned back into a string and parsed into
            // ip and other fields.
            Dictionary<string, string> server = JsonConvert.DeserializeObject<Dictionary<string, string>>(result["server"].ToString());
            string newIp = server["ip"];
            // Same server: the join goes straight out. Another server: the client reconnects first
            // and joins after logging in.
            if(newIp == SocketTCP.Instance.server)
            {
                SendJoinRoomRequest(result);
            }
            else
            {
                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                {
                    SocketTCP.Instance.CloseConnection();
                    SocketTCP.Instance.CloseUDPConnection();
                    SocketTCP.Instance.ConnectToSocket(newIp);
                });
                // This handler runs once after the next successful login, then clears every
                // login-success handler, not only itself.
                SocketTCP.Instance.GetComponent<LoginManager>().loginSuccessForActions += () =>
                {
                    SendJoinRoomRequest(result);
                    SocketTCP.Instance.GetComponent<LoginManager>().loginSuccessForActions = null;
                };
            }
        }
        else
        {
            string errorMsg = "There is no such room with the name given!";
            EventManager.Instance.SetDefaultPopupMessage(
                (popupResponse) => {},
                errorMsg);
            // On failure the button is turned back on so the user can retry.
            JoinRoomButton.enabled = true;
        }
    }

    private void SendJoinRoomRequest(Dictionary<string, object> result)
    {
        SocialJoinRoom request = new SocialJoinRoom();
        request.Iid = result["iid"].ToString();

        // Action 308 is the join request itself; its reply holds the player list.
        SocketTCP.Instance.Listen(308, (action, response) =>
        {
            // The find result is passed along because the game parameters and iid come from the
            // 307 reply, not from the 308 reply.
            UnityMainThreadDispatcher.Instance().Enqueue(() => ParseJoinRoomResult(response,result));
        }, true);
        SocketTCP.Instance.SendJson(308, JsonConvert.SerializeObject(request));
    }

    private void ParseJoinRoomResult(string response, Dictionary<string, object> result)
    {
        Debug.Log("JoinRoomJson: " + response);
        JoinRoomPlayer joinPlayer = JsonConvert.DeserializeObject<JoinRoomPlayer>(response);
        if(joinPlayer.Status== "ok")
        {
            Dictionary<string,string> serverResult = JsonConvert.DeserializeObject<Dictionary<string, string>>(result["params"].ToString());
            
            // A fresh buffer means players from any earlier room do not carry over.
            parent.JoinRoomBuffer = new FriendsPanelManager.JoinRoomInfoBuffer();
            // These values are written to the fresh buffer along with the player list below.
            parent.JoinRoomBuffer.GameType = (GameType)int.Parse(serverResult["gametype"]);
            parent.JoinRoomBuffer.MapId = int.Parse(serverResult["gamemap"]);
            // roomsize is parsed as a short and then truncated to a byte.
            parent.JoinRoomBuffer.RoomSize = (byte)short.Parse(serverResult["roomsize"]);

            GameConnectionInfo gameConnectionInfo = RoomManager.instance.GetGameConnectionInfo();
            bool isEmpty = false;
            if (gameConnectionInfo == null)
            {
                isEmpty = true;
                gameConnectionInfo = new GameConnectionInfo();
            }

            gameConnectionInfo.iid = result["iid"].ToString();
            gameConnectionInfo.gametype = int.Parse(serverResult["gametype"]);
            gameConnectionInfo.gamemap = serverResult["gamemap"];
            gameConnectionInfo.roomsize = int.Parse(serverResult["roomsize"]);
            gameConnectionInfo.roomtype = (byte)MultiplayerRoomType.SOCIAL_ROOM;

            // As on creation, the current room id is the map number.
            SocketTCP.Instance.currentRoomID = int.Parse(serverResult["gamemap"]);

            if (isEmpty)
            {
                RoomManager.instance.SetGameConnectionInfo(gameConnectionInfo);
            }

            foreach (var item in joinPlayer.Playerlist)
            {
                parent.JoinRoomBuffer.playerList.Add(item);
            }

            // The players are handed on before the panel switches, so the waiting panel opens with
            // the list filled in.
            parent.PlayersOnRoomBuffered();
            GoBackToMainView();
            RoomNameField.text = lastRoomName;
            RoomManager.instance.SetSocialRoomName(lastRoomName);
            BaseUIManager.Instance.ActivatePanel(EMenu.socialWaiting);
        }
        else
        {
            EventManager.Instance.SetDefaultPopupMessage(
                (popupResponse) => {},
                "Can't connect to the room");
            // A failed join re-enables the button; the request flag is cleared by the caller.
            JoinRoomButton.enabled = true;
        }
    }

    public override void SetSizeFromParentPanel(Vector2 size)
    {
        for (int i = 0; i < UIObjects.Length; i++)
        {
            UIObjects[i].CalculateCoordinates(size);
        }
    }
}
