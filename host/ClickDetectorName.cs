using UnityEngine;

namespace Host
{
    /// <summary>
    /// The host's name for a click detector, which the tutorial's pool clones from one prefab: after the hand it
    /// drives (RunHand → RunDetector), so that the commands can tell the detectors of one step apart.
    /// </summary>
    public class ClickDetectorName : MonoBehaviour
    {
        void Update() => name = GetComponent<TutorialClickDetector>().HandPointer.name.Replace("Hand", "Detector");
    }
}
