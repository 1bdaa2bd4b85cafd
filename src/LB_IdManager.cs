using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Hands out integer IDs, reusing returned ones in FIFO order before minting new ones. It does not
/// lock.
/// </summary>
public sealed class LB_IdManager
{
    static readonly LB_IdManager instance = new LB_IdManager();
    static LB_IdManager()
    {
    }

    Queue<int> idPool = new Queue<int>();
    int nextId = 0;

    LB_IdManager()
    {
    }

    public static LB_IdManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// After a reset, IDs held by live objects can be issued again.
    /// </summary>
    public void clear()
    {
        nextId = 0;
        idPool.Clear();
    }

    /// <summary>
    /// Returns next usable id
    /// </summary>
    public int getNextId()
    {
        int idToGive;

        // first return the id from pool if any
        if( idPool.Count > 0 )
            idToGive = idPool.Dequeue();
        else
        { // else return the new id and increment the next id
            idToGive = nextId;
            nextId ++;
        }

        return idToGive;
    }

    /// <summary>
    /// Gives usedId back to pool
    /// </summary>
    public void giveIdBack( int usedId )
    {
        // Duplicates are not checked: an ID returned twice will later be handed out twice.
        idPool.Enqueue( usedId );
    }
}
