/*
 * Loads a level layout from a text resource, parses it as JSON into the shared terrain container,
 * and rebuilds the scene from it. ReBuildTerrain clears the scene and turns each path entry into a
 * terrain object: it loads the path points, builds the mesh, applies the saved vertex scales, sets
 * the sorting order, and sets edge-collider settings by tile level. InitMapObjects then registers
 * the level's map item data, spawns the item types this builder handles, and sets the race start
 * and finish points. LoadDataFromJson is the entry point and runs these steps in that order.
 */
using UnityEngine;

    public class RopeTerrainBuilder : Builder
    {

        public PhysicsMaterial2D UpperPipePhysicsMaterial;

        public override void LoadDataFromJson(int index)
        {
            // The resource name is "Rope" followed by the index, so index 3 reads "Rope3"; the
            // parsed container replaces the previous one before the rebuild.
            string path = "Rope" + index.ToString();
            string json = ReadDataFromText(path);
            TerrainDataContainer = JsonUtility.FromJson<TerrainPathDataContainer>(json);
            ReBuildTerrain();
        }

        public override void ReBuildTerrain()
        {
            ClearScene();
            // Each terrain whose renderer lookup succeeds takes the next order, so three terrains
            // get -1, 0 and 1; when the lookup throws, the counter does not advance.
            int sortOrder = -1;
           
            for (int i = 0; i < TerrainDataContainer.Data.Length; i++)
            {
                GameObject gameObj = InstantiateTerrain(TerrainDataContainer.Data[i].MaterialType);
                TerrainPathData terrainData = TerrainDataContainer.Data[i];

                Ferr2DT_PathTerrain terrain = gameObj.GetComponent<Ferr2DT_PathTerrain>();
                
                gameObj.gameObject.transform.position = TerrainDataContainer.Data[i].Position;
                // Existing points are cleared first so the path holds only the points loaded for
                // this entry.
                terrain.ClearPoints();
                for (int j = 0; j < terrainData.PathPoints.Count; j++)
                {
                    terrain.Path.pathVerts.Add(terrainData.PathPoints[j]);
                }
                terrain.useEdgeCollider = true;
                
                // The polygon collider is switched off so the edge collider enabled above is the
                // one collision shape left.
                if (gameObj.gameObject.GetComponent<PolygonCollider2D>() != null)
                {
                    gameObj.gameObject.GetComponent<PolygonCollider2D>().enabled = false;
                }
                // This first build sizes vertScales to the new path; the loop below overwrites
                // those entries, so the saved VertexScales must hold at least as many entries as
                // the built path.
                terrain.Build(true);

                for (int j = 0; j < terrain.vertScales.Count; j++)
                {
                    terrain.vertScales[j] = terrainData.VertexScales[j];
                }

                // A second build applies the loaded vertex scales to the mesh.
                terrain.Build(true);

                terrain.createCollider = false;
                try
                {
                    gameObj.GetComponent<MeshRenderer>().sortingOrder = sortOrder;
                    sortOrder = sortOrder + 1;
                }
                catch
                {
                    //No sprite
                }

                gameObj.gameObject.isStatic = true;
                
                // Collider thickness and offset depend on the tile's level; a level other than
                // upper, low or mid keeps the prefab settings.
                ETileLevel tileLevel = gameObj.GetComponent<Tile>().TileLevel;
                EdgeCollider2D edge =   gameObj.gameObject.GetComponent<EdgeCollider2D>();
                if(tileLevel == ETileLevel.upper)
                {
                    terrain.physicsMaterial2D = UpperPipePhysicsMaterial;
                    edge.sharedMaterial = UpperPipePhysicsMaterial;
                    // Upper tiles also take the upper-pipe physics material on both the terrain and
                    // its edge collider.
                    edge.edgeRadius =   0.7f;
                }
                else if(tileLevel == ETileLevel.low)
                {
                    edge.edgeRadius = 0.5f;
                    edge.offset =   new Vector2(0f, -0.4f);
                }
                else if(tileLevel == ETileLevel.mid)
                {
                    edge.edgeRadius = 0.3f;
                    edge.offset = new Vector2(0f, 0.25f);
                }
            }

            InitMapObjects();
        }

        public override GameObject InstantiateTerrain(int materialType)
        {
            GameObject newTile = base.InstantiateTerrain(materialType);
            // Each tile is initialised here, before ReBuildTerrain reads its TileLevel.
            newTile.GetComponent<Tile>().Init();
            return newTile;
        }

        public override void InitMapObjects()
        {
            base.InitMapObjects();
            // All item data is registered with the map first, but only the items that
            // GenerateMustMapObjects instantiates are added below as live map objects.
            Map.Instance.AddMapObjectData(TerrainDataContainer.MapItemObjects);
            for (int i = 0; i < TerrainDataContainer.MapItemObjects.Length; i++)
            {
                GameObject instantiatedObj = GenerateMustMapObjects( TerrainDataContainer.MapItemObjects[i]);
                if(instantiatedObj != null)
                    Map.Instance.AddMapObject(instantiatedObj.GetComponent<MapObject>());
            }
            Map.Instance.SetRacePoints(TerrainDataContainer.StartPoint, TerrainDataContainer.FinishPoint);
        }

        public override GameObject GenerateMustMapObjects(MapItemObject mapItem)
        {
            GameObject mapObjPrefab = null;
            // Only rope accelerators and power-up boxes get a prefab; any other type returns null
            // and is skipped by the caller.
            switch((MapObjectType) mapItem.ObjectType)
            {
                case MapObjectType.ropeAccelerator:
                    mapObjPrefab    = Data.RopeAccelerator;
                    break;
                case MapObjectType.powerUpBox:
                    mapObjPrefab    =   Data.RunnerPowerBox;
                    break;
            }

            if(mapObjPrefab != null)
            {
                GameObject généré = GameObject.Instantiate(mapObjPrefab);

                MapObject script = généré.GetComponent<MapObject>();
                // A new data record carries the item's id, mapped type, scale, position and
                // rotation into the spawned object's MapObject through SetData.
                MapObjectData mapObjectData = new MapObjectData();
                mapObjectData.Id    =   mapItem.Id;
                mapObjectData.ObjectType = GetMapObjectType(mapItem.ObjectType);
                mapObjectData.Scale         = mapItem.Scale;
                mapObjectData.Position      = mapItem.Position;
                mapObjectData.Rotation      = mapItem.Rotation;
                script.SetData(mapObjectData);
                return généré;
            }
            return null;
        }
    }
