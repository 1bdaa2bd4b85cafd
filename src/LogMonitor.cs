/*
 * Keeps a single on-screen log panel across scene loads: Awake destroys extra copies, keeps this
 * object alive and subscribes to the logger event, whose text replaces what is shown. The canvas
 * opens when five or more fingers touch the screen and closes from its close button.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Canvas))]   
public class LogMonitor : MonoBehaviour
{
    public Button CloseButton;
    public TextMeshProUGUI LogContainer;
    bool isActive = false;
    float activateTime = 0;
    Canvas canvas;
    const float requiredTimeToActivate = 5f;


    public void Awake()
    {
        var components = FindObjectsOfType<LogMonitor>();
        if(components.Length > 1)
        {
            for (int i = 1; i < components.Length; i++)
            {
                // Copies from index 1 on are destroyed, leaving the first one found.
                Destroy(components[i].gameObject);
            }
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        canvas = GetComponent<Canvas>();
        CloseButton.onClick.AddListener(CloseLogger);
        FunRaceLogger.OnMonitorLogAdded += FunRaceLogger_OnMonitorLogAdded;
    }

    private void OnDestroy()
    {
        FunRaceLogger.OnMonitorLogAdded -= FunRaceLogger_OnMonitorLogAdded;
    }

    private void FunRaceLogger_OnMonitorLogAdded(string log)
    {
        LogContainer.text = log;
    }

    private void Update()
    {
        // touchCount above 4 means five or more simultaneous touches; while open, further touches
        // do nothing.
        if(isActive == false && Input.touchCount > 4)
        {
            isActive = true;
            canvas.enabled = true;
        }
    }

    private void CloseLogger()
    {
        canvas.enabled = false;
        isActive = false;
        activateTime = 0f;
    }
}
