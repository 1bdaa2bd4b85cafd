using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The objects the game's first scene (build index 0) holds, made as the scene would make them: the splash
    /// with its DataLoader and loading bar, the main-thread dispatcher, the user data, Firebase, and the socket
    /// with the server address set in its inspector field.
    /// </summary>
    public static class LoadingScene
    {
        public static void Build(string server, int port, int udpPort, int localUdpPort)
        {
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();

            new GameObject("MainThreadDispatcher").AddComponent<UnityMainThreadDispatcher>();
            new GameObject("UserDataManager").AddComponent<UserDataManager>();
            new GameObject("FirebaseManager").AddComponent<FirebaseManager>();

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
        }

        static T Child<T>(GameObject parent, string name) where T : Component
        {
            var child = new GameObject(name, typeof(RectTransform));
            child.transform.SetParent(parent.transform);
            return child.AddComponent<T>();
        }
    }
}
