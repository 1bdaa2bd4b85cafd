using UnityEngine;

/// <summary>
/// This is a MonoBehaviour, not a power-up component, and has no behaviour.
/// </summary>
public class RunTeleportPowerUpComponent : MonoBehaviour
{
	void Start () {
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
