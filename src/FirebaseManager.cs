/*
 * Keeps one persistent object that checks Firebase dependencies at startup. If they are available
 * it enables analytics collection; otherwise it reports the dependency status to Crashlytics.
 */
using Firebase.Analytics;
using UnityEngine;
using Firebase;
using Fabric.Crashlytics;

public class FirebaseManager : MonoBehaviour
{
    /// <summary>
    /// Static, so it stays set across scene loads; any later copy of this component destroys its
    /// own GameObject in Start.
    /// </summary>
    private static bool created = false;

    private void Start()
    {
        if (!created) 
        {
            created = true;
            DontDestroyOnLoad(this.gameObject);
            FirebaseInit();
        }
        else 
        {
            Destroy(this.gameObject);
        }
    }

    private void FirebaseInit()
    {
        // Initialize Firebase
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => 
        {
            // Reading Result inside the continuation does not block, because the task has already
            // finished by then.
            var dependencyStatus = task.Result;
            
            if (dependencyStatus == Firebase.DependencyStatus.Available) 
            {
                InitializeFirebase();
                return;
            }
            else 
            {
                // Firebase Unity SDK is not safe to use here.
                Crashlytics.RecordCustomException("FireBase", "Could not resolve all Firebase dependencies:" + dependencyStatus, "FireBaseManager Line 43");
            }
        });
    }

    // Initialize Analytics
    private void InitializeFirebase()
    {
        // Reached only when the dependency check reports Available.
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
    }
}
