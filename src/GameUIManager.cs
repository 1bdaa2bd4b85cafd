using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Owns the in-race panels and the leave and replay buttons. A leave request during an unfinished
/// race asks for confirmation first.
/// </summary>
public class GameUIManager : BaseUIManager
{
    public InGamePanelManager InGamePanel;

    public EndGamePanelManager EndGamePanel;

    public CountDownPanelManager CountDownPanel;

    public Button CloseButton;
    public Button ContinueButton;

    public override void Init()
    {
        InitPanels();
        CloseButton.onClick.AddListener(CloseButtonClickWithPopup);
        ContinueButton.onClick.AddListener(PlayAgainButtonClicked);

        GameType _gameType = SocketTCP.Instance.gameType;

        // The close button starts at zero scale and stays invisible until Animate scales it to 1.
        CloseButton.transform.localScale = new Vector3(0, 0, 0);

        // This is a static event, so it is removed in OnDestroy. Otherwise the event would keep
        // calling a destroyed manager.
        EventManager.OnControlledPlayerFinish += EventManager_OnControlledPlayerFinish;
    }

    public override void InitPanels()
    {
        menuPanelsByMenuType = new Dictionary<EMenu, PanelManager>()
        {
            { EMenu.gamePlay,       InGamePanel },
            { EMenu.endGame,        EndGamePanel},
            { EMenu.countdown,      CountDownPanel}

        };


        foreach (KeyValuePair<EMenu, PanelManager> item in menuPanelsByMenuType)
        {
            item.Value.Init();
        }

    }

    /// <summary>
    /// Only menus registered in InitPanels can be activated. Any other value is ignored.
    /// </summary>
    public override void ActivatePanel(EMenu menu)
    {
        if (menuPanelsByMenuType.ContainsKey(menu))
        {
            menuPanelsByMenuType[menu].Activate();
        }
    }
    /// <summary>
    /// Only the play and end panels are handled here. Countdown and any other menu are left
    /// unchanged.
    /// </summary>
    public override void DeactivatePanel(EMenu menu)
    {
        switch (menu)
        {
            case EMenu.gamePlay:
                InGamePanel.Deactivate();
                break;

            case EMenu.endGame:
                EndGamePanel.Deactivate();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// After the race state reaches Finish, the player leaves directly. Before that, a popup asks
    /// first, and only response 1 ("Yes") leaves.
    /// </summary>
    public void CloseButtonClickWithPopup()
    {
        if (FunRaceGameController.Instance.FunRaceGameState == GameState.Finish)
        {
            CloseButtonClick();
        }
        else
        {
            string text = "The race is not finished yet.\nAre you sure you want to leave ?";

            EventManager.Instance.SetDefaultPopupMessage((popupResponse) =>
            {
                MessagePanelManager.instance.ChangeLastPopupButtonText(1, "Yes");

                if (popupResponse == 1)
                {
                    // The finish type is sent before FINISH_GAME, so listeners already know it
                    // when the finish event arrives.
                    DataEventManager.Instance.SetDataEvent(DataEventType.FINISH_TYPE_SETTED, new DataEventArgs() { StringValue = FunRaceCommons.DataCommons.FinishType.Dicconnect });

                    DataEventManager.Instance.SetDataEvent(DataEventType.FINISH_GAME, null);

                    SocketTCP.Instance.RestartConnection();
                }
            }, text, true, true, true);
        }
    }

    /// <summary>
    /// Reports "left" and stores the decision in PlayerPrefs before the connection restarts.
    /// </summary>
    public void CloseButtonClick()
    {
        DataEventManager.Instance.SetDataEvent(DataEventType.END_RACE_CLICK, new DataEventArgs() { StringValue = "left" });

        PlayerPrefs.SetString("LastDecision", "GoToMainMenu");

        SocketTCP.Instance.RestartConnection();
    }

    /// <summary>
    /// Reports "play". Unlike leaving, it writes no LastDecision.
    /// </summary>
    public void PlayAgainButtonClicked()
    {
        DataEventManager.Instance.SetDataEvent(DataEventType.END_RACE_CLICK, new DataEventArgs() { StringValue = "play" });

        SocketTCP.Instance.RestartConnection();
    }

    /// <summary>
    /// Hides the continue button by scaling it to zero. Animate scales it back to 1.
    /// </summary>
    public override void FinishGame()
    {
        ContinueButton.transform.localScale = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// The in-game panel is hidden right away. After delay seconds, both buttons bounce from their
    /// current scale to 1 over 0.25 s.
    /// </summary>
    public void AnimateButtons(float delay)
    {
        InGamePanel.Deactivate();
        StartCoroutine(Animate(delay));
    }
    IEnumerator Animate(float delay)
    {
        yield return new WaitForSeconds(delay);
        CloseButton.transform.DOScale(1, 0.25f).SetEase(Ease.OutBounce);
        ContinueButton.transform.DOScale(1, 0.25f).SetEase(Ease.OutBounce);
    }

    /// <summary>
    /// Runs when the local player finishes. The panel shows the waiting text and disables its
    /// buttons.
    /// </summary>
    private void EventManager_OnControlledPlayerFinish()
    {
        InGamePanel.EnableWaitingForOthersText();

        InGamePanel.DisableButtons();
    }


    private void OnDestroy()
    {
        EventManager.OnControlledPlayerFinish -= EventManager_OnControlledPlayerFinish;
    }

}
