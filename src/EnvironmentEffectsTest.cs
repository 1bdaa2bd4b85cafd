/*
 * Keyboard harness for manual checks: P, F and G play the rope propeller, rope freeze and car
 * freeze effects for two seconds.
 */
using UnityEngine;

public class EnvironmentEffectsTest : MonoBehaviour {

    // Use this for initialization
    void Start () {

        // PowerUpType.none is in no shown dictionary, so this call only forces the manager's lazy
        // setup at start.
        EnvironmentEffectManager.Instance.PlayEffect(PowerUpType.none, 1f);

    }
	
	// Update is called once per frame
	void Update () {

		if(Input.GetKeyDown(KeyCode.P))
        {
            EnvironmentEffectManager.Instance.PlayEffect(PowerUpType.RopePropeller, 2f);
        }

        else if (Input.GetKeyDown(KeyCode.F))
        {
            EnvironmentEffectManager.Instance.PlayEffect(PowerUpType.RopeFreeze, 2f);
        }

        else if (Input.GetKeyDown(KeyCode.G))
        {
            EnvironmentEffectManager.Instance.PlayEffect(PowerUpType.CarFreeze, 2f);
        }
	}
}
