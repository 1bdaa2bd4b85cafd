/*
 * Shows the end-of-game panel when EventManager raises OnGameFinished by enabling its canvas and
 * activating the rewards panel; Init must run first to subscribe.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class EndGamePanelManager :PanelManager
{
    public EndGameRewardsPanel RewardsPanel;

    public override void Init()
    {
        base.Init();

        RewardsPanel.Init();

        EventManager.OnGameFinished += Activate;
    }

    void OnDestroy()
    {
        EventManager.OnGameFinished -= Activate;
    }

    public override void Activate()
    {
        _canvas.enabled = true;
        RewardsPanel.Activate();
    }

    public override void Deactivate()
    {
        _canvas.enabled = false;
    }
}
