/*
 * Shows a smoothed frame time and frame rate in the top-left corner, toggled by a three-finger
 * touch. One instance survives scene loads, and later copies destroy themselves.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;
    bool show;
    public static FPSDisplay instance;

    private void Awake()
    {
        if (instance!=null)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        instance = this;
        show = false;
    }
    void Update()
    {
        // Checked every frame, so holding three fingers down flips show on each frame for as long
        // as they stay.
        if (Input.touchCount == 3)
        {
            show = !show;
        }

        // Moving average: each frame shifts the estimate 10% of the way toward the latest unscaled
        // frame time.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        if (!show) return;

        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(1, 1, 1, 1);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format(
            "{0:0.0} ms ({1:0.} fps)", msec, fps
            );

        GUI.Label(rect, text, style);
    }
}
