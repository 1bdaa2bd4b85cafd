/*
 * Lists saved level files for the level editor and starts a test room for the one clicked. On
 * start it reads a folder path from Resources/root.txt, asking the user to pick a folder when that
 * file cannot be read. It then makes one button per .txt file in that folder, sorted into Run,
 * Rope or Car lists by name prefix. A click stores the file name in PlayerPrefs, logs into an
 * editor room with a random id and loads that game type's scene.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;

public class SavedLevelEditorManager : MonoBehaviour
{
    public GameObject SavedLevelButtonPrefab;
    public Transform ContentTransformRun;
    public Transform ContentTransformRope;
    public Transform ContentTransformCar;

    string path;

    /// <summary>
    /// File names with extension from the last listing; click handlers read this list by index when
    /// clicked.
    /// </summary>
    public List<string> levels;
    private void Start()
    {
        path = Application.dataPath + "/Resources/root.txt";
        GenerateSavedLevels();
        PlayerPrefs.SetInt("IsEditorMode", 1);


    }

    void GenerateSavedLevels()
    {
        CheckRootFolder();
    }

    void OpenTestDialogPanel()
    {
        var path = SFB.StandaloneFileBrowser.OpenFolderPanel("Select Directory", Application.dataPath, false);
        string pathResult = GetPathResult(path);
    }

    /// <summary>
    /// If the first read fails and the user cancels the folder dialog, root.txt is not written, the
    /// second read returns null and no buttons are made.
    /// </summary>
    void CheckRootFolder()
    {
        path = Application.dataPath + "/Resources/root.txt";
        string rootData = ReadDataFromText(path);
        if (rootData == null)
        {
            SetRootDirectory();
            rootData = ReadDataFromText(path);
            if (rootData != null)
            {
                CreateLevelButtons(rootData);
            }
        }
        else
        {
            CreateLevelButtons(rootData);
        }
    }

    /// <summary>
    /// Any failure to open or read, such as a missing file, is swallowed and gives null; an empty
    /// file gives an empty string.
    /// </summary>
    public string ReadDataFromText(string path)
    {
        string readData = null;

        try
        {
            using (FileStream fs = File.Open(path, FileMode.Open))
            {

                using (StreamReader sr = new StreamReader(fs))
                {
                    readData = sr.ReadToEnd();
                }
            }
        }
        catch (System.Exception)
        {
        }

        return readData;
    }
    /// <summary>
    /// Old buttons are destroyed first so the list is not doubled; if the dialog is cancelled,
    /// root.txt is kept and the old folder is listed again.
    /// </summary>
    public void ChangeRootDirectory()
    {
        DeleteSavedLevelButtons();
        SetRootDirectory();
        string rootData = ReadDataFromText(path);
        CreateLevelButtons(rootData);
    }

    void DeleteSavedLevelButtons()
    {
        var buttons = FindObjectsOfType<SavedLevelButton>();
        foreach (var button in buttons)
        {
            Destroy(button.gameObject);
        }
    }
    public void SetRootDirectory()
    {
        path = Application.dataPath + "/Resources/root.txt";

        var flodersPaths = SFB.StandaloneFileBrowser.OpenFolderPanel("Select Directory", Application.dataPath, false);
        if (flodersPaths == null || flodersPaths.Length == 0)
        {
            return;
        }
        string pathResult = GetPathResult(flodersPaths);

        // FileMode.Create truncates any earlier root.txt, so only the newest folder path is
        // stored.
        using (FileStream fs = File.Open(path, FileMode.Create))
        {

            using (StreamWriter sr = new StreamWriter(fs))
            {
                sr.Write(pathResult); 
            }
        }
    }
    void CreateLevelButtons(string rootData)
    {
        levels = GetLevelNames(rootData);

        for (int i = 0; i < levels.Count; i++)
        {
            GameObject go = Instantiate(SavedLevelButtonPrefab);
            go.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
            // Names are matched by case-sensitive prefix; a name with none of the three prefixes
            // still gets a button, with no parent and no click handler.
            if (levels[i].StartsWith("Run"))
            {
                go.transform.SetParent(ContentTransformRun);
                // Copying i into a local gives each closure its own index; capturing i itself
                // would make every click read levels[levels.Count] after the loop.
                int runIndex = i;
                // The random room id is the editor room's; its last digit is the map number.
                go.gameObject.GetComponent<Button>().onClick.AddListener(delegate { GoToRunRoom(Random.Range(1000, 2000), levels[runIndex]); });

            }
            else if (levels[i].StartsWith("Rope"))
            {
                go.transform.SetParent(ContentTransformRope);
                int ropeIndex = i;
                go.gameObject.GetComponent<Button>().onClick.AddListener(delegate { GoToRopeRoom(Random.Range(1000, 2000), levels[ropeIndex]); });


            }
            else if (levels[i].StartsWith("Car"))
            {
                go.transform.SetParent(ContentTransformCar);
                int carIndex = i;
                go.gameObject.GetComponent<Button>().onClick.AddListener(delegate { GoToCarRoom(Random.Range(1000, 2000), levels[carIndex]); });


            }
            // SetParent keeps world scale by default, so the local scale is reset to one under the
            // parent.
            go.transform.localScale = new Vector3(1, 1, 1);
            go.GetComponent<SavedLevelButton>().SetLevelName(levels[i]);
        }

    }

    List<string> GetLevelNames(string rootData)
    {
        List<string> result = new List<string>();

        DirectoryInfo d = new DirectoryInfo(rootData);
        // Only .txt entries directly in the folder are listed, not subfolders; the full name with
        // extension is kept and later stored as LoadedLevel.
        FileSystemInfo[] Filess = d.GetFileSystemInfos("*.txt"); //Getting Text files

        foreach (FileSystemInfo file in Filess)
        {
            string name = file.Name;
            result.Add(name);
        }
        return result;
    }
    /// <summary>
    /// Joins the chosen paths with newlines, then FixPath drops the first seven characters of the
    /// joined text; a single ten-character path keeps only its last three. Null or empty input
    /// gives an empty string.
    /// </summary>
    public string GetPathResult(string[] paths)
    {
        string result = string.Empty;
        if (paths == null || paths.Length == 0)
        {
            return result;
        }
        for (int i = 0; i < paths.Length - 1; i++)
        {
            result += paths[i] + "\n";
        }
        result += paths[paths.Length - 1];
        var fixedPath = FixPath(result);
        return fixedPath;
    }

    string FixPath(string path)
    {
        char[] chars = path.ToCharArray();
        string result = string.Empty;
        for (int i = 7; i < chars.Length; i++)
        {
            result += chars[i];
        }
        return result;
    }

    /// <summary>
    /// Marks the round as a bot game in editor mode, logs into a one-player editor room and passes
    /// the file name through PlayerPrefs for scene 2 to load.
    /// </summary>
    public void GoToRunRoom(int id, string levelName)
    {
        SocketTCP.Instance.gameType = GameType.Run;
        SocketTCP.Instance.isBotGame = true;
        PlayerPrefs.SetString("LoadedLevel", levelName);
        PlayerPrefs.SetInt("IsEditorMode",1);
        // Random.Range over ints excludes 2000, so ids run 1000 to 1999; an id of 1437 passes 7 as
        // id % 10.
        RoomManager.instance.LoginToRoomForEditor(id, GameType.Run, id % 10, 16, 1);
        // Scene build index 2 is loaded for Run, 3 for Rope and 4 for Car, right after the login
        // call returns.
        SceneManager.LoadSceneAsync(2);
    }

    public void GoToRopeRoom(int id, string levelName)
    {
        SocketTCP.Instance.gameType = GameType.Rope;
        SocketTCP.Instance.isBotGame = true;
        PlayerPrefs.SetString("LoadedLevel", levelName);
        PlayerPrefs.SetInt("IsEditorMode", 1);
        RoomManager.instance.LoginToRoomForEditor(id, GameType.Rope, id % 10, 16, 1);
        SceneManager.LoadSceneAsync(3);
    }

    public void GoToCarRoom(int id, string levelName)
    {
        SocketTCP.Instance.gameType = GameType.Car;
        SocketTCP.Instance.isBotGame = true;
        PlayerPrefs.SetString("LoadedLevel", levelName);
        PlayerPrefs.SetInt("IsEditorMode", 1);
        RoomManager.instance.LoginToRoomForEditor(id, GameType.Car, id % 10, 16, 1);
        SceneManager.LoadSceneAsync(4);
    }
}
