/*
 * Wraps a game-message kind and a user id in an engine event whose parent category is always
 * USER_DEFINED; the kind is stored in the base class's numeric event type and read back through
 * EventType.
 */
using UnityEngine;

public class FR_GameMessageEvent : LB_Event
{
    public enum FR_GAME_MESSAGE_EVENT : uint
    {
        SEND_POSITION_INFO,
        SEND_HIT_MESSAGE,
        
        CONTROL_BUTTON1_DOWN,
        CONTROL_BUTTON1_UP,
        CONTROL_BUTTON2_DOWN,
        CONTROL_BUTTON2_UP,
        CONTROL_BUTTON3_DOWN,
        CONTROL_BUTTON3_UP
    };

    public int UserId;
    
    /// <summary>
    /// This form leaves EVENT_TYPE at its default of zero, which EventType reads as
    /// SEND_POSITION_INFO until it is set.
    /// </summary>
    public FR_GameMessageEvent() : base( LB_Event.LB_EVENTS.USER_DEFINED )
    {
    }

    public FR_GameMessageEvent(FR_GAME_MESSAGE_EVENT eventType, int userId, object extraInfo=null ) : base(LB_EVENTS.USER_DEFINED, (uint)eventType, extraInfo )
    {
        UserId = userId;       
    }

    public FR_GAME_MESSAGE_EVENT EventType
    {
        get { return (FR_GAME_MESSAGE_EVENT)EVENT_TYPE; }
        set { EVENT_TYPE = (uint)value; }
    }
}
