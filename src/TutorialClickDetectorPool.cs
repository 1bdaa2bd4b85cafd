/*
 * Reuses click detectors through a stack. Taking one pops an instance, or creates one, then
 * activates and initializes it; returning one deactivates it and pushes it. Init must run before
 * GetClickDetector, and calling Init again replaces the stack, so any stored detectors drop out of
 * the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialClickDetectorPool : MonoBehaviour
{
    public GameObject ClickDetectorPrefab;
    private Stack<TutorialClickDetector> pool;

    public void Init()
    {
        pool = new Stack<TutorialClickDetector>();
    }

    public TutorialClickDetector GetClickDetector()
    {
        // An empty pool gets one new instance pushed, so the pop below always has something to
        // take.
        if (pool.Count == 0)
        {
            pool.Push(GenerateClickDetector());
        }

        TutorialClickDetector tutorialClickDetector = pool.Pop();
        // A detector put back in the pool was deactivated there, so it is shown again.
        tutorialClickDetector.gameObject.SetActive(true);
        tutorialClickDetector.Init();
        return tutorialClickDetector;
    }

    public void AddClickDetectorToPool(TutorialClickDetector clickDetector)
    {
        // Deactivated here, and activated again when taken out.
        clickDetector.gameObject.SetActive(false);
        pool.Push(clickDetector);
    }

    private TutorialClickDetector GenerateClickDetector()
    {
        // Instantiated without a parent; TutorialManager sets the parent after taking it from the
        // pool.
        TutorialClickDetector clickDetector = Instantiate(ClickDetectorPrefab).GetComponent<TutorialClickDetector>();
        clickDetector.transform.localScale = new Vector3(1, 1, 1);
        clickDetector.gameObject.SetActive(true);
        return clickDetector;
    }
}
