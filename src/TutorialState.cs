/*
 * Keeps the first instance alive across scene loads and destroys any later one, using a static
 * flag shared by all instances.
 */
using UnityEngine;

public class TutorialState : MonoBehaviour
{
    public bool DeleteTutorial;

    private static bool create;

    private void Awake()
    {
        // Once the flag is set, every later copy destroys itself and returns before
        // DontDestroyOnLoad is reached.
        if (create == true)
        {
            Destroy(gameObject);
            return;
        }

        create = true;
        DontDestroyOnLoad(gameObject);
    }
}
