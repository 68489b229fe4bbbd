/*
 * Shows a smoothed frame time and frame rate in the top-left corner, in text sized to two percent
 * of the screen height.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;
    Rect rect;
    GUIStyle style = new GUIStyle();

    void Start()
    {
        int w = Screen.width, h = Screen.height;
        
        rect = new Rect(0, 0, w, h * 2 / 100);

        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
    }

    void Update()
    {
        // Moves the average a tenth of the way to the new frame time: from 10 ms, a 20 ms frame
        // gives 11 ms.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
   
}
