using GameAnalyticsSDK;
using System;
using System.Collections.Generic;
using UnityEngine;

public class FunRaceLogger : MonoBehaviour
{
    public static event MonitorLogAddedDelegate OnMonitorLogAdded;

    public delegate void MonitorLogAddedDelegate(string log);

    public static FunRaceLogger Instance;
    private List<string> _logs;
    private Vector2 _scrollPosition;
    public GUIStyle LabelStyle;
    public GUIStyle ScrollBarGUIStyle;
    private bool _isActivated;
    public List<ELogType> CurrentLogFilterList;
    public static List<ELogType> LogFilterList;
    private static string[] _logColorArray;

    private string logString;
    private static int logCount = 0;


    public void Awake()
    {
        // Only the first logger survives scene loads; later copies destroy themselves.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        Instance = this;

        InitLogColorArray();

        _logs = new List<string>();

        for (int i = 0; i < 2; i++)
        {
            _logs.Add(i + "FunRace Logger is activated Lorem ipsum dolar sit amet!");
        }

        ChangeFilter(CurrentLogFilterList);
    }

    /// <summary>
    /// Slots are indexed by the enum value, so every ELogType must be below 8. error and warning
    /// share one colour.
    /// </summary>
    private void InitLogColorArray()
    {
        _logColorArray = new string[8];
        _logColorArray[(int)ELogType.common] = "#42ebf4";
        _logColorArray[(int)ELogType.gameplay] = "#f441cd";
        _logColorArray[(int)ELogType.server] = "#41a3f4";
        _logColorArray[(int)ELogType.userInterface] = "#7ff441";
        _logColorArray[(int)ELogType.ai] = "#41f4a9";
        _logColorArray[(int)ELogType.error] = "#e85050";
        _logColorArray[(int)ELogType.warning] = "#e85050";
        _logColorArray[(int)ELogType.analytics] = "#41a3f4";
    }

    void OnGUI()
    {
        if (_isActivated)
        {
            // Scales text with screen width: 24 at a width of 768, 48 at 1536.
            LabelStyle.fontSize = (int)(24f * Screen.width / 768f);
            _scrollPosition = GUILayout.BeginScrollView(_scrollPosition);
            // Scrollbars are 7% of the screen so they can be dragged on touch screens.
            GUI.skin.verticalScrollbar.fixedWidth = Screen.width * 0.07f;
            GUI.skin.verticalScrollbarThumb.fixedWidth = Screen.width * 0.07f;
            GUI.skin.horizontalScrollbar.fixedHeight = Screen.height * 0.07f;
            GUI.skin.horizontalScrollbarThumb.fixedHeight = Screen.height * 0.07f;

            for (int i = 0; i < _logs.Count; i++)
            {
                GUILayout.Label(_logs[i], LabelStyle);
            }
            GUILayout.EndScrollView();
        }
    }

    public void Activate(bool val)
    {
        _isActivated = val;
    }

    public void AddLog(string log)
    {
        _logs.Add(log);
    }

    /// <summary>
    /// Throws if the list is empty.
    /// </summary>
    public void DeleteLastLog()
    {
        _logs.RemoveAt(_logs.Count - 1);
    }

    public void DeleteFirstLog()
    {
        _logs.RemoveAt(0);
    }

    public void ClearLogList()
    {
        _logs.Clear();
    }

    //-Should not be called unless necessary
    public static void ForcePrint(ELogType logtype, string logString)
    {
        switch (logtype)
        {
            case ELogType.common:
                Debug.Log("<color=" + _logColorArray[(int)logtype] + "> Common Log: </color>" + logString);
                break;
            case ELogType.gameplay:
                Debug.Log("<color=" + _logColorArray[(int)logtype] + "> Gameplay Log: </color>" + logString);
                break;
            case ELogType.server:
                Debug.Log("<color=" + _logColorArray[(int)logtype] + "> Server Log: </color>" + logString);
                break;
            case ELogType.userInterface:
                Debug.Log("<color=" + _logColorArray[(int)logtype] + "> UI Log: </color>" + logString);
                break;
            case ELogType.ai:
                Debug.Log("<color=" + _logColorArray[(int)logtype] + "> AI Log: </color>" + logString);
                break;
            // error, warning and analytics print nothing here; use PrintLog for those.
            default:
                break;
        }
    }

    public static void PrintLog(ELogType logtype, string logString)
    {
        // LogFilterList is set only in Awake, so static calls made before any Awake find it null.
        if (LogFilterList.Contains(logtype))
        {
            Debug.Log("<color=" + _logColorArray[(int)logtype] + "> Filtered Log: </color>" + logString);
        }
    }

    public static void PrintLog(ELogType logtype, object logObject)
    {
        if (LogFilterList.Contains(logtype))
        {
            Debug.Log("<color=" + _logColorArray[(int)logtype] + "> Filtered Log: </color>" + logObject.ToString());
        }
    }

    public void MonitorLog(string log)
    {
        // Runs on the main thread through the dispatcher. Listeners get the accumulated text
        // before the closing separator is added, so each call passes all earlier entries plus the
        // new one, without its trailing separator.
        UnityMainThreadDispatcher.Instance().Enqueue(() =>     //-This is necessary for multi-threading
        {
            logString += Environment.NewLine + "<color=red>***************</color>" + Environment.NewLine;
            logString += logCount + ". " + log;
            if (OnMonitorLogAdded != null)
                OnMonitorLogAdded(logString);
            logString += Environment.NewLine + "<color=red>***************</color>" + Environment.NewLine;
            logCount++;
        }
        );
    }

    /// <summary>
    /// A non-empty list is stored by reference, so later edits to CurrentLogFilterList change
    /// filtering. An empty list is swapped for a fresh one, so analytics logging stays off.
    /// </summary>
    private void ChangeFilter(List<ELogType> filterList)
    {
        if (filterList.Count == 0)
        {
            LogFilterList = new List<ELogType>();
        }
        else
        {
            LogFilterList = filterList;
        }

        GameAnalytics.SettingsGA.InfoLogEditor = filterList.Contains(ELogType.analytics);
        GameAnalytics.SettingsGA.InfoLogBuild = filterList.Contains(ELogType.analytics);
    }
}
