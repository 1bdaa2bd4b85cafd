/*
 * Lazily found singleton that maps power-up box IDs, taken from map object data, to their
 * PowerupBox components, and plays a box's collected animation by ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerUpBoxManager : MonoBehaviour
{
	public static PowerUpBoxManager instance;
	public Dictionary<int, PowerupBox> PowerupBoxes;

	public static PowerUpBoxManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (PowerUpBoxManager)FindObjectOfType(typeof(PowerUpBoxManager));
				// Init creates the dictionary that AddPowerUpBox needs, and it runs here on first
				// access.
				instance.Init();
			}
			return instance;
		}
	}

	public void Init ()
	{
		PowerupBoxes = new Dictionary<int, PowerupBox> ();
	}

	public void AddPowerUpBox (MapObject mapObject)
	{
		PowerupBox powerupBox = mapObject.GetComponent<PowerupBox>();
		powerupBox.PowerupBoxID = mapObject.Data.Id;
		// Dictionary.Add throws if two map objects share an Id.
		PowerupBoxes.Add (powerupBox.PowerupBoxID, powerupBox);
	}

	public void SetPowerupBoxCollected (int boxId)
	{
		// Unknown IDs are ignored.
		if (PowerupBoxes.ContainsKey (boxId)) 
		{
			PowerupBoxes [boxId].PlayCollectedAnimation ();
		}
	}
}
