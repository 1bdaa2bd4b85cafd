/*
 * Runs the loading screen as a coroutine. Scene 1 loads in the background without activating while
 * the bar fills to half. The loader then waits for the socket and CheckDataLoader, and fills the
 * other half as config actions are removed. Activation waits for the ReadyToStartTheGame event,
 * and LOADING_ENDED is raised just before it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DataLoader : MonoBehaviour
{
    public LoadingBar _loadingBar;

    private float _willBeLoadedData, _initialPendingCount;
    /// <summary>
    /// Pending config action numbers; AddConfigAction and RemoveConfigAction keep each number at
    /// most once.
    /// </summary>
    private List<int> actionList;
    private bool isGameCenterReady;
    private bool checkIsReady;

    public static DataLoader instance;
    private void Awake()
    {
        instance = this;
        EventManager.ReadyToStartTheGame += EventManager_ReadyToStartTheGame;
        actionList = new List<int>();
    }

    private void OnDestroy()
    {
        EventManager.ReadyToStartTheGame -= EventManager_ReadyToStartTheGame;
    }

    public void AddConfigAction(int actionNo)
    {
        if (!actionList.Contains(actionNo))
        {
            actionList.Add(actionNo);
        }
    }

    public void RemoveConfigAction(int actionNo)
    {
        if (actionList.Contains(actionNo))
        {
            actionList.Remove(actionNo);
        }
    }

    public void Init()
    {
        _loadingBar.Init();

        LoadData();
    }

    private void LoadData()
    {
        StartCoroutine("DownloadData");
    }

    private IEnumerator DownloadData()
    {
        //Loading with preloading step (50%)
        AsyncOperation aoLoad = SceneManager.LoadSceneAsync(1);
        // With activation held back, Unity stops reported progress at 0.9, so that value is the
        // "loaded" test below.
        aoLoad.allowSceneActivation = false;
        WaitForSeconds wait = new WaitForSeconds(0.001f);

        // At most 50 steps of 1, reaching 50 either by stepping or by jumping there once loading
        // hits 0.9.
        for (int i = 0; i < 50; i++)
        {
            if (aoLoad.progress >= 0.9f)
            {
                _loadingBar.SetSliderValue(50);
                break;
            }
            else
            {
                _loadingBar.AddSliderValue(1f);
            }
            yield return wait;
        }

        _loadingBar.SetSliderText("Connecting to server");
        while (!(SocketTCP.Instance.connected && checkIsReady))
        {
            yield return wait;
        }

        _willBeLoadedData = GetPendingActionCount();
        _initialPendingCount = GetPendingActionCount();

        // Each finished action is worth 50 / initial count; with 3 pending, one done gives 16.67.
        // With none pending, the division gives infinity, but the loop below is skipped.
        float incrSize = 50 / _initialPendingCount;
        while (GetPendingActionCount() > 0)
        {
            _loadingBar.SetSliderValue((_initialPendingCount * incrSize), (_initialPendingCount - GetPendingActionCount()) * incrSize);
            yield return wait;
        }

        _loadingBar.AddSliderValue(100);

        while (true)
        {
            if (actionList.Count <= 0 && SocketTCP.Instance.connected && isGameCenterReady)
            {
                // Cleared so a later run must call CheckDataLoader again.
                checkIsReady = false;
                DataEventManager.Instance.SetDataEvent(DataEventType.LOADING_ENDED, null);
                aoLoad.allowSceneActivation = true;
                break;
            }

            yield return new WaitForSeconds(0.2f);
        }
    }

    public void CheckDataLoader()
    {
        checkIsReady = true;
    }

    private void EventManager_ReadyToStartTheGame()
    {
        isGameCenterReady = true;
    }

    private float GetPendingActionCount()
    {
        return actionList.Count;
    }

    private float GetData()
    {
        return UnityEngine.Random.Range(30f, 100f);
    }
}
