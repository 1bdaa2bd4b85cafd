// Stand-in of Fabric Crashlytics (Fabric.Crashlytics): no service is reached; reports are dropped.
namespace Fabric.Crashlytics
{
    public class Crashlytics
    {
        public static void RecordCustomException(string name, string reason, string stackTraceString)
        {
        }
    }
}
