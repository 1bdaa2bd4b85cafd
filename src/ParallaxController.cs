/*
 * Drives a list of Background layers as one parallax scene: Init resets state and each layer,
 * MoveBackgrounds passes the player's velocity to every layer until StopTheParallax, and the mode
 * and speed methods apply to the layers. ParallaxItems get this controller from AddItemToPool and
 * read the camera's vertical edges through the two limit getters.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParallaxController : MonoBehaviour
{
    public Camera RenderCamera;
    public Transform StartPosition;
    public Transform EndPosition;
    public List<Background> Backgrounds;

    private float _midItemGenerationTimer;
    private float _deepItemGenerationTimer;
    private float _parallaxItemGenerationTimeLimit;
    private bool _isStopped;
    private int _movingParallaxItemIndex;
    private bool _canParallaxItemsMove;

    public void MoveBackgrounds(Vector2 playerVelocity)
    {
        // After StopTheParallax this does nothing until Init clears the flag.
        if (!_isStopped)
        {
            foreach (Background background in Backgrounds)
            {
                background.ApplyParallaxEffect(playerVelocity);
            }
        }
    }

    public void Init()
    {
        _isStopped = false;
        // Integer Random.Range excludes the upper bound, so the limit is a whole number from 4 to
        // 14.
        _parallaxItemGenerationTimeLimit = UnityEngine.Random.Range(4, 15);
        _movingParallaxItemIndex = 0;
        _canParallaxItemsMove = false;

        foreach (Background background in Backgrounds)
        {
            background.Init();
        }
    }

    /// <summary>
    /// The item is deactivated before its Init so a pooled object starts hidden; ParallaxItem.Init
    /// needs a SpriteRenderer on the same object.
    /// </summary>
    public void AddItemToPool(GameObject go, List<GameObject> pool)
    {
        go.SetActive(false);
        go.GetComponent<ParallaxItem>().Init(this);
        pool.Add(go);
    }

    private bool CheckItemIsInTheScreen(ParallaxItem parallaxItem)
    {
        bool isInTheScreen = false;

        float cameraSize = RenderCamera.orthographicSize;
        float UpperYLimit = RenderCamera.transform.position.y + cameraSize;
        float LowerYLimit = RenderCamera.transform.position.y - cameraSize;

        if (parallaxItem.GetUpperLimit() > UpperYLimit && parallaxItem.GetLowerLimit() < LowerYLimit)
        {
            isInTheScreen = true;
        }

        return isInTheScreen;
    }

    /// <summary>
    /// Every layer's speed is set to the value passed in.
    /// </summary>
    public void SetBackgroundParallaxSpeed(float speed)
    {
        foreach (Background background in Backgrounds)
        {
            background.ParallaxEffectSpeed = speed;
        }
    }

    public void StopTheParallax()
    {
        _isStopped = true;
    }

    /// <summary>
    /// For an orthographic camera the size is half the view height: camera y 2 and size 5 give an
    /// upper limit of 7 and a lower limit of -3.
    /// </summary>
    public float GetRendererCameraUpperLimit()
    {
        float cameraSize = RenderCamera.orthographicSize;
        return RenderCamera.transform.position.y + cameraSize;
    }

    public float GetRendererCameraLowerLimit()
    {
        float cameraSize = RenderCamera.orthographicSize;
        return RenderCamera.transform.position.y - cameraSize;
    }

    public void ChangeModeToSpring()
    {
        foreach (Background background in Backgrounds)
        {
            background.ChangeModeToSpring();
        }
    }

    public void ChangeModeToWinter()
    {
        foreach (Background background in Backgrounds)
        {
            background.ChangeModeToWinter();
        }
    }

    /// <summary>
    /// Only the first three layers switch, and fewer than three entries in Backgrounds throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public void ChangeModeToDesert()
    {
        Background b1 = Backgrounds[0];
        Background b2 = Backgrounds[1];
        Background b3 = Backgrounds[2];

        b1.ChangeModeToDesert();
        b2.ChangeModeToDesert();
        b3.ChangeModeToDesert();
    }
}
