/*
 * Loads control-mode settings from Config.txt in the persistent data folder and parses them with
 * JsonUtility. If the file cannot be read, the default-constructed container is returned and the
 * failure is reported to Crashlytics.
 */
using UnityEngine;
using System.IO;
using Fabric.Crashlytics;

public class SettingsLoader
{
    public ModeControlSettingsContainer LoadSettings()
    {
        string path = Application.persistentDataPath + "/Config.txt";
        string json = ReadDataFromPath(path);
        ModeControlSettingsContainer loaded = new ModeControlSettingsContainer();
        if (json != null)
        {
            loaded = JsonUtility.FromJson<ModeControlSettingsContainer>(json);
        }

        return loaded;
    }

    public string ReadDataFromPath(string path)
    {
        string json = null;
        
        try
        {
            using (FileStream fs = new FileStream(path, FileMode.Open))
            {
                using (StreamReader reader = new StreamReader(fs))
                {
                    json = reader.ReadToEnd();
                }
            }
        }
        catch (System.Exception)
        {
            // Every exception, a missing file included, is recorded and swallowed, so the method
            // returns null and LoadSettings falls back to defaults.
            Crashlytics.RecordCustomException("Settings Loader", "Settings can not be loaded", "SettingsLoader Line 41");
        }

        return json;
    }
}
