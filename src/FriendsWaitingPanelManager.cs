/*
 * Runs the waiting room shown while friends gather before a social game. Activate subscribes to
 * OnGameStarting, plays the panel animations, and registers socket listeners for players entering
 * and for players leaving or the room being destroyed; each socket callback is queued onto the
 * Unity main thread before touching the UI. New players, whether from the socket or from
 * FriendsPanel's buffered list, fill the next opponent card. Deactivate logs out of the room and
 * removes the listeners, then the coroutine resets cards and the join buffer and hides the canvas.
 */
using SimpleJSON;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Collections;
using Newtonsoft.Json;
using FunRaceSounds;

public class FriendsWaitingPanelManager : WaitingPanelManager
{
    public Button                   StartButton;
    public FriendsPanelManager      FriendsPanel;

    /// <summary>
    /// Socket action codes: StartGame sends 1003, and the other two are listened for while the
    /// panel is active.
    /// </summary>
    const int                       START_GAME_ACTION = 1003;
    const int                       NEW_PLAYER_ENTERED_ROOM_ACTION = 1004;
    const int                       ROOM_DESTROYED_ACTION = 1005;

    public override void Init()
    {
        base.Init();

        FriendsPanel.OnPlayerInRoomBuffered += FriendsPanel_PlayersOnRoomBuffered;
        StartButton.onClick.AddListener(StartGame);
    }

    void OnDestroy()
    {
        SocketTCP.Instance.RemoveListener(NEW_PLAYER_ENTERED_ROOM_ACTION);
        SocketTCP.Instance.RemoveListener(ROOM_DESTROYED_ACTION);
        FriendsPanel.OnPlayerInRoomBuffered -= FriendsPanel_PlayersOnRoomBuffered;

        EventManager.OnGameStarting -= EventManager_OnGameStarting;
    }

    /// <summary>
    /// Reads a flat string dictionary; if status is not "ok", the returned CharacterData keeps its
    /// defaults. Skill ids come from the character id, the level and the socket's current game
    /// type.
    /// </summary>
    CharacterData ParseNewPlayerData(string response)
    {
        var data = JsonConvert.DeserializeObject<Dictionary<string, string>>(response);
        CharacterData playerData = new CharacterData();

        if (data["status"].Equals("ok"))
        {
            playerData.UserId = Convert.ToInt32(data["userid"]);
            playerData.PlayerName = data["playername"];
            playerData.CharacterId = Convert.ToInt32(data["characterid"]);
            playerData.PlayerLevel = Convert.ToInt32(data["characterlevel"]);
            playerData.SetSpecialPowerIds(CharacterManager.Instance.GetSkillIds(playerData.CharacterId, playerData.PlayerLevel, SocketTCP.Instance.gameType));
        }

        return playerData;
    }

    public override void Activate()
    {
        EventManager.OnGameStarting += EventManager_OnGameStarting;

        IsOnSocialMenu = true;
        _canvas.enabled = true;
        PlayActivateAnimations();
        PlayAnimComposition();
        SetSelectedPlayerData();

        AudioController.Instance.PlaySoundAtCamPos(SoundTypes.newWaitingPanel, 0.2f);

        SocketTCP.Instance.Listen(NEW_PLAYER_ENTERED_ROOM_ACTION, (action, response) =>
        {
            // Socket callbacks are handed to the main-thread dispatcher, so parsing and card
            // updates run where Unity objects may be used.
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                CharacterData playerData = ParseNewPlayerData(response);
                HandleNewPlayer(playerData);
            });
        });

        SocketTCP.Instance.Listen(ROOM_DESTROYED_ACTION, (action, response) =>
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                var data = JsonConvert.DeserializeObject<Dictionary<string, string>>(response);

                if (data["status"].Equals("ok"))
                {
                    // A destroy value of "false" means one player left, and only that user's card
                    // is cleared; any other value tears down the room.
                    if (data["destroy"].Equals("false"))
                    {
                        PlayerQuitFromRoom(Convert.ToInt32(data["userid"]));
                    }
                    else
                    {
                        DestroyRoom();
                    }
                }
            });
        });

        _commonButton.onClick.RemoveAllListeners();
        _commonButton.onClick.AddListener(() =>
        {
            BaseUIManager.Instance.ActivatePanel(EMenu.social);
        });

        _canvas.enabled = true;
        _canvas.sortingOrder = -2;
        // Cancels a hide still waiting from an earlier Deactivate, which would otherwise disable
        // the canvas after it reopens.
        StopCoroutine("DeactivateWithAnimation");
        SetSelectedPlayerData();
        PlayActivateAnimations();
    }

    public void EventManager_OnGameStarting()
    {
        if (CommonButtonGameObject != null)
        {
            CommonButtonGameObject.SetActive(false);
        }
    }

    IEnumerator DeactivateWithAnimation(float waitTime)
    {
        ResetCharacterCardDatas();
        ResetCards();

        // A new buffer empties the player list, so the next room does not replay earlier players.
        FriendsPanel.JoinRoomBuffer = new FriendsPanelManager.JoinRoomInfoBuffer();

        EventManager.OnGameStarting -= EventManager_OnGameStarting;

        PlayDeactivateAnimations();
        yield return new WaitForSeconds(waitTime);
        _canvas.sortingOrder = -2;
        _canvas.enabled = false;
    }

    public override void Deactivate()
    {
        AudioController.Instance.StopTicking();
        IsOnSocialMenu = false;
        // Leaves the room and drops both listeners before the animated hide, so no room events
        // reach the panel while it closes.
        SocketTCP.Instance.LogoutRoom();
        SocketTCP.Instance.RemoveListener(NEW_PLAYER_ENTERED_ROOM_ACTION);
        SocketTCP.Instance.RemoveListener(ROOM_DESTROYED_ACTION);
        StartCoroutine("DeactivateWithAnimation", _animationTime);
    }

    void ResetCards()
    {
        foreach (CharacterCardUIObject obj in CharacterCards)
        {
            obj.gameObject.transform.SetParent(gameObject.transform);
            obj.PlayDeactivateAnimation();
        }
    }

    void HandleNewPlayer(CharacterData playerData)
    {
        SetNextOpponentData(playerData);
    }

    void DestroyRoom()
    {
        EventManager.Instance.SetDefaultPopupMessage((popupResponse) =>
        {
            // Only popup response 1 moves back to the social panel; other responses leave this
            // panel as it is.
            if (popupResponse == 1)
            {
                ChangeRoom();
            }
        }, "Room has been destroyed!", false, true);
    }

    void ChangeRoom()
    {
        BaseUIManager.Instance.ActivatePanel(EMenu.social);
    }

    void StartGame()
    {
        SocketTCP.Instance.SendByte(START_GAME_ACTION);
    }

    public override void ResetOpponentData(int index)
    {
        // Clears the slot's data and its card together, so characterCardDatas and CharacterCards
        // stay aligned by index.
        characterCardDatas[index] = new CharacterData();
        CharacterCards[index].ResetCard();
        CharacterCards[index].ClosingAnimation();
    }

    void FriendsPanel_PlayersOnRoomBuffered()
    {
        // Adds each buffered player in list order, building the same fields that
        // ParseNewPlayerData reads from the socket.
        foreach (var player in FriendsPanel.JoinRoomBuffer.playerList)
        {
            CharacterData playerData = new CharacterData
            {
                UserId = player.Userid,
                CharacterId = player.Characterid,
                PlayerName = player.Playername,
                PlayerLevel = player.Characterlevel,
            };

            playerData.SetSpecialPowerIds(CharacterManager.Instance.GetSkillIds(playerData.CharacterId, playerData.PlayerLevel, SocketTCP.Instance.gameType));

            SetNextOpponentData(playerData);
        }
    }
}
