using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The play panel: the mode buttons (run, rope, car) and, once a mode is chosen, the waiting
/// panel while the server looks for a match. Choosing a mode sends the search request; cancelling
/// leaves the search and brings the mode buttons back.
/// </summary>
public class PlayPanelManager : PanelManager
{
    /// <summary>
    /// The characters panel, whose selected character the waiting panel shows as the player's
    /// card.
    /// </summary>
    public CharactersPanelManager CharactersPanel;

    public WaitingPanelManager WaitingPanel;

    /// <summary>
    /// One button per GameType, in its order: run, rope, car.
    /// </summary>
    public ModeSelectionButton[] ModeButtons;

    public Button CancelSearchButton;

    private bool _isSearching;

    public override void Init()
    {
        base.Init();
        InitUIObjects();

        Vector2 canvasSize = GetCanvasSize();
        for (int i = 0; i < ModeButtons.Length; i++)
        {
            ModeButtons[i].Init();
            ModeButtons[i].CalculateAnimationTargetPos(canvasSize.x);
            ModeButtons[i].ModeLogo.Init();
            ModeButtons[i].ModeLogo.CalculateCoordinates(canvasSize);
            ModeButtons[i].ModeOnlineText.Init();
            ModeButtons[i].ModeOnlineText.CalculateCoordinates(canvasSize);
        }

        WaitingPanel.Init();
    }

    /// <summary>
    /// The race scene opens this panel again when the last decision was to play again.
    /// </summary>
    public override void Activate()
    {
        PlayerPrefs.SetString("LastDecision", "PlayAgain");

        _commonButton.onClick.RemoveAllListeners();
        _commonButton.onClick.AddListener(() =>
        {
            BaseUIManager.Instance.ActivatePanel(EMenu.main);
        });

        _canvas.enabled = true;
        StopCoroutine("DeactivateWithAnimation");
        PlayActivateAnimations();
        PlayModeButtonsActivateAnimations();
    }

    /// <summary>
    /// Leaving the panel while searching cancels the search.
    /// </summary>
    public override void Deactivate()
    {
        if (_isSearching)
        {
            LeaveSearch();
        }

        StopCoroutine("DeactivateWithAnimation");
        StartCoroutine("DeactivateWithAnimation", _animationTime);
    }

    /// <summary>
    /// The mode buttons call this with the mode's name ("Run", "Rope" or "Car"); so does the menu
    /// tutorial. The chosen button moves aside, the others leave, the waiting panel opens and the
    /// search request is sent. Ignored while a search is running.
    /// </summary>
    public void SelectMode(string mode)
    {
        if (_isSearching)
        {
            return;
        }
        _isSearching = true;

        GameType gameType = (GameType)Enum.Parse(typeof(GameType), mode);
        SocketTCP.Instance.gameType = gameType;

        for (int i = 0; i < ModeButtons.Length; i++)
        {
            if (i == (int)gameType)
            {
                ModeButtons[i].PlaySelectionAnimation();
            }
            else
            {
                ModeButtons[i].PlayDeactivateAnimation();
            }
        }

        // The menu is now the waiting screen, so the currency buttons do not leave it.
        BaseUIManager.Instance.CurrentMenu = EMenu.waiting;
        BaseUIManager.Instance.ShowUserDiaglogMessage(EMenu.waiting);
        WaitingPanel.Activate();

        // Set on each search, since the menu tutorial clears it to keep the player in its search.
        CancelSearchButton.onClick.RemoveAllListeners();
        CancelSearchButton.onClick.AddListener(CancelSearch);

        RoomManager.instance.SendSearchRequest(gameType);
    }

    private void CancelSearch()
    {
        LeaveSearch();

        BaseUIManager.Instance.CurrentMenu = EMenu.play;
        BaseUIManager.Instance.ShowUserDiaglogMessage(EMenu.play);
        PlayModeButtonsActivateAnimations();
    }

    /// <summary>
    /// Leaving the room also takes the player out of the match making.
    /// </summary>
    private void LeaveSearch()
    {
        _isSearching = false;
        SocketTCP.Instance.LogoutRoom();
        WaitingPanel.Deactivate();
    }

    private void PlayModeButtonsActivateAnimations()
    {
        for (int i = 0; i < ModeButtons.Length; i++)
        {
            ModeButtons[i].PlayActivateAnimation();
            ModeButtons[i].ModeLogo.PlayActivateAnimation();
        }
    }

    private IEnumerator DeactivateWithAnimation(float waitTime)
    {
        PlayDeactivateAnimations();
        for (int i = 0; i < ModeButtons.Length; i++)
        {
            ModeButtons[i].PlayDeactivateAnimation();
        }

        yield return new WaitForSeconds(waitTime);
        _canvas.enabled = false;
    }
}
