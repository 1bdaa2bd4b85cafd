/// <summary>
/// Touch event whose category is always TOUCH_EVENT; EventType reads and writes the base raw
/// subtype as a down or up value. The parameterless constructor sets both coordinates to -1, and
/// its EventType reads TOUCH_DOWN because the subtype is 0.
/// </summary>
public class ObbetecTouchEvent : ObbetecEvent
{
    public enum OBBETEC_TOUCH_EVENT : uint
    {
        TOUCH_DOWN,
        TOUCH_UP
    }

    public int TOUCH_POS_X;
    public int TOUCH_POS_Y;

    public ObbetecTouchEvent() : base(OBBETEC_EVENTS.TOUCH_EVENT)
    {
        TOUCH_POS_X = -1;
        TOUCH_POS_Y = -1;
    }

    public ObbetecTouchEvent(OBBETEC_TOUCH_EVENT eventType, int touchPosX, int touchPosY,string extraInfo = "") :
         base(OBBETEC_EVENTS.TOUCH_EVENT, (uint)eventType, extraInfo)
    {
        TOUCH_POS_X = touchPosX;
        TOUCH_POS_Y = touchPosY;
    }

    public OBBETEC_TOUCH_EVENT EventType
    {
        get { return (OBBETEC_TOUCH_EVENT)EVENT_TYPE; }
        set { EVENT_TYPE = (uint)value; }
    }
}
