// Stand-in of Firebase (Firebase, Firebase.Analytics): no service is reached; the dependency check succeeds at once.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available
    }

    public sealed class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static bool CollectionEnabled { get; private set; }

        public static void SetAnalyticsCollectionEnabled(bool enabled) => CollectionEnabled = enabled;
    }
}
