using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Empty MonoBehaviour; it holds no data and does nothing per frame.
/// </summary>
public class GameDataContainer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
