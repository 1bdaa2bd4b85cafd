using System.Collections.Generic;
using System.Reflection;
using FunRaceSounds;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The objects the game's first scene (build index 0) holds, made as the scene would make them: the splash
    /// with its DataLoader and loading bar, the main-thread dispatcher, the tutorial switch, the user data,
    /// Firebase, the socket with the server address set in its inspector field, and the objects that outlive the
    /// scene for the menu and the races: the language manager, the audio controller, the popup host, the race log,
    /// the local notification manager and the debug overlays (LogMonitor, FPSDisplay).
    /// </summary>
    public static class LoadingScene
    {
        /// <param name="skipTutorial">The TutorialState's switch: the tutorials count as done.</param>
        /// <param name="serverType">The socket's server type: debug plays the tutorials again at each start, testFlight and
        /// release keep them done.</param>
        public static void Build(string server, int port, int udpPort, int localUdpPort, bool skipTutorial, ServerType serverType = ServerType.debug)
        {
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();

            new GameObject("MainThreadDispatcher").AddComponent<UnityMainThreadDispatcher>();
            new GameObject("TutorialState").AddComponent<TutorialState>().DeleteTutorial = skipTutorial;
            SocketTCP.Instance.serverType = serverType; // read as the user data loads
            new GameObject("UserDataManager").AddComponent<UserDataManager>();
            new GameObject("FirebaseManager").AddComponent<FirebaseManager>();
            new GameObject("LanguageManager").AddComponent<LanguageManager>();
            Audio();
            Popups();
            Logger();

            SocketTCP socket = SocketTCP.Instance;
            socket.server = server;
            socket.port = port;
            SocketUDP.Instance.port = udpPort;
            SocketUDP.Instance.localPort = localUdpPort;

            var loadingCanvas = new GameObject("LoadingInfoCanvas", typeof(RectTransform)).AddComponent<Canvas>();
            loadingCanvas.enabled = false;
            var barObject = new GameObject("LoadingBar", typeof(RectTransform));
            barObject.transform.SetParent(loadingCanvas.transform);
            var bar = barObject.AddComponent<LoadingBar>();
            barObject.GetComponent<Slider>().maxValue = 100;
            bar.LoadingBarText = Child<TextMeshProUGUI>(barObject, "LoadingBarText");
            bar.ProgressInfoText = Child<TextMeshProUGUI>(barObject, "ProgressInfoText");
            bar.BarImage = Child<Image>(barObject, "Bar");

            var logo = new GameObject("Logo");
            logo.SetActive(false);
            var splashObject = new GameObject("SplashScreen");
            var splash = splashObject.AddComponent<SplashScreenManager>();
            splash.LogoSoundSource = splashObject.AddComponent<AudioSource>();
            splash.LogoCanvas = new GameObject("LogoCanvas", typeof(RectTransform)).AddComponent<Canvas>();
            splash.LoadingInfoCanvas = loadingCanvas;
            splash.BackgroundImage = new GameObject("Background").AddComponent<SpriteRenderer>();
            splash.ObbetecLogo = logo;
            splash.SceneObjects = new GameObject[] { barObject };
            splashObject.GetComponent<DataLoader>()._loadingBar = bar;

            new GameObject("LocalNotificationManager").AddComponent<LocalNotificationManager>();
            DebugOverlays();
        }

        /// <summary>
        /// The developers' overlays, kept over every scene: the log monitor, its canvas hidden until five fingers touch
        /// the screen, and the FPS display, switched by three.
        /// </summary>
        static void DebugOverlays()
        {
            var monitorObject = new GameObject("LogMonitor", typeof(RectTransform));
            monitorObject.SetActive(false);
            monitorObject.AddComponent<Canvas>().enabled = false;
            var monitor = monitorObject.AddComponent<LogMonitor>();
            monitor.CloseButton = Child<Button>(monitorObject, "CloseButton");
            monitor.LogContainer = Child<TextMeshProUGUI>(monitorObject, "LogContainer");
            monitorObject.SetActive(true);
            new GameObject("FPSDisplay").AddComponent<FPSDisplay>();
        }

        /// <summary>The audio controller with its pool of sources; every clip, and each list of clips, is a blank placeholder.</summary>
        static void Audio()
        {
            var audioObject = new GameObject("AudioController");
            audioObject.SetActive(false);
            var pool = audioObject.AddComponent<AudioPool>();
            pool.AudioSourceObject = new GameObject("AudioSource");
            pool.AudioSourceObject.AddComponent<AudioSource>();
            EngineLoop.MakePrefab(pool.AudioSourceObject);
            var audio = audioObject.AddComponent<AudioController>();
            audio.AudioPool = pool;
            foreach (FieldInfo field in typeof(AudioController).GetFields())
            {
                if (field.FieldType == typeof(AudioClip))
                {
                    field.SetValue(audio, new AudioClip { name = field.Name, length = 0.2f });
                }
                else if (field.FieldType == typeof(AudioClip[]))
                {
                    field.SetValue(audio, new[] { new AudioClip { name = field.Name, length = 0.2f } });
                }
            }
            audioObject.SetActive(true);
        }

        /// <summary>The race log's filter (none chosen), which the run bots read.</summary>
        static void Logger()
        {
            var loggerObject = new GameObject("FunRaceLogger");
            loggerObject.SetActive(false);
            loggerObject.AddComponent<FunRaceLogger>().CurrentLogFilterList = new List<ELogType>();
            loggerObject.SetActive(true);
        }

        /// <summary>The popup host with a prefab for each popup type.</summary>
        static void Popups()
        {
            var factory = ScriptableObject.CreateInstance<PopupFactoryData>();
            factory.PopupDefault = Popup<PopupBase>("PopupDefault");
            factory.PopupInsufficientFundsGold = Popup<PopupBase>("PopupInsufficientFundsGold");
            factory.PopupInsufficientFundsDiamond = Popup<PopupBase>("PopupInsufficientFundsDiamond");
            factory.PopupConnectionLost = Popup<PopupBase>("PopupConnectionLost");
            factory.PopupOpenChestWithDiamond = Popup<ChestPopup>("PopupOpenChestWithDiamond");
            var chest = factory.PopupOpenChestWithDiamond.GetComponent<ChestPopup>();
            chest.TitleText = Child<TextMeshProUGUI>(chest.gameObject, "Title");
            chest.RewardsText = Child<TextMeshProUGUI>(chest.gameObject, "Rewards");
            chest.TimeText = Child<TextMeshProUGUI>(chest.gameObject, "Time");
            factory.PopupMarketConfirmation = Popup<MarketPopup>("PopupMarketConfirmation");
            var popupsObject = new GameObject("MessagePanelManager");
            popupsObject.SetActive(false);
            popupsObject.AddComponent<MessagePanelManager>().popupFactory = factory;
            popupsObject.SetActive(true);
        }

        static GameObject Popup<T>(string name) where T : PopupBase
        {
            var prefab = new GameObject(name, typeof(RectTransform));
            prefab.AddComponent<Canvas>().enabled = false;
            var popup = prefab.AddComponent<T>();
            popup.Button1 = Child<Button>(prefab, "Button1");
            Child<TextMeshProUGUI>(popup.Button1.gameObject, "Label");
            popup.Button2 = Child<Button>(prefab, "Button2");
            Child<TextMeshProUGUI>(popup.Button2.gameObject, "Label");
            popup.ButtonBg = Child<Button>(prefab, "Background");
            popup.CloseButton = Child<Button>(prefab, "Close");
            popup.MessageText = Child<TextMeshProUGUI>(prefab, "Message");
            popup.DecorImage = Child<Image>(prefab, "Decor");
            EngineLoop.MakePrefab(prefab);
            return prefab;
        }

        static T Child<T>(GameObject parent, string name) where T : Component
        {
            var child = new GameObject(name, typeof(RectTransform));
            child.transform.SetParent(parent.transform);
            return child.AddComponent<T>();
        }
    }
}
