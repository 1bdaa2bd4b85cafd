using UnityEngine;

/// <summary>
/// No behaviour; Unity still calls the empty Start and Update.
/// </summary>
public class RunVisualEffectController : MonoBehaviour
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
