/*
 * Sets the screen-size mode from the screen width. A later run then loads saved options and goes
 * to the Menu scene. A first run instead shows two buttons that choose accelerometer or button
 * control, save default options and load Menu.
 */
using UnityEngine;

public class FirstLoadMenu : MonoBehaviour {

	public Rect[] ModeRect = new Rect[2];
	public Texture2D[] ModeTexOff = new Texture2D[2];
	public Texture2D[] ModeTexOn = new Texture2D[2];

	public Texture2D LoadingTex;

	GUIButtonTouch toGUIButtonTouch;

	bool FirstLaunch;



	void Awake() {

		// Only a width of exactly 480 selects HTCLegend, and every other width uses NexusOne.
		if(Screen.width == 480) {
			MainMenu.NumScreenSize = ScreenSize.HTCLegend;
		} else {
			MainMenu.NumScreenSize = ScreenSize.NexusOne;
		}
	}





	void Start () {
		FirstLaunch = true;
		// The key's presence alone marks a later run. FirstLaunch false makes OnGUI show the
		// loading texture while Menu loads.
		if(PlayerPrefs.HasKey("NoFirstRun")) {
			MainMenu.LoadOptions();
			Application.LoadLevel("Menu");
			FirstLaunch = false;
		}
		toGUIButtonTouch = GameObject.Find("RootScripts").GetComponent<GUIButtonTouch>();
	}


	void Update() {
		
	}
	
	void OnGUI() {
		if(FirstLaunch) {
			// ModeRect offsets are measured from the screen centre.
			if(toGUIButtonTouch.DrawButtonTouchSingle(new Rect(){x = Screen.width / 2 + ModeRect[0].x, y = Screen.height / 2 + ModeRect[0].y, width = ModeRect[0].width, height = ModeRect[0].height}, ModeTexOff[0], ModeTexOn[0])) {
				MainMenu.AccelState = true;
				MainMenu.SoundMusic = false;
				MainMenu.SoundFX = false;
				MainMenu.LifeScale = 1;
				MainMenu.NoFirstRun = true;
				MainMenu.SaveOptions();
				Application.LoadLevel("Menu");
			}
			
			if(toGUIButtonTouch.DrawButtonTouchSingle(new Rect(){x = Screen.width / 2 + ModeRect[1].x, y = Screen.height / 2 + ModeRect[1].y, width = ModeRect[1].width, height = ModeRect[1].height}, ModeTexOff[1], ModeTexOn[1])) {
				MainMenu.AccelState = false;
				MainMenu.SoundMusic = false;
				MainMenu.SoundFX = false;
				MainMenu.LifeScale = 1;
				MainMenu.NoFirstRun = true;
				MainMenu.SaveOptions();
				Application.LoadLevel("Menu");
			}
		} else {
			// ModeRect[2] positions the loading image, also offset from the centre.
			GUI.DrawTexture(new Rect(){x = Screen.width / 2 + ModeRect[2].x, y = Screen.height / 2 + ModeRect[2].y, width = ModeRect[2].width, height = ModeRect[2].height}, LoadingTex);
		}
	}

}
