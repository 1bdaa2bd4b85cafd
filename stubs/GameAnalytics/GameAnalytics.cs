// Stand-in of GameAnalytics (GameAnalyticsSDK): no service is reached; the settings keep their values.
namespace GameAnalyticsSDK
{
    public class GameAnalytics
    {
        public static Setup.Settings SettingsGA { get; } = new Setup.Settings();
    }
}

namespace GameAnalyticsSDK.Setup
{
    public class Settings
    {
        public bool InfoLogEditor;
        public bool InfoLogBuild;
    }
}
