using SFB;
using UnityEngine;

public class FileDirectoryLoader : MonoBehaviour
{
    public void OpenFileDirectory()
    {
        // Opens in the data folder with no extension filter; true allows selecting several files.
        var paths = StandaloneFileBrowser.OpenFilePanel("Open File", Application.dataPath, string.Empty, true);
        WriteResult(paths);
    }
    
    public void WriteResult(string[] paths) 
    {
        if (paths.Length == 0) 
        {
            return;
        }
        
        string result = "";
        foreach (var p in paths) 
        {
            result += p + "\n";
        }
    }
}
