/*
 * Holds the race's start and finish points and the environment objects of the loaded map, and
 * streams those objects in and out of a pool as the camera moves. AddMapObjectData keeps only
 * environment item types, as inactive records. Each MapUpdate call turns records the render
 * checker reports as visible into pooled objects, and returns off-screen objects left of the
 * camera to the pool. It also shows or hides the animated objects given to AddMapObject. Instance
 * finds the scene's Map on first use and runs Init, which creates the lists the other methods
 * need.
 */
using System.Collections.Generic;
using UnityEngine;
using AI;

public class Map : MonoBehaviour
{
    #region Fields
    private static Map instance;
    public CameraRenderChecker RenderChecker;
    public EnvironmentElementPool _environmentElementPool;
    private PlayerDataResolver playerDataResolver;

    protected Vector2 _startPosition;
    protected Vector2 _finishPosition;
    /// <summary>
    /// Null until a GetFirstPlayerStartPosition raycast hits; once set, SetRacePoints does not
    /// reset it.
    /// </summary>
    protected Vector2? _firstPlayerStartPosition;
    protected List<MapObject> EnvironmentObjectsWithAnimation;
    /// <summary>
    /// Records not yet spawned; MapUpdate moves each one into ActiveEnvironmentObjects once it is
    /// rendering.
    /// </summary>
    protected List<MapObjectData> InActiveEnvironmentObjects;
    protected List<MapObject> ActiveEnvironmentObjects;
    #endregion
    /// <summary>
    /// On first access it finds the Map with FindObjectOfType and calls Init. A Map reached only
    /// through a serialized reference has null lists until Init runs.
    /// </summary>
    public static Map Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (Map)FindObjectOfType(typeof(Map));
                instance.Init();
                return instance;
            }

            return instance;
        }
    }

    /// <summary>
    /// Creating new lists drops anything tracked before, so a second Init forgets all objects.
    /// </summary>
    public void Init()
    {
        EnvironmentObjectsWithAnimation = new List<MapObject>();
        InActiveEnvironmentObjects = new List<MapObjectData>();
        ActiveEnvironmentObjects = new List<MapObject>();
        RenderChecker.Init();
        _environmentElementPool.Init();
    }

    private void OnDestroy()
    {
        playerDataResolver.OnDestroy();
    }

    public void SetRacePoints(Vector2 startPosition, Vector2 finishPosition)
    {
        _startPosition = startPosition;
        _finishPosition = finishPosition;
    }

    /// <summary>
    /// Every object added here is tracked for visibility in MapUpdate whatever its type; power-up
    /// boxes are also registered with PowerUpBoxManager.
    /// </summary>
    public void AddMapObject(MapObject mapObject)
    {
        ClassifyMapObject(mapObject);
        EnvironmentObjectsWithAnimation.Add(mapObject);

    }

    public void ClassifyMapObject(MapObject mapObject)
    {
        switch (mapObject.Data.ObjectType)
        {
            case MapObjectType.powerUpBox:
                PowerUpBoxManager.Instance.AddPowerUpBox(mapObject);
                break;
            case MapObjectType.vehiclePowerUpBox:
                PowerUpBoxManager.Instance.AddPowerUpBox(mapObject);
                break;
            default:
                break;
        }
    }

    public Vector2 GetStartPoint()
    {
        return _startPosition;
    }

    public Vector2 GetFinishPoint()
    {
        return _finishPosition;
    }

    /// <summary>
    /// Start 10 and finish 50 give 10 + 40 / 2 = 30.
    /// </summary>
    public float GetMidPointOfX()
    {
        return _startPosition.x + (_finishPosition.x - _startPosition.x) / 2;
    }

    /// <summary>
    /// Start plus percent of the distance to finish on x; start 0 and finish 200 with
    /// percent 0.5 gives 100.
    /// </summary>
    public float GetMapPiecePercent(float percent)
    {
        return _startPosition.x + (_finishPosition.x - _startPosition.x) * percent;
    }

    /// <summary>
    /// Items whose type is not an environment type are skipped here.
    /// </summary>
    public void AddMapObjectData(MapItemObject[] mapItemObjects)
    {
        for (int i = 0; i < mapItemObjects.Length; i++)
        {
            if (IsEnvironmentObject((MapObjectType)mapItemObjects[i].ObjectType))
            {
                InActiveEnvironmentObjects.Add(new MapObjectData
                {
                    Id = mapItemObjects[i].Id,
                    ObjectType = (MapObjectType)mapItemObjects[i].ObjectType,
                    Scale = mapItemObjects[i].Scale,
                    Position = mapItemObjects[i].Position,
                    Rotation = mapItemObjects[i].Rotation
                });
            }
        }
    }

    /// <summary>
    /// Starts at true, so any type not listed below, including enum values added later, counts as
    /// environment and is streamed through the pool.
    /// </summary>
    public bool IsEnvironmentObject(MapObjectType objectType)
    {
        bool result = true;

        switch (objectType)
        {
            case MapObjectType.vehicleBridge:
                result = false;
                break;
            case MapObjectType.vehicleAccelerator:
                result = false;
                break;
            case MapObjectType.vehicleRamp:
                result = false;
                break;
            case MapObjectType.accelerator:
                result = false;
                break;
            case MapObjectType.paddle:
                result = false;
                break;
            case MapObjectType.powerUpBox:
                result = false;
                break;
            case MapObjectType.ropeAccelerator:
                result = false;
                break;
            case MapObjectType.vehiclePowerUpBox:
                result = false;
                break;
            default:
                break;
        }

        return result;
    }

    /// <summary>
    /// Spawns records that have come into view, pools objects behind the camera, then updates the
    /// visibility of animated objects.
    /// </summary>
    public void MapUpdate()
    {
        for (int i = 0; i < InActiveEnvironmentObjects.Count; i++)
        {
            if (RenderChecker.IsObjectRendering(InActiveEnvironmentObjects[i].Position))
            {
                // Takes an object of the matching type from the pool and gives it a new
                // MapObjectData built from the record's fields.
                MapObject mapObject = _environmentElementPool.GetMapObject(InActiveEnvironmentObjects[i].ObjectType);
                mapObject.SetData(new MapObjectData
                {
                    Id = InActiveEnvironmentObjects[i].Id,
                    ObjectType = InActiveEnvironmentObjects[i].ObjectType,
                    Scale = InActiveEnvironmentObjects[i].Scale,
                    Position = InActiveEnvironmentObjects[i].Position,
                    Rotation = InActiveEnvironmentObjects[i].Rotation
                });
                ActiveEnvironmentObjects.Add(mapObject);
                InActiveEnvironmentObjects.Remove(InActiveEnvironmentObjects[i]);
            }
        }

        for (int i = 0; i < ActiveEnvironmentObjects.Count; i++)
        {
            if (!RenderChecker.IsObjectRendering(ActiveEnvironmentObjects[i].Data.Position))
            {
                // Only objects that are off-screen and left of the camera's x go back to the pool.
                // With the camera at x 50, an off-screen object at 20 is pooled, while one at 90
                // stays active.
                if(ActiveEnvironmentObjects[i].Data.Position.x < RenderChecker._cameraTransform.position.x)
                {
                    _environmentElementPool.AddObjectToPool(ActiveEnvironmentObjects[i]);
                    ActiveEnvironmentObjects.Remove(ActiveEnvironmentObjects[i]);
                }
            }
        }
        // Animated objects are shown or hidden on each call and are never removed from this list.
        for (int i = 0; i < EnvironmentObjectsWithAnimation.Count; i++)
        {
            if (RenderChecker.IsObjectRendering(EnvironmentObjectsWithAnimation[i].GetObjectPosition()))
            {
                EnvironmentObjectsWithAnimation[i].SetVisibility(true);
            }
            else
            {
                EnvironmentObjectsWithAnimation[i].SetVisibility(false);
            }
        }
    }

    /// <summary>
    /// GetPlayerDataResolver returns null until this runs; each call replaces the resolver.
    /// </summary>
    public void SetupDataResolver()
    {
        playerDataResolver = new PlayerDataResolver();
    }

    /// <summary>
    /// Casts 100 units straight down from the start point and caches the first hit point, so later
    /// calls skip the raycast.
    /// </summary>
    public Vector2 GetFirstPlayerStartPosition()
    {
        if (_firstPlayerStartPosition == null)
        {
            RaycastHit2D hit = Physics2D.Raycast(_startPosition, Vector2.down, 100);
            if (hit.collider != null)
            {
                _firstPlayerStartPosition = hit.point;
            }
        }
        return (Vector2)_firstPlayerStartPosition;
    }

    public PlayerDataResolver GetPlayerDataResolver()
    {
        return playerDataResolver;
    }
}
