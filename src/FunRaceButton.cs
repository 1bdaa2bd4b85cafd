/*
 * Forwards UI button events to FunRaceInputManager as touch events tagged with this button's
 * ButtonType.
 */
using static FunRaceCommons.ButtonCommons;
using UnityEngine;

public class FunRaceButton : MonoBehaviour
{
    public ButtonType ButtonType;

    /// <summary>
    /// Sends TOUCH_UP just as ButtonUp does, so listeners cannot tell a click from a release.
    /// </summary>
    public void ButtonOnCick()
    {
        FunRaceInputManager.Instance.BroadcastEvent(ObbetecTouchEvent.OBBETEC_TOUCH_EVENT.TOUCH_UP, ButtonType);
    }

    public void ButtonDown()
    {
        FunRaceInputManager.Instance.BroadcastEvent(ObbetecTouchEvent.OBBETEC_TOUCH_EVENT.TOUCH_DOWN, ButtonType);
    }

    public void ButtonUp()
    {
        FunRaceInputManager.Instance.BroadcastEvent(ObbetecTouchEvent.OBBETEC_TOUCH_EVENT.TOUCH_UP, ButtonType);
    }

    
}
