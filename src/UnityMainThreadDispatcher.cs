/*
 * Runs work from any thread on Unity's main thread. Callers add delegates to a static queue under
 * a lock. Each frame, Update drains the whole queue on the main thread, and each queued delegate
 * starts a coroutine on this component. Only one instance is kept: later copies destroy themselves
 * in Awake, and the first survives scene loads. Instance() throws until an object with this
 * component has woken up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnityMainThreadDispatcher : MonoBehaviour
{
	private static readonly Queue<Action> _executionQueue = new Queue<Action>();

	private static UnityMainThreadDispatcher _instance = null;

	/// <summary>
	/// The lock is held while each delegate runs; starting a coroutine returns at the coroutine's
	/// first yield, so queued items stay short.
	/// </summary>
	public void Update()
	{
		lock (_executionQueue)
		{
			while (_executionQueue.Count > 0)
			{
				_executionQueue.Dequeue()();
			}
		}
	}

	public void Enqueue(IEnumerator action)
	{
		lock (_executionQueue)
		{
			_executionQueue.Enqueue(delegate
			{
				StartCoroutine(action);
			});
		}
	}

	public void Enqueue(Action action)
	{
		Enqueue(ActionWrapper(action));
	}

	/// <summary>
	/// Runs the action at once when the coroutine starts, then yields a single frame before ending.
	/// </summary>
	private IEnumerator ActionWrapper(Action a)
	{
		a();
		yield return null;
	}

	public static bool Exists()
	{
		return _instance != null;
	}

	public static UnityMainThreadDispatcher Instance()
	{
		if (!Exists())
		{
			throw new Exception("UnityMainThreadDispatcher could not find the UnityMainThreadDispatcher object. Please ensure you have added the MainThreadExecutor Prefab to your scene.");
		}
		return _instance;
	}

	private void Awake()
	{
		if (_instance != null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		_instance = this;
	}
}
