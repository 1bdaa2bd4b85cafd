/// <summary>
/// Base event with a parent category, a subtype number whose meaning belongs to that category, and
/// an optional extra payload. The category is stored as a uint and read back as LB_EVENTS.
/// </summary>
public class LB_Event
{
	public enum LB_EVENTS : uint
	{
		UNKNOWN,
		SYSTEM,
		TOUCH_EVENT,
		MOUSE_EVENT,
		BUTTON_EVENT,
		USER_DEFINED

	};
	
	uint PARENT_EVENT;
	protected uint EVENT_TYPE;
	public object EXTRA_INFO;

    public LB_Event()
    {
        PARENT_EVENT = 0;
    }

	public LB_Event(LB_EVENTS parentEvent)
	{
		PARENT_EVENT = (uint)parentEvent;
	}

	public LB_Event( LB_EVENTS parentEvent, uint eventType, object extraInfo )
	{
		PARENT_EVENT = (uint)parentEvent;
		EVENT_TYPE = eventType;
		EXTRA_INFO = extraInfo;
	}

	public LB_EVENTS ParentEvent
	{
		get{ return (LB_EVENTS)PARENT_EVENT; }
	}

}
