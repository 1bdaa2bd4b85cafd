/*
 * MonoBehaviour singleton that survives scene loads. On Awake it reads the UserData record from
 * UserData.txt under Application.persistentDataPath and applies tutorial overrides. SaveUserData
 * writes the record back. Awake must find TutorialState before Setup, because LoadUserData reads
 * it. It also hashes analytics events with xxHash and sends them on socket action 99.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using xxHashSharp;

public class UserDataManager : MonoBehaviour
{
	private static UserDataManager instance;
    TutorialState tutorialState;

	public UserData userData;
	private string path;

	private DataCollector dataCollector;

	public static UserDataManager Instance 
	{
		get 
		{
			// Falls back to a scene search when no instance is cached yet, for example before
			// Awake has run; it returns null if no UserDataManager exists in the scene.
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(UserDataManager)) as UserDataManager;
			}

			return instance;
		}
	}

    private void Awake()
    {
        // A second copy destroys its own GameObject and stops, so the first keeps its loaded
        // record and file path.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);


        // Looked up before Setup, since LoadUserData reads DeleteTutorial from it.
        tutorialState = FindObjectOfType<TutorialState>();
        instance = this;
        this.Setup("UserData.txt");
    }

	void Setup(string fileName)
	{
		path = Application.persistentDataPath + "/" + fileName;
		LoadUserData();

		this.dataCollector = new DataCollector();
	}

	public void LoadUserData()
	{
		string json = ReadDataFromPath(path);
		if (json != null)
		{
			// A missing or unreadable file, or a file holding only JSON null, gives a fresh
			// UserData.
			userData = JsonConvert.DeserializeObject<UserData> (json) ?? new UserData ();
		} 
		else 
		{			
			userData = new UserData ();
		}

        // Without a TutorialState, no override runs. With one, DeleteTutorial marks all modules
        // done. Otherwise the debug server always turns the tutorial on, and on other servers it
        // turns on only while TestFlightTutorialPlayed is false.
        if(tutorialState != null)
        {
            if(tutorialState.DeleteTutorial)
            {
                userData.TurnOffTutorial();
            }
            else if (SocketTCP.Instance.serverType == ServerType.debug)
            {
                userData.TurnOnTutorial();
            }
            else if (!userData.TutorialInfo.TestFlightTutorialPlayed)
            {
                userData.TurnOnTutorial();
            }
        }
    }

    public string ReadDataFromPath(string path)
    {
        // Any exception while opening or reading returns null, just like a missing file.
        string json=null;
        try
        {
            if (File.Exists(path))
            {
                using (FileStream fs = new FileStream(path, FileMode.Open))
                {
                    using (StreamReader reader = new StreamReader(fs))
                    {
                        json = reader.ReadToEnd();
                    }
                }
            }
            else
            {
                json=null;
            }
        }
        catch(Exception)
        {

        }
        return json;
    }

    public void SaveUserData()
	{
		string json = JsonUtility.ToJson(userData);

		try {
			// FileMode.Create replaces any existing file contents.
			using (FileStream fs = new FileStream(path, FileMode.Create)) {
				using (StreamWriter writer = new StreamWriter(fs)) {
					writer.Write(json);
				}
			}
		} 
		catch (Exception) {}
	}

	public void SendDataEventToRemote(UserDataEvent dataEvent)
	{
        // Hash covers the JSON with Hash unset (the collector sends one shared record, which still
        // holds the last hash); the record is then serialized again with the hash filled in.
        dataEvent.Hash = null;
        byte[] bytes = Encoding.UTF8.GetBytes(dataEvent.GetJsonString());
        uint unsignedHashValue = xxHash.CalculateHash(bytes, bytes.Length);
		dataEvent.Hash = unsignedHashValue.ToString();

		// The listener for action 99 is registered before the event is sent.
		SocketTCP.Instance.Listen (99, (int action, string response) => {
			UnityMainThreadDispatcher.Instance().Enqueue(() =>
			{
			});
		}, true);

		SocketTCP.Instance.SendJson(99, dataEvent.GetJsonString());
	}
}
