using System;
using System.Collections.Generic;
using DataTemplates;
using FunRaceHelpers;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Sits on SocketTCP's object and logs in after every handshake: the first connection and each reconnect.
/// The request {username, password, devicetype, appVersion, serviceid, idfaid} and the reply (LoginReply)
/// go as AES JSON on Protocol.Login. While the loading scene is up, a login also starts the loading: each
/// config is registered with DataLoader and its manager compares its cached version with the reply's, then
/// the player's state is asked for and ReadyToStartTheGame is raised.
/// </summary>
public class LoginManager : MonoBehaviour
{
    /// <summary>
    /// The login reply: LoginDataTemplate plus the version of each config, by the config's action number.
    /// </summary>
    public class LoginReply : LoginDataTemplate
    {
        [JsonProperty("versions")]
        public Dictionary<int, uint> Versions = new Dictionary<int, uint>();
    }

    /// <summary>
    /// Called once after the next successful login; the caller adds itself and clears the field.
    /// </summary>
    public Action loginSuccessForActions;

    private List<Action> loginCallbacks = new List<Action>();

    /// <summary>
    /// Actions whose replies the loading waits for: the configs 161-168, the player (170), chest slots (171),
    /// inventory (180) and missions (190). Each manager removes its own once the reply is parsed.
    /// </summary>
    private static readonly int[] loadingActions = { 161, 162, 163, 164, 165, 166, 167, 168, 170, 171, 180, 190 };

    /// <summary>
    /// Runs after every successful login, on the main thread.
    /// </summary>
    public void AddLoginCallback(Action callback)
    {
        loginCallbacks.Add(callback);
    }

    public string GetDeviceTypeString()
    {
        return SystemHelpers.GetDeviceType().ToString();
    }

    /// <summary>
    /// Called by SocketTCP from its receive thread when the handshake is done.
    /// </summary>
    public void Login()
    {
        UnityMainThreadDispatcher.Instance().Enqueue(SendLogin);
    }

    private void SendLogin()
    {
        SocketTCP socket = GetComponent<SocketTCP>();
        UserData userData = UserDataManager.Instance != null ? UserDataManager.Instance.userData : null;
        Dictionary<string, object> request = new Dictionary<string, object>
        {
            { "username", PlayerPrefs.GetString("username") },
            { "password", PlayerPrefs.GetString("password") },
            { "devicetype", SystemHelpers.GetDeviceType() },
            { "appVersion", SystemHelpers.GetAppVersion() },
            { "serviceid", userData != null ? userData.ServiceId : null },
            { "idfaid", userData != null ? userData.IdfaId : null }
        };
        DataEventManager.Instance.SetDataEvent(DataEventType.SERVER_SETTED, new DataEventArgs { StringValue = socket.server });
        DataEventManager.Instance.SetDataEvent(DataEventType.APP_VERSION_SETTED, new DataEventArgs { StringValue = Application.version });
        DataEventManager.Instance.SetDataEvent(DataEventType.LOGIN_INFO_SENDED, new DataEventArgs { extraInfo = request });

        socket.Listen((int)Protocol.Login, (int action, string response) =>
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() => LoginReplied(socket, response));
        }, true);
        socket.SendEncryptedJson((int)Protocol.Login, JsonConvert.SerializeObject(request));
    }

    private void LoginReplied(SocketTCP socket, string response)
    {
        LoginReply reply = JsonConvert.DeserializeObject<LoginReply>(response);
        if (reply == null || reply.Status != "ok" || reply.Result == null)
        {
            Debug.LogWarning("login failed: " + response);
            DataEventManager.Instance.SetDataEvent(DataEventType.ERROR, new DataEventArgs
            {
                extraInfo = new ErrorDataStruct
                {
                    Subgroup = "loading",
                    ActionNumber = ((int)Protocol.Login).ToString(),
                    FunctionName = "LoginManager.LoginReplied",
                    ErrorDetail = response
                }
            });
            return;
        }

        PlayerPrefs.SetString("username", reply.Username);
        // 1 while the account has not chosen its name: the menu opens the nickname panel and holds room requests.
        PlayerPrefs.SetInt("NickNamePopupShown", reply.Result.Usernamechanged ? 0 : 1);
        SaveAccount(socket, reply.Result);
        DataEventManager.Instance.SetDataEvent(DataEventType.SIGN_IN, new DataEventArgs { extraInfo = reply });
        DataEventManager.Instance.SetDataEvent(DataEventType.LOGIN, new DataEventArgs { IntegerValue = 1 });

        // A destroyed DataLoader counts as null: after the loading scene a login is a reconnect.
        if (DataLoader.instance != null)
        {
            StartLoading(reply.Versions);
        }

        foreach (Action callback in loginCallbacks.ToArray())
        {
            callback();
        }
        Action actions = loginSuccessForActions;
        if (actions != null)
        {
            actions();
        }
    }

    /// <summary>
    /// Keeps the account in the user file; the tutorials the server has recorded as done are added, unless
    /// the debug server type replays them.
    /// </summary>
    private void SaveAccount(SocketTCP socket, Result result)
    {
        UserDataManager manager = UserDataManager.Instance;
        if (manager == null)
        {
            return;
        }
        manager.userData.HasAccount = true;
        manager.userData.ServiceId = result.ServiceId;
        manager.userData.IdfaId = result.IdfaId;
        if (socket.serverType != ServerType.debug && result.Data != null)
        {
            foreach (Tutorial tutorial in result.Data.tutorials)
            {
                EMenu menu;
                if (tutorial.complate && Enum.TryParse(tutorial.tutorial, out menu) && !manager.userData.TutorialInfo.ContainsTutorialId(menu))
                {
                    manager.userData.TutorialInfo.AddCompletedTutorial(menu);
                }
            }
        }
        manager.SaveUserData();
    }

    /// <summary>
    /// All actions are registered before any check, since a manager whose cache is current removes its action
    /// at once. A version missing from the reply counts as unknown, so that config is fetched.
    /// </summary>
    private void StartLoading(Dictionary<int, uint> versions)
    {
        foreach (int action in loadingActions)
        {
            DataLoader.instance.AddConfigAction(action);
        }
        Func<int, uint> version = action => versions != null && versions.ContainsKey(action) ? versions[action] : uint.MaxValue;

        CharacterManager.Instance.CheckCharacterConfigForNewVersion(version(161));
        ChestManager.Instance.CheckChestConfigForNewVersion(version(162));
        ChestManager.Instance.CheckEconomyConfigForNewVersion(version(163));
        PowerupConfig.Instance.CheckForNewVersion(version(164));
        CharacterManager.Instance.CheckSkillConfigForNewVersion(version(165));
        MarketManager.Instance.CheckMarketConfigForNewVersion(version(166));
        PowerupWeightConfig.Instance.CheckForNewVersion(version(167));
        MissionsManager.Instance.CheckMissionsConfigForNewVersion(version(168));
        UserManager.Instance.GetUserInfo();

        DataLoader.instance.CheckDataLoader();
        EventManager.Instance.SetReadyToStartTheGame();
    }
}
