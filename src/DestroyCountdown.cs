/*
 * Destroys its own GameObject after the given seconds, through a named Invoke.
 */
using UnityEngine;

public class DestroyCountdown : MonoBehaviour
{
    public void SetDestroyCountdown(float time)
    {
        Invoke("Destroy", time);
    }

    void Destroy()
    {
        Destroy(gameObject);
    }
}
