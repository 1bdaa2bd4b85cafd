/// <summary>
/// Event base carrying a parent category, a raw numeric subtype and an extra-info payload. The
/// default constructor marks the category UNKNOWN, and the subtype stays 0 unless the
/// three-argument constructor sets it.
/// </summary>
public class ObbetecEvent
{
    public enum OBBETEC_EVENTS : uint
    {
        UNKNOWN = 0,
        TOUCH_EVENT = 1
    }

    uint PARENT_EVENT;
    protected uint EVENT_TYPE;

    public object EXTRA_INFO;

    public ObbetecEvent()
    {
        PARENT_EVENT = (uint)OBBETEC_EVENTS.UNKNOWN;
    }

    public ObbetecEvent(OBBETEC_EVENTS parentEvent)
    {
        PARENT_EVENT = (uint)parentEvent;
    }

    public ObbetecEvent(OBBETEC_EVENTS parentEvent, uint eventType, string extraInfo)
    {
        PARENT_EVENT = (uint)parentEvent;
        EVENT_TYPE = eventType;
        EXTRA_INFO = extraInfo;
    }

    public OBBETEC_EVENTS ParentEvent
    {
        get { return (OBBETEC_EVENTS)PARENT_EVENT; }
    }
}
