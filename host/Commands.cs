using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// What a player does once the menu scene is up, as commands one a line: tap NAME, hold NAME, release NAME,
    /// type NAME TEXT, key K (pressed; key K up: released), touches N, open URL, pause, resume (the app sent to the
    /// background and back: OnApplicationPause true/false, as the operating system delivers it), wait SECONDS, screen.
    /// NAME is an object's name or a path suffix like "Panel/Close", with "#N" after it for the N-th of that name (in
    /// the order screen lists them); it means the first such object a player can see (active, not scaled to nothing,
    /// under no disabled Canvas) and, to touch it, whose Selectable is interactable. The frame loop runs in real time:
    /// one frame after each command.
    /// </summary>
    public static class Commands
    {
        /// <summary>Runs the commands of <paramref name="input"/> until its end, printing each ("> tap X") before it runs.</summary>
        public static void Run(TextReader input)
        {
            // The scene's first frame (its Starts) runs before the player can touch anything.
            Step();
            for (string line; (line = input.ReadLine()) != null;)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                Console.WriteLine("> " + line);
                Execute(line);
                Step();
            }
        }

        /// <summary>Runs one command; a failure is printed (an exception logged, as the engine does) and nothing more.</summary>
        public static void Execute(string line)
        {
            string[] words = line.Trim().Split(' ', 2);
            string argument = words.Length > 1 ? words[1].Trim() : "";
            try
            {
                switch (words[0])
                {
                    case "tap": Tap(argument); break;
                    case "hold": Press(Find(argument, true), true); break;
                    case "release": Press(Find(argument, true), false); break;
                    case "type": TypeText(argument.Split(' ', 2)); break;
                    case "key": Key(argument); break;
                    case "touches": Touches(argument); break;
                    case "open": Open(argument); break;
                    case "pause": EngineLoop.SetApplicationPause(true); break;
                    case "resume": EngineLoop.SetApplicationPause(false); break;
                    case "wait": Wait(argument); break;
                    case "screen": ShowScreen(); break;
                    default: Console.WriteLine("  unknown command: " + words[0]); break;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>One frame, then the rest of its time in real time, as the host's loop runs.</summary>
        static void Step()
        {
            EngineLoop.Frame();
            Thread.Sleep((int)(EngineLoop.FrameTime * 1000));
        }

        /// <summary>
        /// Pointer down (which selects it), pointer up, then the click: the Button's onClick or the Toggle flipped. A
        /// button an OnGUI drew in the last frame is tapped by its label: it is pressed in the next frame's OnGUI.
        /// </summary>
        static void Tap(string name)
        {
            if (GUI.Drawn.Contains(("button", name)))
            {
                GUI.Taps.Add(name);
                return;
            }
            GameObject go = Find(name, true);
            if (go == null) return;
            Press(go, true);
            Press(go, false);
            go.GetComponent<Button>()?.onClick.Invoke();
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null) toggle.isOn = !toggle.isOn;
        }

        /// <summary>Pointer down (the object becomes the selected one) or up, to its EventTriggers and other pointer handlers.</summary>
        static void Press(GameObject go, bool down)
        {
            if (go == null) return;
            var data = new PointerEventData(EventSystem.current);
            if (down)
            {
                foreach (IPointerDownHandler handler in go.GetComponents<IPointerDownHandler>())
                {
                    if (Enabled(handler)) handler.OnPointerDown(data);
                }
                Select(go);
            }
            else
            {
                foreach (IPointerUpHandler handler in go.GetComponents<IPointerUpHandler>())
                {
                    if (Enabled(handler)) handler.OnPointerUp(data);
                }
            }
        }

        /// <summary>The input field is selected (onSelect with its text), gets the text (onValueChanged), then onEndEdit.</summary>
        static void TypeText(string[] nameAndText)
        {
            GameObject go = Find(nameAndText[0], true);
            if (go == null) return;
            TMP_InputField field = go.GetComponent<TMP_InputField>();
            if (field == null)
            {
                Console.WriteLine("  " + nameAndText[0] + " is not a TextMeshPro input field");
                return;
            }
            Select(go);
            field.onSelect.Invoke(field.text);
            field.text = nameAndText.Length > 1 ? nameAndText[1].TrimStart() : "";
            field.onEndEdit.Invoke(field.text);
        }

        /// <summary>The key is down (pressed) or, with "up" after it ("key Z up"), up (released) for exactly one frame.</summary>
        static void Key(string argument)
        {
            string[] words = argument.Split(' ');
            if (!Enum.TryParse(words[0], out KeyCode key) || !Enum.IsDefined(key))
            {
                Console.WriteLine("  unknown key: " + words[0]);
                return;
            }
            HashSet<KeyCode> keys = words.Length > 1 && words[1] == "up" ? Input.KeysUp : Input.KeysDown;
            keys.Add(key);
            Step();
            keys.Remove(key);
        }

        /// <summary>N fingers are on the screen (Input.touchCount) for exactly one frame.</summary>
        static void Touches(string count)
        {
            if (!int.TryParse(count, out int touches) || touches < 0)
            {
                Console.WriteLine("  not a number of touches: " + count);
                return;
            }
            Input.touchCount = touches;
            Step();
            Input.touchCount = 0;
        }

        /// <summary>As the operating system's plugin passes a link the app was opened with: ScRoomURLOpened(url) sent to InviteLink.</summary>
        static void Open(string url)
        {
            GameObject go = GameObject.Find("InviteLink");
            if (go == null) Console.WriteLine("  no active object named InviteLink");
            else go.SendMessage("ScRoomURLOpened", url);
        }

        static void Wait(string seconds)
        {
            if (!float.TryParse(seconds, NumberStyles.Float, CultureInfo.InvariantCulture, out float time))
            {
                Console.WriteLine("  not a number of seconds: " + seconds);
                return;
            }
            for (int i = (int)Math.Ceiling(time / EngineLoop.FrameTime - 1e-4); i > 0; i--) Step();
        }

        /// <summary>
        /// Each visible button (with the non-empty texts under it, else its image's sprite), toggle, input field, other
        /// image with a sprite (its name) and other non-empty text, one a line; then the labels and buttons the last
        /// frame's OnGUI drew.
        /// </summary>
        static void ShowScreen()
        {
            foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
            {
                if (!Visible(go)) continue;
                string state = Touchable(go) ? "" : " (not interactable)";
                if (go.GetComponent<Button>() != null)
                {
                    var labels = new List<string>();
                    foreach (Graphic label in go.GetComponentsInChildren<Graphic>())
                    {
                        string labelText = (label as TMP_Text)?.text ?? (label as Text)?.text;
                        if (!string.IsNullOrEmpty(labelText) && Visible(label.gameObject)) labels.Add(labelText);
                    }
                    if (labels.Count == 0 && go.GetComponent<Image>()?.sprite is Sprite sprite) labels.Add(sprite.name);
                    Show("button", go, labels.Count == 0 ? "" : Quote(string.Join(" | ", labels)), state);
                }
                else if (go.GetComponent<Toggle>() is Toggle toggle) Show("toggle", go, toggle.isOn ? "on" : "off", state);
                else if (go.GetComponent<TMP_InputField>() is TMP_InputField tmpField) Show("input", go, Quote(tmpField.text), state);
                else if (go.GetComponent<InputField>() is InputField field) Show("input", go, Quote(field.text), state);
                else if (go.GetComponentInParent<Button>() != null) continue;
                else if (go.GetComponent<Image>()?.sprite is Sprite picture) Show("image", go, Quote(picture.name), "");
                string text = go.GetComponent<TMP_Text>()?.text ?? go.GetComponent<Text>()?.text;
                if (!string.IsNullOrEmpty(text)) Show("text", go, Quote(text), "");
            }
            foreach (var (kind, text) in GUI.Drawn) Console.WriteLine("  [gui " + kind + "] " + Quote(text));
        }

        static void Show(string kind, GameObject go, string value, string state) =>
            Console.WriteLine(("  [" + kind + "] " + go.name + " " + value).TrimEnd() + state);

        static string Quote(string text) => "\"" + text.Replace("\r", "").Replace('\n', ' ') + "\"";

        /// <summary>
        /// The first object named so (or by a path suffix "a/b"; "#N" after it: from the N-th one on) that a player can
        /// see and, if <paramref name="touch"/>, touch; null, with the reason printed, if there is none.
        /// </summary>
        static GameObject Find(string name, bool touch)
        {
            string[] nameAndNumber = name.Split('#');
            int number = nameAndNumber.Length > 1 ? int.Parse(nameAndNumber[1]) : 1;
            string[] path = nameAndNumber[0].Split('/');
            GameObject visible = null;
            foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
            {
                if (!Named(go.transform, path) || !Visible(go) || --number > 0) continue;
                if (!touch || Touchable(go)) return go;
                visible ??= go;
            }
            Console.WriteLine(visible == null ? "  no active object named " + name : "  " + name + " is not interactable");
            return null;
        }

        static bool Named(Transform t, string[] path)
        {
            for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
            {
                if (t == null || t.name != path[i]) return false;
            }
            return true;
        }

        /// <summary>
        /// Active in the hierarchy, and neither it nor a parent is scaled to nothing or has a disabled Canvas (the game hides
        /// panels and buttons so).
        /// </summary>
        public static bool Visible(GameObject go)
        {
            if (!go.activeInHierarchy) return false;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (t.localScale.x == 0 || t.localScale.y == 0) return false;
                foreach (Canvas canvas in t.GetComponents<Canvas>())
                {
                    if (!canvas.enabled) return false;
                }
            }
            return true;
        }

        static bool Touchable(GameObject go) => Array.TrueForAll(go.GetComponents<Selectable>(), s => s.interactable && s.enabled);

        /// <summary>The event system sends pointer events only to enabled behaviours.</summary>
        static bool Enabled(object handler) => !(handler is Behaviour behaviour) || behaviour.isActiveAndEnabled;

        static void Select(GameObject go)
        {
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(go);
        }
    }
}
