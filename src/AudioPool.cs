using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A first-in, first-out pool: sources return in the order they finish, and the oldest idle one is
/// reused first.
/// </summary>
public class AudioPool : MonoBehaviour
{
    #region Values
    //Holds all the audiosources
    private Queue<AudioSource> audioSourcePool;
    public GameObject AudioSourceObject;
    #endregion
    #region Methods
    #region Public
    /// <summary>
    /// Replaces any existing queue, so calling it again orphans the sources already created.
    /// </summary>
    public void Init()
    {
        audioSourcePool = new Queue<AudioSource>();
        //Add 9 audiosources by default to the pool
        for (int i = 0; i < 9; i++)
        {
            AddToPool();
        }
    }

    public void AddToPool()
    {
        GameObject gameObjectSource = Instantiate(AudioSourceObject, this.transform);//Create new audiosource
        audioSourcePool.Enqueue(gameObjectSource.GetComponent<AudioSource>());//Add to pool
    }

    //Used by audio controller
    public void ReturnToPool(AudioSource audioSource)
    {
        audioSourcePool.Enqueue(audioSource);
    }

    /// <summary>
    /// Never fails for lack of sources: an empty queue grows by one, so the pool expands to match
    /// peak overlap and never shrinks.
    /// </summary>
    public AudioSource GetAudioSource()
    {
        if (audioSourcePool.Count > 0)
        {
            return audioSourcePool.Dequeue();
        }
        else
        {
            AddToPool();//Create a new one
            return audioSourcePool.Dequeue();
        }
    }
    #endregion
    #region Private

    #endregion
    #endregion
}
