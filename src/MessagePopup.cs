/*
 * A panel that is shown and hidden only by enabling or disabling its canvas.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MessagePopup : PanelManager
{
	// Use this for initialization
	public override void Init () {
        base.Init();
	}

    public override void Activate()
    {
        _canvas.enabled = true;
    }

    public override void Deactivate()
    {
        _canvas.enabled = false;
    }
}
