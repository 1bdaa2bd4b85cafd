using UnityEngine;
using System.IO;
using Fabric.Crashlytics;

/// <summary>
/// Counterpart of SettingsLoader: writes the control settings as JSON to Config.txt in the
/// persistent data folder, where SettingsLoader reads them.
/// </summary>
public class SettingsSaver
{
    public void SaveSettings(ModeControlSettingsContainer settings)
    {
        string path = Application.persistentDataPath + "/Config.txt";
        try
        {
            File.WriteAllText(path, JsonUtility.ToJson(settings));
        }
        catch (System.Exception)
        {
            // As in SettingsLoader, a failure is reported as a non-fatal and swallowed.
            Crashlytics.RecordCustomException("Settings Saver", "Settings can not be saved", "SettingsSaver");
        }
    }
}
