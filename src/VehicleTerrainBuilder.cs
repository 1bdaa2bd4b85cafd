using System;
using UnityEngine;

/// <summary>
/// Builds a car track from the text asset named "Car" plus the index, for example "Car3".
/// </summary>
public class VehicleTerrainBuilder : Builder
{
	public override void LoadDataFromJson(int index)
	{
		string name = "Car" + index;
		string value = ReadDataFromText(name);
		TerrainDataContainer = JsonUtility.FromJson<TerrainPathDataContainer>(value);
		ReBuildTerrain();
	}

	public override void ReBuildTerrain()
	{
		ClearScene();
		// Sorting order starts at -1 and rises by one per piece, so later pieces draw on top: -1,
		// 0, 1 and so on.
		int num = -1;
		for (int i = 0; i < TerrainDataContainer.Data.Length; i++)
		{
			GameObject gameObject = InstantiateTerrain(TerrainDataContainer.Data[i].MaterialType);
			TerrainPathData terrainPathData = TerrainDataContainer.Data[i];
			Ferr2DT_PathTerrain component = gameObject.GetComponent<Ferr2DT_PathTerrain>();
			gameObject.gameObject.transform.position = TerrainDataContainer.Data[i].Position;
			// Points are cleared and refilled from the level data so reused terrain keeps no old
			// path.
			component.ClearPoints();
			for (int j = 0; j < terrainPathData.PathPoints.Count; j++)
			{
				component.Path.pathVerts.Add(terrainPathData.PathPoints[j]);
			}
			component.useEdgeCollider = true;
			component.smoothPath = true;
			component.fill = GetFillType(TerrainDataContainer.Data[i].FillType);
			// Only the edge collider is used; the polygon collider is switched off.
			gameObject.gameObject.GetComponent<PolygonCollider2D>().enabled = false;
			// First build creates vertScales with one entry per vertex; those are then overwritten
			// from data and the mesh built again, so the order of both builds matters.
			component.Build(Gizmo: true);
			for (int k = 0; k < component.vertScales.Count; k++)
			{
				component.vertScales[k] = terrainPathData.VertexScales[k];
			}
			component.Build(Gizmo: true);
			try
			{
				// A piece without a MeshRenderer throws here and keeps the counter unchanged.
				gameObject.GetComponent<MeshRenderer>().sortingOrder = num;
				num++;
			}
			catch (Exception)
			{
			}
			gameObject.gameObject.isStatic = true;
		}
		InitMapObjects();
	}

	public override GameObject InstantiateTerrain(int materialType)
	{
		GameObject gameObject = base.InstantiateTerrain(materialType);
		// Put on the Terrain layer so the trap drop raycast and other ground checks find it.
		gameObject.layer = LayerMask.NameToLayer("Terrain");
		return gameObject;
	}

	public override void InitMapObjects()
	{
		base.InitMapObjects();
		Map.Instance.AddMapObjectData(TerrainDataContainer.MapItemObjects);
		for (int i = 0; i < TerrainDataContainer.MapItemObjects.Length; i++)
		{
			// Only ramps, accelerators and powerup boxes are built here; other types come back
			// null and are skipped.
			GameObject gameObject = GenerateMustMapObjects(TerrainDataContainer.MapItemObjects[i]);
			if (gameObject != null)
			{
				Map.Instance.AddMapObject(gameObject.GetComponent<MapObject>());
			}
		}
		// Start and finish come from the same level data as the terrain.
		Map.Instance.SetRacePoints(TerrainDataContainer.StartPoint, TerrainDataContainer.FinishPoint);
	}

	public override GameObject GenerateMustMapObjects(MapItemObject mapItem)
	{
		GameObject gameObject;
		switch ((MapObjectType)mapItem.ObjectType)
		{
		case MapObjectType.vehicleRamp:
			gameObject = Data.VehicleRamp;
			break;
		case MapObjectType.vehicleAccelerator:
			gameObject = Data.VehicleAccelerator;
			break;
		case MapObjectType.vehiclePowerUpBox:
			gameObject = Data.VehiclePowerupBox;
			break;
		default:
			gameObject = null;
			break;
		}
		if (gameObject != null)
		{
			GameObject gameObject2 = UnityEngine.Object.Instantiate(gameObject);
			MapObject component = gameObject2.GetComponent<MapObject>();
			MapObjectData objectData = default(MapObjectData);
			objectData.Id = mapItem.Id;
			objectData.ObjectType = GetMapObjectType(mapItem.ObjectType);
			objectData.Scale = mapItem.Scale;
			objectData.Position = mapItem.Position;
			objectData.Rotation = mapItem.Rotation;
			MapObjectData data = objectData;
			component.SetData(data);
			return gameObject2;
		}
		return null;
	}
}
