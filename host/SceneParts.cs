using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The pieces the scene builders make their objects from: roots built inactive (and kept, so the builder
    /// activates them once all is wired), panels, prefabs and children, UI ones with a RectTransform.
    /// </summary>
    internal static class SceneParts
    {
        /// <summary>The roots of the scene being built, inactive until its builder activates them.</summary>
        public static readonly List<GameObject> Roots = new List<GameObject>();

        public static GameObject Root(string name)
        {
            var root = new GameObject(name, typeof(RectTransform));
            root.SetActive(false);
            Roots.Add(root);
            return root;
        }

        /// <summary>A root object of the world (no RectTransform).</summary>
        public static GameObject World(string name)
        {
            var root = new GameObject(name);
            root.SetActive(false);
            Roots.Add(root);
            return root;
        }

        /// <summary>A panel: its canvas (shown or hidden) and scaler, and the panel behaviour with no UI objects yet.</summary>
        public static T Panel<T>(GameObject panelObject, bool shown) where T : PanelManager
        {
            panelObject.AddComponent<Canvas>().enabled = shown;
            panelObject.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
            var panel = panelObject.AddComponent<T>();
            panel.UIObjects = new UIObject[0];
            return panel;
        }

        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name, typeof(RectTransform));
            EngineLoop.MakePrefab(prefab);
            return prefab;
        }

        public static GameObject WorldPrefab(string name)
        {
            var prefab = new GameObject(name);
            EngineLoop.MakePrefab(prefab);
            return prefab;
        }

        public static GameObject WorldChild(string name, GameObject parent)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        public static GameObject Child(string name, GameObject parent) => Child(name, parent.transform);

        public static GameObject Child(string name, Component parent)
        {
            var child = new GameObject(name, typeof(RectTransform));
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        public static T Add<T>(string name, Component parent) where T : Component => Child(name, parent).AddComponent<T>();

        public static TextMeshProUGUI Label(string name, Component parent) => Add<TextMeshProUGUI>(name, parent);

        public static Button Button(string name, Component parent) => Add<Button>(name, parent);

        public static RectTransform Rect(string name, Component parent) => Child(name, parent).GetComponent<RectTransform>();
    }
}
