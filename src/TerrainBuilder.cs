/*
 * Builds a race level from a JSON text resource named "Run" plus an index. The JSON fills
 * TerrainDataContainer. Each path entry then becomes a Ferr2D terrain object with its points, fill
 * mode and vertex scales. After that the level's items and its start and finish points are
 * registered with Map. ReBuildTerrain clears the scene first, so calling it again replaces the
 * previous level. InitPlatforms reads three podium positions from the same container, so it needs
 * the data already loaded.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.U2D;

public class TerrainBuilder : Builder
{
    public override void LoadDataFromJson(int index)
    {
        string path = string.Empty;
        {
            // Index 3 gives "Run3".
            path = "Run" + index.ToString();
        }
        string json = ReadDataFromText(path);
        TerrainDataContainer = JsonUtility.FromJson<TerrainPathDataContainer>(json);
        ReBuildTerrain();
    }

    private void GenerateGraph()
    {
    }

    public override void ReBuildTerrain()
    {
        ClearScene();
        // The first terrain gets sorting order -1, the next 0, and so on, so later entries draw
        // over earlier ones.
        int sortingOrderCount = -1;
        for (int i = 0; i < TerrainDataContainer.Data.Length; i++)
        {
            GameObject newPath;
            {
                newPath = InstantiateTerrain(TerrainDataContainer.Data[i].MaterialType);
                TerrainPathData data = TerrainDataContainer.Data[i];
                Ferr2DT_PathTerrain terrain = newPath.GetComponent<Ferr2DT_PathTerrain>();
                newPath.gameObject.transform.position = TerrainDataContainer.Data[i].Position;
                // Removes the prefab's own points so only the loaded ones remain.
                terrain.ClearPoints();
                for (int j = 0; j < data.PathPoints.Count; j++)
                {
                    terrain.Path.pathVerts.Add(data.PathPoints[j]);
                }
                terrain.fill = GetFillType(TerrainDataContainer.Data[i].FillType);
                terrain.smoothPath = true;
                terrain.useEdgeCollider = true;
                // The first Build creates vertScales sized to the path; the loop overwrites them
                // from the data and the second Build applies them. data.VertexScales needs at
                // least as many entries as vertScales.
                terrain.Build();
                for (int j = 0; j < terrain.vertScales.Count; j++)
                {
                    terrain.vertScales[j] = data.VertexScales[j];
                }
                terrain.Build();

                // Collision comes from the edge collider enabled above, not the polygon collider.
                newPath.gameObject.GetComponent<PolygonCollider2D>().enabled = false;
                try
                {
                    // Without a MeshRenderer the exception is swallowed and the counter is not
                    // advanced.
                    newPath.GetComponent<MeshRenderer>().sortingOrder = sortingOrderCount;
                    sortingOrderCount++;
                }
                catch (Exception)
                {
                }
            }

            newPath.gameObject.isStatic = true;
        }

        InitMapObjects();
    }

    public override GameObject InstantiateTerrain(int materialType)
    {
        var newPath = base.InstantiateTerrain(materialType);
        // Every terrain piece gets the "Terrain" layer and the "Ground" tag.
        newPath.layer = LayerMask.NameToLayer("Terrain");
        newPath.tag = "Ground";
        return newPath;
    }

    public override void InitMapObjects()
    {
        base.InitMapObjects();

        // All item data is registered, but only items whose type has a prefab below are spawned
        // and added as objects.
        Map.Instance.AddMapObjectData(TerrainDataContainer.MapItemObjects);
        for (int i = 0; i < TerrainDataContainer.MapItemObjects.Length; i++)
        {
            var mapObjectGo = GenerateMustMapObjects(TerrainDataContainer.MapItemObjects[i]);
            if (mapObjectGo != null)
            {
                Map.Instance.AddMapObject(mapObjectGo.GetComponent<MapObject>());
            }
        }

        Map.Instance.SetRacePoints(TerrainDataContainer.StartPoint, TerrainDataContainer.FinishPoint);
    }

    public override GameObject GenerateMustMapObjects(MapItemObject mapItem)
    {
        GameObject itemObject;
        // The stored integer is read as MapObjectType; any value other than these three yields no
        // object.
        switch ((MapObjectType)mapItem.ObjectType)
        {
            case MapObjectType.accelerator:
                itemObject = Data.RunnerAccelerator;
                break;
            case MapObjectType.paddle:
                itemObject = Data.RunnerPaddle;
                break;
            case MapObjectType.powerUpBox:
                itemObject = Data.RunnerPowerBox;
                break;
            default:
                itemObject = null;
                break;
        }

        if (itemObject != null)
        {
            GameObject mapItemObject = Instantiate(itemObject);
            MapObject mapObject = mapItemObject.GetComponent<MapObject>();
            // Copies the item's fields into the spawned object; the type goes through
            // GetMapObjectType rather than a direct cast.
            MapObjectData data = new MapObjectData
            {
                Id = mapItem.Id,
                ObjectType = GetMapObjectType(mapItem.ObjectType),
                Scale = mapItem.Scale,
                Position = mapItem.Position,
                Rotation = mapItem.Rotation
            };
            mapObject.SetData(data);
            return mapItemObject;
        }

        return null;
    }

    public override void InitPlatforms()
    {
        // Index 0 is first place, 1 second and 2 third.
        PlayerPlatformPositisons = new Vector2[3];
        PlayerPlatformPositisons[0] = TerrainDataContainer.FirstPlace.PlatformPosition;
        PlayerPlatformPositisons[1] = TerrainDataContainer.SecondPlace.PlatformPosition;
        PlayerPlatformPositisons[2] = TerrainDataContainer.ThirdPlace.PlatformPosition;
    }
}
