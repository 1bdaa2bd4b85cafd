using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using static Host.SceneParts;

namespace Host
{
    /// <summary>
    /// The level launcher's scene, a developer's build: it takes the menu's place as scene 1, after the loading scene
    /// (the race reads the configs that scene loads). It holds the launcher with its run, rope and car lists and the
    /// level button prefab, and the room manager the launcher logs into its one-player room with (its Start asks the
    /// scene's UI manager for a panel: a UI manager without panels). The race scenes it loads hold the developer's
    /// tools besides the race.
    /// </summary>
    public static class LauncherScene
    {
        /// <summary>
        /// Registers the launcher as scene 1 and the race scenes 2 run, 3 rope, 4 vehicle with the developer's tools.
        /// The launcher reads its level folder from Application.dataPath/Resources/root.txt, which the designer's
        /// folder choice writes once; here the host's output and the level copies there.
        /// </summary>
        public static void Register()
        {
            Application.dataPath = AppContext.BaseDirectory;
            File.WriteAllText(Path.Combine(Application.dataPath, "Resources", "root.txt"), Path.Combine(Application.dataPath, "Resources", "SavedLevels"));
            SceneManager.Register(1, Build);
            SceneManager.Register(2, () => Race(GameType.Run));
            SceneManager.Register(3, () => Race(GameType.Rope));
            SceneManager.Register(4, () => Race(GameType.Car));
        }

        static void Build()
        {
            var room = new GameObject("RoomManager");
            room.AddComponent<BaseUIManager>();
            room.AddComponent<RoomManager>();

            var launcherObject = new GameObject("SavedLevelEditor", typeof(RectTransform));
            launcherObject.SetActive(false);
            var launcher = launcherObject.AddComponent<SavedLevelEditorManager>();
            launcher.ContentTransformRun = Child("RunLevels", launcherObject).transform;
            launcher.ContentTransformRope = Child("RopeLevels", launcherObject).transform;
            launcher.ContentTransformCar = Child("CarLevels", launcherObject).transform;
            launcher.SavedLevelButtonPrefab = new GameObject("SavedLevelButton", typeof(RectTransform));
            launcher.SavedLevelButtonPrefab.AddComponent<Button>();
            launcher.SavedLevelButtonPrefab.AddComponent<SavedLevelButton>().Text = Child("Label", launcher.SavedLevelButtonPrefab).AddComponent<TextMeshProUGUI>();
            EngineLoop.MakePrefab(launcher.SavedLevelButtonPrefab);
            launcherObject.SetActive(true);
        }

        /// <summary>
        /// The race scene, then the developer's tools, started after the race has made its racers: the run power-up
        /// buttons (OnGUI), the visual effect keys, the environment effect keys and the camera switch (held a second:
        /// the next racer); and a TutorialState, which destroys itself, as scene 0's is kept. TerrainRebuilderForAITest is
        /// left out: it rebuilds terrains placed in its scene by hand, and the race's builder destroys every Ferr2D path
        /// in the scene (Builder.ClearScene) before it builds the level's.
        /// </summary>
        static void Race(GameType mode)
        {
            RaceScene.Build(mode);
            if (mode == GameType.Run)
            {
                new GameObject("RunPowerUpTest").AddComponent<RunPowerUpTest>();
            }
            new GameObject("VisualComponentTest").AddComponent<VisualComponentTest>();
            new GameObject("EnvironmentEffectsTest").AddComponent<EnvironmentEffectsTest>();
            new GameObject("AICameraChange", typeof(RectTransform)).AddComponent<AICameraChangeForTest>();
            new GameObject("TutorialState").AddComponent<TutorialState>();
        }
    }
}
