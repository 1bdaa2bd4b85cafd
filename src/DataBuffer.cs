/*
 * Singleton that holds at most one pending social room name. Enqueueing clears any older name
 * first. Reading dequeues it and raises a FROM_SOCIAL_INVITE event only when a name was waiting,
 * otherwise it returns an empty string.
 */
using System.Collections.Generic;

public class DataBuffer
{
    private static readonly DataBuffer instance;

    public Queue<string> SocialRoomName;

    static DataBuffer()
    {
        instance = new DataBuffer();
    }

    private DataBuffer()
    {
        if (SocialRoomName == null)
            SocialRoomName = new Queue<string>();
    }
    public static DataBuffer Instance
    {
        get
        {
            return instance;
        }
    }

    public void EnqueueRoomName(string name)
    {
        if (SocialRoomName.Count > 0)
            SocialRoomName.Clear();

        SocialRoomName.Enqueue(name);
    }

    public string GetRoomFromQueue()
    {
        string room = string.Empty;
        if (SocialRoomName == null)
            return room;
        if (SocialRoomName.Count > 0)
        {
            room = SocialRoomName.Dequeue();
            DataEventManager.Instance.SetDataEvent(DataEventType.FROM_SOCIAL_INVITE, null);
        }
        return room;
    }
}
