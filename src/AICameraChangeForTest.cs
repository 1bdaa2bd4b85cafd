using UnityEngine;
using UnityEngine.EventSystems;

public class AICameraChangeForTest : MonoBehaviour,
    IPointerDownHandler,
    IPointerUpHandler
{
    private float timer;
    private bool isDown;

    private int currentIndex = -1;

    public void OnPointerDown(PointerEventData eventData)
    {
        // Seeded only on the first press: the controlling player's Id becomes the starting
        // position in the players list, so the first switch moves to the racer after it.
        if (currentIndex == -1)
        {
            if (Singleton<SocketTCP>.Instance.gameType == GameType.Run)
            {
                currentIndex = FunRaceGameController.Instance.GetControllingPlayer().Id;
            }
            else if (Singleton<SocketTCP>.Instance.gameType == GameType.Rope)
            {
                currentIndex = FunRaceGameController.Instance.GetControllingPlayer().Id;
            }
            else if (Singleton<SocketTCP>.Instance.gameType == GameType.Car)
            {
                currentIndex = FunRaceGameController.Instance.GetControllingPlayer().Id;
            }
        }

        isDown = true;
        timer = 1;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        isDown = false;
        timer = 1;
    }

    private void Update()
    {
        if (isDown)
        {
            timer -= Time.deltaTime;
            if (timer <= 0f)
            {
                // Cleared so one hold switches only once. The next switch needs a new press.
                isDown = false;
                currentIndex++;
                if (Singleton<SocketTCP>.Instance.gameType == GameType.Run)
                {
                    // Wraps around the list. With 4 players, index 3 becomes 4 % 4 = 0. An empty
                    // list would throw here.
                    currentIndex = currentIndex % FunRaceGameController.Instance.players.Count;
                    CameraMovementManager.instance.SetFollower(FunRaceGameController.Instance.players[currentIndex].gameObject.GetComponent<Rigidbody2D>());
                }
                else if (Singleton<SocketTCP>.Instance.gameType == GameType.Rope)
                {
                    currentIndex = currentIndex % FunRaceGameController.Instance.players.Count;
                    CameraMovementManager.instance.SetFollower(FunRaceGameController.Instance.players[currentIndex].gameObject.GetComponent<Rigidbody2D>());
                }
                else if (Singleton<SocketTCP>.Instance.gameType == GameType.Car)
                {
                    currentIndex = currentIndex % FunRaceGameController.Instance.players.Count;
                    CameraMovementManager.instance.SetFollower(FunRaceGameController.Instance.players[currentIndex].gameObject.GetComponent<Rigidbody2D>());
                }
            }
        }
    }
}
