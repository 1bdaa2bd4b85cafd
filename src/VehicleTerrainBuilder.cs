/*
 * Builds a vehicle race level from saved JSON. LoadDataFromJson reads the level text, parses it
 * into TerrainDataContainer and calls ReBuildTerrain. ReBuildTerrain clears the scene, creates one
 * Ferr2D path terrain for each saved path, then places map objects. InitMapObjects registers the
 * saved object data with Map, spawns the objects this builder knows (ramps, accelerators and
 * power-up boxes), and sets the race start and finish points.
 */
using System;
using UnityEngine;

public class VehicleTerrainBuilder : Builder
{
	public override void LoadDataFromJson(int index)
	{
		// Index 3, for example, reads the text named Car3.
		string name = "Car" + index;
		string value = ReadDataFromText(name);
		TerrainDataContainer = JsonUtility.FromJson<TerrainPathDataContainer>(value);
		ReBuildTerrain();
	}

	public override void ReBuildTerrain()
	{
		ClearScene();
		int sortingOrder = -1;
		for (int i = 0; i < TerrainDataContainer.Data.Length; i++)
		{
			GameObject terrainObject = InstantiateTerrain(TerrainDataContainer.Data[i].MaterialType);
			TerrainPathData terrainPathData = TerrainDataContainer.Data[i];
			Ferr2DT_PathTerrain terrain = terrainObject.GetComponent<Ferr2DT_PathTerrain>();
			terrainObject.gameObject.transform.position = TerrainDataContainer.Data[i].Position;
			// Clearing first means only the saved points define the path, whatever points the
			// prefab held.
			terrain.ClearPoints();
			for (int j = 0; j < terrainPathData.PathPoints.Count; j++)
			{
				terrain.Path.pathVerts.Add(terrainPathData.PathPoints[j]);
			}
			terrain.useEdgeCollider = true;
			terrain.smoothPath = true;
			terrain.fill = GetFillType(TerrainDataContainer.Data[i].FillType);
			terrainObject.gameObject.GetComponent<PolygonCollider2D>().enabled = false;
			// The scale loop runs over the terrain's vertScales as they stand after this first
			// build, so VertexScales must hold at least that many entries or indexing throws. The
			// second build applies the copied scales.
			terrain.Build(Gizmo: true);
			for (int k = 0; k < terrain.vertScales.Count; k++)
			{
				terrain.vertScales[k] = terrainPathData.VertexScales[k];
			}
			terrain.Build(Gizmo: true);
			// Terrains get rising sorting orders starting at -1, so later paths draw over earlier
			// ones; three terrains get -1, 0 and 1. A failure here is swallowed and leaves the
			// counter unchanged.
			try
			{
				terrainObject.GetComponent<MeshRenderer>().sortingOrder = sortingOrder;
				sortingOrder++;
			}
			catch (Exception)
			{
			}
			terrainObject.gameObject.isStatic = true;
		}
		InitMapObjects();
	}

	public override GameObject InstantiateTerrain(int materialType)
	{
		GameObject terrainObject = base.InstantiateTerrain(materialType);
		// This Terrain layer is the one the unbalancer drop raycast looks for.
		terrainObject.layer = LayerMask.NameToLayer("Terrain");
		return terrainObject;
	}

	public override void InitMapObjects()
	{
		base.InitMapObjects();
		Map.Instance.AddMapObjectData(TerrainDataContainer.MapItemObjects);
		for (int i = 0; i < TerrainDataContainer.MapItemObjects.Length; i++)
		{
			GameObject mapObjectGo = GenerateMustMapObjects(TerrainDataContainer.MapItemObjects[i]);
			if (mapObjectGo != null)
			{
				Map.Instance.AddMapObject(mapObjectGo.GetComponent<MapObject>());
			}
		}
		Map.Instance.SetRacePoints(TerrainDataContainer.StartPoint, TerrainDataContainer.FinishPoint);
	}

	public override GameObject GenerateMustMapObjects(MapItemObject mapItem)
	{
		GameObject mapObjectPrefab;
		switch ((MapObjectType)mapItem.ObjectType)
		{
		case MapObjectType.vehicleRamp:
			mapObjectPrefab = Data.VehicleRamp;
			break;
		case MapObjectType.vehicleAccelerator:
			mapObjectPrefab = Data.VehicleAccelerator;
			break;
		case MapObjectType.vehiclePowerUpBox:
			mapObjectPrefab = Data.VehiclePowerupBox;
			break;
		// Any other type produces no instance, and InitMapObjects skips the null result.
		default:
			mapObjectPrefab = null;
			break;
		}
		if (mapObjectPrefab != null)
		{
			GameObject mapObjectInstance = UnityEngine.Object.Instantiate(mapObjectPrefab);
			MapObject mapObject = mapObjectInstance.GetComponent<MapObject>();
			MapObjectData objectData = default(MapObjectData);
			objectData.Id = mapItem.Id;
			objectData.ObjectType = GetMapObjectType(mapItem.ObjectType);
			objectData.Scale = mapItem.Scale;
			objectData.Position = mapItem.Position;
			objectData.Rotation = mapItem.Rotation;
			mapObject.SetData(objectData);
			return mapObjectInstance;
		}
		return null;
	}
}
