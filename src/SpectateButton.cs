/*
 * Camera-switch button for spectating. It appears with a scale tween when the local player
 * finishes, cycles the camera through the player list on each click and hides when the game ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SpectateButton : UIObject {
	Button button;
	/// <summary>
	/// Index into the controller's player list of the player the camera last followed.
	/// </summary>
	int currentIndex;
	public override void Init()
	{
		base.Init();		
		button = GetComponent<Button>();
		button.onClick.AddListener(SpectateNextPlayer);
		EventManager.OnControlledPlayerFinish += EventManager_OnControlledPlayerFinish;
		EventManager.OnGameFinished += EventManager_OnGameFinished;
		transform.localEulerAngles = new Vector3(0,0,0);
	}
	void OnDestroy()
	{
		EventManager.OnControlledPlayerFinish -= EventManager_OnControlledPlayerFinish;
		EventManager.OnGameFinished -= EventManager_OnGameFinished;
	}
	void SpectateNextPlayer()
	{
		currentIndex ++;
		// Wraps around the list. With 3 players, index 2 goes to 0.
		currentIndex %= FunRaceGameController.Instance.players.Count;
		CameraMovementManager.instance.SetFollower(FunRaceGameController.Instance.players[currentIndex].gameObject.GetComponent<Rigidbody2D>());
	}

	private void EventManager_OnControlledPlayerFinish()
	{
		// The cycle starts from the local player's Id, so the first click moves to the player at
		// Id + 1 in the list.
		currentIndex = FunRaceGameController.Instance.GetControllingPlayer().Id;
		gameObject.SetActive(true);
		PlayActivateAnimation();
	}
	
	public override void PlayActivateAnimation()
	{
		transform.DOScale(1, 0.3f).SetEase(Ease.InOutSine);
	}

	private void EventManager_OnGameFinished()
	{
		gameObject.SetActive(false);
	}
}
