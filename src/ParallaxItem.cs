/*
 * A sprite piece moved by the parallax. Init caches the transform, the renderer and the owning
 * ParallaxController, measures the sprite and creates the empty speed and scale lists, and it must
 * run before Move or SetYPosition. Move shifts the piece along x with the player's speed.
 * SetYPosition lets it follow vertical motion while it covers the camera's full height, and
 * otherwise snaps it to a camera edge.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParallaxItem : MonoBehaviour
{
    public GameObject DebugPoint;
    public float Speed;
    public float ParallaxYSpeed;
    private Transform _transform;
    private List<Vector2> _parallaxMidItemSpeedList;
    private List<Vector2> _parallaxMidItemScaleList;

    private List<Vector2> _parallaxDeepItemSpeedList;
    private List<Vector2> _parallaxDeepItemScaleList;

    private SpriteRenderer _spriteRenderer;

    /// <summary>
    /// Height and width are measured once in Init from the renderer's world bounds, so later scale
    /// changes are not reflected in them.
    /// </summary>
    private float _height;
    private float _width;
    private float _upperYLimit;
    private float _lowerYLimit;
    private ParallaxController _parallaxController;

    public void Init(ParallaxController controller)
    {
        _parallaxController = controller;
        _transform = GetComponent<Transform>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        CalculateSizes();

        SetupParallaxValues();
    }

    private void CalculateSizes()
    {
        _height = System.Math.Abs(_spriteRenderer.bounds.max.y - _spriteRenderer.bounds.min.y);
        _width = System.Math.Abs(_spriteRenderer.bounds.max.x - _spriteRenderer.bounds.min.x);

        _upperYLimit = GetUpperLimit();
        _lowerYLimit = GetLowerLimit();
    }

    private void SetupParallaxValues()
    {
        _parallaxMidItemScaleList = new List<Vector2>();
        _parallaxMidItemSpeedList = new List<Vector2>();
        _parallaxDeepItemScaleList = new List<Vector2>();
        _parallaxDeepItemSpeedList = new List<Vector2>();
    }

    /// <summary>
    /// Speed and scale go in at the same index of their paired lists, which keeps the two lists
    /// aligned.
    /// </summary>
    private void AddParallaxValueToMidItemList(Vector2 speed, Vector2 scale)
    {
        _parallaxMidItemSpeedList.Add(speed);
        _parallaxMidItemScaleList.Add(scale);
    }

    private void AddParallaxValueToDeepItemList(Vector2 speed, Vector2 scale)
    {
        _parallaxDeepItemSpeedList.Add(speed);
        _parallaxDeepItemScaleList.Add(scale);
    }

    /// <summary>
    /// Displacement is velocity times Speed times frame time: velocity 10, Speed 0.5 and a 0.02 s
    /// frame move it 0.1 units right.
    /// </summary>
    public void Move(float playerVelocityX)
    {
        _transform.position += Vector3.right * playerVelocityX * Speed * Time.deltaTime;
    }

    public void SetYPosition(float playerPosY, float playerYVelocity)
    {
        if (CheckItemIsInTheScreen())
        {
            _transform.position += Vector3.up * playerYVelocity * ParallaxYSpeed * Time.deltaTime;
        }
        else
        {
            // The snap puts the item's bottom edge on the camera's bottom when the player is below
            // y 0, and otherwise its top edge on the camera's top: a lower limit of -3 and a
            // height of 4 give y -1.
            float yPos = 0;
            if (playerPosY < 0)
            {
                yPos = _parallaxController.GetRendererCameraLowerLimit() + _height / 2f;
            }
            else
            {
                yPos = _parallaxController.GetRendererCameraUpperLimit() - _height / 2f;
            }

            _transform.position = new Vector3(_transform.position.x, yPos, _transform.position.z);
        }
    }

    public float GetPositionX()
    {
        return _transform.position.x;
    }

    public float GetPositionY()
    {
        return _transform.position.y;
    }

    public void ChangeMidSpeed()
    {
    }

    public void ChangeDeepSpeed()
    {
    }

    /// <summary>
    /// Uses the live bounds center but the height cached at Init.
    /// </summary>
    public float GetLowerLimit()
    {
        Vector3 lowerVector = _spriteRenderer.bounds.center - new Vector3(0, _height / 2f, 0);
        return lowerVector.y;
    }

    public float GetUpperLimit()
    {
        Vector3 upperVector = _spriteRenderer.bounds.center + new Vector3(0, _height / 2f, 0);
        return upperVector.y;
    }

    /// <summary>
    /// Each call instantiates a new DebugPoint copy, and nothing here destroys it.
    /// </summary>
    public void PlaceDebugPoint(Vector3 pos)
    {
        GameObject go = Instantiate(DebugPoint);
        go.transform.position = pos;
    }

    private bool CheckItemIsInTheScreen()
    {
        bool isInTheScreen = false;

        float cameraSize = _parallaxController.RenderCamera.orthographicSize;
        float UpperYLimit = _parallaxController.RenderCamera.transform.position.y + cameraSize;
        float LowerYLimit = _parallaxController.RenderCamera.transform.position.y - cameraSize;

        // True only when the item reaches to or past both camera edges, so any uncovered gap on
        // screen leads to the snap in SetYPosition.
        if (GetUpperLimit() >= UpperYLimit && GetLowerLimit() <= LowerYLimit)
        {
            isInTheScreen = true;
        }

        return isInTheScreen;
    }
}
