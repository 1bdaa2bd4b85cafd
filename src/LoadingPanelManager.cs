/*
 * Full-screen loading overlay. Activating shows the canvas, starts the spinner and marks a popup
 * as active on the base UI manager; deactivating undoes all three.
 */
using UnityEngine;

public class LoadingPanelManager : PanelManager
{
	public LoadingCircle _loadingCircle;
	
	public override void Init()
	{
		base.Init();
		// The spinner is set up here, since Activate starts its animation.
		_loadingCircle.Init();
	}
	
	public override void Activate()
	{
        _canvas.enabled = true;
		_loadingCircle.StartIdleAnimation();
		BaseUIManager.Instance.PopupActivated(true);
	}
	
	public override void Deactivate()
	{
		_loadingCircle.StopIdleAnimation();
		_canvas.enabled = false;
		BaseUIManager.Instance.PopupActivated(false);
	}
}
