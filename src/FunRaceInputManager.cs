/*
 * Turns keyboard keys into the same touch-down and touch-up events that on-screen buttons produce,
 * and delivers them to the local player. A maps to Control2, D to Control3 and S to Control1. S
 * sends only a touch-down event. BroadcastEvent passes the events to the first player in the
 * controller's list whose controlling flag is set.
 */
using UnityEngine;

public class FunRaceInputManager : MonoBehaviour
{
    public ControlSettingsApplier SettingsApplier;
    private static FunRaceInputManager instance;

    /// <summary>
    /// One shared event object is reused and overwritten on every BroadcastEvent call.
    /// </summary>
    private ObbetecTouchEvent touchEvent = new ObbetecTouchEvent();

    public static FunRaceInputManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (FunRaceInputManager)FindObjectOfType(typeof(FunRaceInputManager));
            }

            return instance;
        }
    }

    void Start()
    {
        SettingsApplier.Init();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            BroadcastEvent(ObbetecTouchEvent.OBBETEC_TOUCH_EVENT.TOUCH_DOWN, FunRaceCommons.ButtonCommons.ButtonType.Control2Button);
        }
        if (Input.GetKeyUp(KeyCode.A))
        {
            BroadcastEvent(ObbetecTouchEvent.OBBETEC_TOUCH_EVENT.TOUCH_UP, FunRaceCommons.ButtonCommons.ButtonType.Control2Button);
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            BroadcastEvent(ObbetecTouchEvent.OBBETEC_TOUCH_EVENT.TOUCH_DOWN, FunRaceCommons.ButtonCommons.ButtonType.Control3Button);
        }
        if (Input.GetKeyUp(KeyCode.D))
        {
            BroadcastEvent(ObbetecTouchEvent.OBBETEC_TOUCH_EVENT.TOUCH_UP, FunRaceCommons.ButtonCommons.ButtonType.Control3Button);
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            BroadcastEvent(ObbetecTouchEvent.OBBETEC_TOUCH_EVENT.TOUCH_DOWN, FunRaceCommons.ButtonCommons.ButtonType.Control1Button);
        }
    }


    //Event broadcast to controlling player
    public void BroadcastEvent(ObbetecTouchEvent.OBBETEC_TOUCH_EVENT eventType, FunRaceCommons.ButtonCommons.ButtonType buttonType)
    {
        // The event type decides which handler is called: TOUCH_DOWN calls OnTouchDown, and any
        // other type calls OnTouchUp.
        touchEvent.EventType = eventType;
        touchEvent.EXTRA_INFO = buttonType;
        foreach (var item in FunRaceGameController.Instance.players)
        {
            if (item.controlling)
            {
                if (touchEvent.EventType == ObbetecTouchEvent.OBBETEC_TOUCH_EVENT.TOUCH_DOWN)
                {
                    item.OnTouchDown(touchEvent);
                }
                else
                {
                    item.OnTouchUp(touchEvent);
                }
                // Delivery stops at the first controlling player; if no player is controlling, the
                // event goes nowhere.
                return;
            }
        }
    }
}
