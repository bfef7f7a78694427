/*
 * Shows frame time and frames per second in the top-left corner, based on an exponentially
 * smoothed frame duration.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour {
	float deltaTime = 0.0f;
	
	void Update() {
		// Moves a tenth of the way toward the latest frame time; for example, 0.02 with a 0.03
		// frame gives 0.021.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}
	
	
	
	void OnGUI() {
		int w = Screen.width; 
		int h = Screen.height;

        GUIStyle style = new GUIStyle();

		Rect rect = new Rect(0, 0, w, h * 2 / 100); 
		style.alignment = TextAnchor.UpperLeft; 
		style.fontSize = h * 2 / 100; 
		style.normal.textColor = new Color (1f, 1f, 1.0f, 1f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime; 
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
         
         }
}
