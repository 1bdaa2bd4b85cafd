/*
 * Gives a scene-wide camera helper, found lazily, that reports the orthographic view size in world
 * units and tests player positions against it. Every read of Instance reruns Init, so the cached
 * size matches the camera's current orthographicSize and aspect at that moment. Calls on a
 * reference held elsewhere use whatever size was cached last.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraManager : MonoBehaviour
{
    static CameraManager instance;

    public Camera MainCamera;

    Vector2 _size;
    Transform cameraTransform;

    public static CameraManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (CameraManager)FindObjectOfType(typeof(CameraManager));
            }
            instance.Init();
            return instance;
        }
    }

    private void Init()
    {
        MainCamera = GetComponent<Camera>();
        cameraTransform = GetComponent<Transform>();
        CalculateSize();
    }


    void CalculateSize()
    {
        // orthographicSize is half the view height. With size 5 and aspect 16/9 the view is 10
        // high and about 17.78 wide.
        float height = 2f * MainCamera.orthographicSize;
        float width = height * MainCamera.aspect;
        _size = new Vector2(width, height);
    }

    public float GetScreenHeigh()
    {
        return _size.y;
    }

    public float GetScreenWidth()
    {
        return _size.x;
    }

    public Vector2 GetScreenSize()
    {
        return _size;
    }

    public float GetAspectRatio()
    {
        return MainCamera.aspect;
    }

    public bool IsObjectVisible(BasePlayer player)
    {
        bool isInVew = false;
        // The lower and left bounds below are the opposite corner, taken around the camera centre.
        Vector2 topRight = new Vector2(cameraTransform.position.x + _size.x / 2f, cameraTransform.position.y + _size.y / 2f);
        Vector2 bottomLeft = new Vector2(cameraTransform.position.x - _size.x / 2f, cameraTransform.position.y - _size.y / 2f);
        // The one-unit margin means the player must be more than a unit inside every edge. With
        // the camera at (0,0) and the view above, x must lie strictly between about -7.89 and
        // 7.89, and y between -4 and 4.
        float offset = 1f;
        if (player.objectTransform.position.x + offset < topRight.x)
        {
            if (player.objectTransform.position.x - offset > bottomLeft.x)
            {
                if (player.objectTransform.position.y + offset < topRight.y)
                {
                    if (player.objectTransform.position.y - offset > bottomLeft.y)
                    {
                        isInVew = true;
                    }
                }
            }
        }

        return isInVew;
    }

    public bool IsObjectBehindOfTheCamera(Player player)
    {
        bool isBehind = false;
        float leftBottomX = (cameraTransform.position.x - _size.x / 2f);
        float offset = 1f; // This is just a random value so players wont be sliced when leaving the view.
        // Only the left edge is tested, so vertical position never matters. With the left edge at
        // -8.89, a player at x -7.9 already counts as behind.
        if (player.objectTransform.position.x - offset < leftBottomX)
        {
            isBehind = true;
        }

        return isBehind;
    }
}
