/*
 * Single shared dispatcher that queues game-message events and passes each one to every registered
 * callback, in the order they were added. AddGameMessageEvent enqueues and then drains the queue
 * at once through Notify, so delivery happens inside the caller's call and not on the engine
 * update. Clear drops both the callbacks and any pending events.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Manages EventManager of Framework.
/// </summary>
public class FunRaceServerEventManager : BaseEventManager
{
    /// <summary>
    /// instance of memory
    /// </summary>
    static readonly FunRaceServerEventManager instance = new FunRaceServerEventManager();
    static FunRaceServerEventManager()
    {
    }

    List<GameMessageEventCallback> gameMessageEventCallbacks;
    Queue<FR_GameMessageEvent> gameMessageEventsQueue;

    private FunRaceServerEventManager()
    {
        gameMessageEventCallbacks = new List<GameMessageEventCallback>();
        gameMessageEventsQueue = new Queue<FR_GameMessageEvent>();  
    }

    public static FunRaceServerEventManager Instance
    {
        get
        {
            return instance;
        }
    }

    public void Clear()
    {
        gameMessageEventCallbacks.Clear();
        gameMessageEventsQueue.Clear();
    }

    /// <summary>
    /// Empty on purpose here: the base class would call Notify on every update, so dispatch now
    /// only happens when an event is added.
    /// </summary>
    public override void LB_Update()
    {
    }

    public void AddGameMessageEventCallback(GameMessageEventCallback callback)
    {
        VehicleServerComponent comp = callback.Target as VehicleServerComponent;
        if (comp.GetOwner() == null)
        {
        }

        gameMessageEventCallbacks.Add(callback);
    }

    public void AddGameMessageEvent(FR_GameMessageEvent newEvent)
    {
        gameMessageEventsQueue.Enqueue(newEvent);
        Notify();
    }

    protected override void Notify()
    {
        // The count is checked again on each pass, so an event a callback adds during delivery is
        // also delivered before the outer call returns.
        while (gameMessageEventsQueue.Count > 0)
        {
            FR_GameMessageEvent newEvent = gameMessageEventsQueue.Dequeue();
            for (int i = 0; i < gameMessageEventCallbacks.Count; ++i)
            {
                gameMessageEventCallbacks[i](newEvent);
            }
        }
    }
}
