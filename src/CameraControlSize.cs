/*
 * Sets the orthographic camera size once at start, from the scene index and the screen-size
 * setting.
 */
using UnityEngine;

public class CameraControlSize : MonoBehaviour {

	float[] CameraSizeFromScreenResMainMenu = new float[2] {
		7.5f,
		9.4f
	};

	float[] CameraSizeFromScreenResGame = new float[2] {
		2.4f,
		2.7f
	};
	
	// Use this for initialization
	void Start () {
		// Scenes with build index 0 to 2 use the menu table, and later scenes use the game table.
		if(Application.loadedLevel < 3) {
			camera.orthographicSize = CameraSizeFromScreenResMainMenu[(int)MainMenu.NumScreenSize];
		} else {
			camera.orthographicSize = CameraSizeFromScreenResGame[(int)MainMenu.NumScreenSize];
		}
	}

}
