/*
 * Empty MonoBehaviour; its Start and Update hooks do nothing.
 */
using UnityEngine;

public class OpponentCardController : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
