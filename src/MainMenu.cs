/*
 * Runs a touch main menu whose sub-screens are 3D planes that animate in and out, with GUI
 * controls drawn over each plane's position on screen. Each frame, Update picks one of two layout
 * sets by screen size, projects six planes into screen space, and turns a pending MenuScreenState
 * request into one animation on the first plane. OnGUI draws every screen's controls relative to
 * its plane. Button presses only request transitions through MenuScreenState, quit, or load a
 * scene. Option values live in static fields, so other scenes can read them, and SaveOptions and
 * LoadOptions copy them to and from PlayerPrefs.
 */
using UnityEngine;

//screen options
public enum ScreenSize
{
	NexusOne,
	HTCLegend,
}

public class MainMenu : MonoBehaviour {
	//options vars
	public static bool SoundMusic;
	public static bool SoundFX;
	public static bool PlayerGameMode;
	/// <summary>
	/// OnGUI sets this to 2 when the life toggle is on and 1 when it is off, and Start turns it
	/// back into the toggle state.
	/// </summary>
	public static int LifeScale;
	public static bool AccelState;
	public static bool NoFirstRun;
	/// <summary>
	/// Start copies this static choice into CurScreenSize, and CurScreenSize decides which layout
	/// set Update uses.
	/// </summary>
	public static ScreenSize NumScreenSize;
	public static DifLevel DifficultLevel;
	public ScreenSize CurScreenSize;
	
	/// <summary>
	/// The slider value is used directly as the y of the rules text, so the text scrolls from y 50
	/// at the top up to y -400, a range of 450 pixels.
	/// </summary>
	private const float SliderTopValue = 50f;
	private const float SliderBottomValue = -400f;
	
	//menu buttons
	public Rect[] MenuButtonsRectScreen0;
	/// <summary>
	/// Screen0 sets are used for NexusOne and Screen1 sets for any other size. In both, entries 0
	/// to 4 are the main buttons in the order exit, player mode, options, rules, credits, and entry
	/// 5 is the back button that every sub-screen reuses.
	/// </summary>
	public Rect[] MenuButtonsRectScreen1;
	private Rect[] MenuButtonsRectScreenFinal;
	public Texture2D[] ButtonTexOff = new Texture2D[5];
	public Texture2D[] ButtonTexOn = new Texture2D[5];
	
	//credits
	public Rect[] CreditsRectScreen0;
	public Rect[] CreditsRectScreen1;
	private Rect[] CreditsRectScreenFinal;
	public string[] CreditsText;
	public GUIStyle CreditsStyleScreen0;
	public GUIStyle CreditsStyleScreen1;
	private GUIStyle CreditsStyleFinal;
	
	//options
	public Rect[] OptionsRectScreen0;
	public Rect[] OptionsRectScreen1;
	private Rect[] OptionsRectScreenFinal;
	/// <summary>
	/// Holds two textures per toggle: music 0/1, fx 2/3, life 4/5, accel 6/7. The odd index is
	/// passed first and the even index second.
	/// </summary>
	public Texture2D[] OptionsTexOff;
	public Texture2D[] OptionsTexOn;
	/// <summary>
	/// This is the toggle view of LifeScale: true means LifeScale 2.
	/// </summary>
	private bool ChangeLifeScale;
	
	//playermode
	public Rect[] PlayModeRectScreen0;
	public Rect[] PlayModeRectScreen1;
	private Rect[] PlayModeRectFinal;
	public Texture2D[] PlayModeTexOff;
	public Texture2D[] PlayModeTexOn;
	
	//rules
	public Rect[] RulesRectScreen0;
	public Rect[] RulesRectScreen1;
	private Rect[] RulesRectFinal;
	public Rect RulesRectImagesScreen0;
	public Rect RulesRectImagesScreen1;
	private Rect RulesRectImagesFinal;
	/// <summary>
	/// Per-image vertical offsets. Each is added to OffsetRulesText, so the four pictures scroll
	/// together with the rules text.
	/// </summary>
	public float[] RulesRectImagesOffset0;
	public float[] RulesRectImagesOffset1;
	private float[] RulesRectImagesOffsetFinal;
	public Texture2D[] RulesImages;
	public GUIStyle RulesStyleScreen0;
	public GUIStyle RulesStyleScreen1;
	private GUIStyle RulesStyleFinal;
	//rules slider
	public float OffsetRulesText;
	public Rect SliderRect0;
	public Rect SliderRect1;
	private Rect SliderRectFinal;
	public GUIStyle SliderStyleSlider;
	public GUIStyle SliderStyleThumb;
	
	//difficultlevel
	public Rect[] DifficultLevelRectScreen0;
	public Rect[] DifficultLevelRectScreen1;
	private Rect[] DifficultLevelRectFinal;
	public Texture2D[] DifficultLevelTexOff;
	public Texture2D[] DifficultLevelTexOn;
	
	//menu camera menus
	public GameObject[] toPlanes;
	/// <summary>
	/// One screen position per plane: 0 main, 1 credits, 2 options, 3 player mode, 4 rules, 5
	/// difficulty. Update loops over this array's length of six, so toPlanes needs at least six
	/// entries.
	/// </summary>
	private Vector3[] toGuiPos = new Vector3[6];
	
	//current menu state
	public int MenuScreenState;
	
	//touch engine
	private GUIButtonTouch toGUIButtonTouch;
	
	/// <summary>
	/// Start needs an object named RootScripts that carries a GUIButtonTouch, because every button
	/// in OnGUI is drawn through it.
	/// </summary>
	void Start ()
	{
		CurScreenSize = NumScreenSize;
		
		if (LifeScale == 2)
		{
			ChangeLifeScale = true;
		}
		else
		{
			ChangeLifeScale = false;
		}
		
		// Difficulty resets to Normal each time the menu starts. Only the difficulty buttons
		// change it, and they do so right before the scene changes.
		DifficultLevel = DifLevel.Normal;
		
		//add touch engine
		toGUIButtonTouch = GameObject.Find("RootScripts").GetComponent<GUIButtonTouch>();
		// The rules view always opens scrolled to the top of the slider range.
		OffsetRulesText = SliderTopValue;
	}
	
	/// <summary>
	/// The layout set is reassigned every frame, so a change to CurScreenSize takes effect on the
	/// next frame.
	/// </summary>
	void Update ()
	{
		if (CurScreenSize == ScreenSize.NexusOne)
		{
			CreditsRectScreenFinal = CreditsRectScreen0;
			MenuButtonsRectScreenFinal = MenuButtonsRectScreen0;
			CreditsStyleFinal = CreditsStyleScreen0;
			RulesStyleFinal = RulesStyleScreen0;
			RulesRectFinal = RulesRectScreen0;
			OptionsRectScreenFinal = OptionsRectScreen0;
			PlayModeRectFinal = PlayModeRectScreen0;
			DifficultLevelRectFinal = DifficultLevelRectScreen0;
			SliderRectFinal = SliderRect0;
			RulesRectImagesFinal = RulesRectImagesScreen0;
			RulesRectImagesOffsetFinal = RulesRectImagesOffset0;
		}
		else
		{
			CreditsRectScreenFinal = CreditsRectScreen1;
			MenuButtonsRectScreenFinal = MenuButtonsRectScreen1;
			CreditsStyleFinal = CreditsStyleScreen1;
			RulesStyleFinal = RulesStyleScreen1;
			RulesRectFinal = RulesRectScreen1;
			OptionsRectScreenFinal = OptionsRectScreen1;
			PlayModeRectFinal = PlayModeRectScreen1;
			DifficultLevelRectFinal = DifficultLevelRectScreen1;
			SliderRectFinal = SliderRect1;
			RulesRectImagesFinal = RulesRectImagesScreen1;
			RulesRectImagesOffsetFinal = RulesRectImagesOffset1;
		}
		
		print (Screen.width+"x"+Screen.height);
		
		//convert world camera transform to GUI 3d menu pos
		for (int i=0; i<toGuiPos.GetLength(0); i++)
		{
			// WorldToScreenPoint measures y from the bottom of the screen. ReturnNewButtonRect
			// flips it into GUI coordinates, which measure y from the top.
			toGuiPos[i] = camera.WorldToScreenPoint(toPlanes[i].transform.position);
		}
		
		//check for menu screen change
		if (MenuScreenState == 1)
		{
			// Every branch resets the state to 0, so each request plays its clip once. A button
			// set during OnGUI is acted on in the next Update.
			toPlanes[0].animation.Play("MainMenuCredits_bw");
			MenuScreenState = 0;
		}
		if (MenuScreenState == 2)
		{
			toPlanes[0].animation.Play("MainMenuCredits_fw");
			MenuScreenState = 0;
		}
		
		if (MenuScreenState == 3)
		{
			toPlanes[0].animation.Play("MainMenuRules_bw");
			MenuScreenState = 0;
		}
		if (MenuScreenState == 4)
		{
			toPlanes[0].animation.Play("MainMenuRules_fw");
			MenuScreenState = 0;
		}
		
		if (MenuScreenState == 5)
		{
			toPlanes[0].animation.Play("MainMenuOptions_bw");
			MenuScreenState = 0;
		}
		if (MenuScreenState == 6)
		{
			toPlanes[0].animation.Play("MainMenuOptions_fw");
			MenuScreenState = 0;
		}
		
		if (MenuScreenState == 7)
		{
			toPlanes[0].animation.Play("MainMenuPlayerMode_bw");
			MenuScreenState = 0;
		}
		if (MenuScreenState == 8)
		{
			toPlanes[0].animation.Play("MainMenuPlayerMode_fw");
			MenuScreenState = 0;
		}
		
		if (MenuScreenState == 9)
		{
			toPlanes[0].animation.Play("MainMenuDifficult_bw");
			MenuScreenState = 0;
		}
		if (MenuScreenState == 10)
		{
			toPlanes[0].animation.Play("MainMenuDifficult_fw");
			MenuScreenState = 0;
		}
	}
	
	/// <summary>
	/// All screens' controls are drawn on every call. Because each set is placed relative to its
	/// own plane's projected position, the controls move with their plane as it animates.
	/// </summary>
	void OnGUI ()
	{
		//main menu
		//exit
		if (toGUIButtonTouch.DrawButtonTouchSingle(ReturnNewButtonRect(toGuiPos[0], MenuButtonsRectScreenFinal[0]),
		ButtonTexOff[0],
		ButtonTexOn[0]))
		{
			Application.Quit();
		}
		
		//playermode
		if (toGUIButtonTouch.DrawButtonTouchSingle(ReturnNewButtonRect(toGuiPos[0], MenuButtonsRectScreenFinal[1]),
		ButtonTexOff[1],
		ButtonTexOn[1]))
		{
			// Requests the forward player-mode animation, which Update plays on the next frame.
			MenuScreenState = 8;
		}

		//options
		if (toGUIButtonTouch.DrawButtonTouchSingle(ReturnNewButtonRect(toGuiPos[0], MenuButtonsRectScreenFinal[2]),
		ButtonTexOff[2],
		ButtonTexOn[2]))
		{
			MenuScreenState = 6;
		}
		
		//rules
		if (toGUIButtonTouch.DrawButtonTouchSingle(ReturnNewButtonRect(toGuiPos[0], MenuButtonsRectScreenFinal[3]),
		ButtonTexOff[3],
		ButtonTexOn[3]))
		{
			MenuScreenState = 4;
		}

		//credits
		if (toGUIButtonTouch.DrawButtonTouchSingle(ReturnNewButtonRect(toGuiPos[0], MenuButtonsRectScreenFinal[4]),
		ButtonTexOff[4],
		ButtonTexOn[4]))
		{
			MenuScreenState = 2;
		}
		
		//credits
		//back
		Rect _CreditsBackButtonRect = ReturnNewButtonRect(toGuiPos[1], MenuButtonsRectScreenFinal[5]);
		
		// The back buttons on all sub-screens share rect 5 and textures 5. Only the anchor plane
		// differs.
		bool _Result = toGUIButtonTouch.DrawButtonTouchSingle(_CreditsBackButtonRect,
		ButtonTexOff[5],
		ButtonTexOn[5]);
		
		if (_Result)
		{
			MenuScreenState = 1;
		}
		
		//text
		GUI.Label(ReturnNewButtonRect(toGuiPos[1], CreditsRectScreenFinal[0]), CreditsText[0], CreditsStyleFinal);
		GUI.Label(ReturnNewButtonRect(toGuiPos[1], CreditsRectScreenFinal[1]), CreditsText[1], CreditsStyleFinal);
		GUI.Label(ReturnNewButtonRect(toGuiPos[1], CreditsRectScreenFinal[2]), CreditsText[2], CreditsStyleFinal);

		//options
		//back
		Rect _OptionsBackButtonRect = ReturnNewButtonRect(toGuiPos[2], MenuButtonsRectScreenFinal[5]);
		
		_Result = toGUIButtonTouch.DrawButtonTouchSingle(_OptionsBackButtonRect,
		ButtonTexOff[5],
		ButtonTexOn[5]);
		
		if (_Result)
		{
			// Options reach PlayerPrefs only when the player leaves this screen. The toggles below
			// change the static fields immediately.
			SaveOptions();
			MenuScreenState = 5;
		}
		
		//sound mu
		Rect _SoundMusicButtonRect = ReturnNewButtonRect(toGuiPos[2], OptionsRectScreenFinal[0]);
		
		// The toggle receives the current value and returns the new one, so the static field holds
		// the state between frames.
		SoundMusic = toGUIButtonTouch.DrawToggleTouchSingle(_SoundMusicButtonRect,
		OptionsTexOff[1],
		OptionsTexOff[0],
		SoundMusic);
		
		//sound fx
		Rect _SoundFXButtonRect = ReturnNewButtonRect(toGuiPos[2], OptionsRectScreenFinal[1]);
		
		SoundFX = toGUIButtonTouch.DrawToggleTouchSingle(_SoundFXButtonRect,
		OptionsTexOff[3],
		OptionsTexOff[2],
		SoundFX);

		//lifescale
		Rect _LifeScaleButtonRect = ReturnNewButtonRect(toGuiPos[2], OptionsRectScreenFinal[2]);
		
		ChangeLifeScale = toGUIButtonTouch.DrawToggleTouchSingle(_LifeScaleButtonRect,
		OptionsTexOff[5],
		OptionsTexOff[4],
		ChangeLifeScale);
		
		// This is recomputed on every pass. For example, toggle on gives LifeScale 2 and toggle
		// off gives 1.
		if (ChangeLifeScale)
		{
			LifeScale = 2;
		}
		else
		{
			LifeScale = 1;
		}
		
		//accel
		Rect _AccelButtonRect = ReturnNewButtonRect(toGuiPos[2], OptionsRectScreenFinal[3]);
		
		AccelState = toGUIButtonTouch.DrawToggleTouchSingle(_AccelButtonRect,
		OptionsTexOff[7],
		OptionsTexOff[6],
		AccelState);
		
		//player mode
		//back
		Rect _PlayModeBackButtonRect = ReturnNewButtonRect(toGuiPos[3], MenuButtonsRectScreenFinal[5]);
		
		_Result = toGUIButtonTouch.DrawButtonTouchSingle(_PlayModeBackButtonRect,
		ButtonTexOff[5],
		ButtonTexOn[5]);
		
		if (_Result)
		{
			MenuScreenState = 7;
		}
		
		//player vs comp
		Rect _vsCOMPButtonRect = ReturnNewButtonRect(toGuiPos[3], PlayModeRectFinal[0]);
		
		_Result = toGUIButtonTouch.DrawButtonTouchSingle(_vsCOMPButtonRect,
		PlayModeTexOff[0],
		PlayModeTexOn[0]);
		
		if (_Result)
		{
			// Playing against the computer goes through the difficulty screen rather than starting
			// a match.
			MenuScreenState = 10;
		}
		
		//player vs player
		Rect _vsPLAYERButtonRect = ReturnNewButtonRect(toGuiPos[3], PlayModeRectFinal[1]);
		
		_Result = toGUIButtonTouch.DrawButtonTouchSingle(_vsPLAYERButtonRect,
		PlayModeTexOff[1],
		PlayModeTexOn[1]);
		
		if (_Result)
		{
			// Player vs player loads scene "02" directly, leaving DifficultLevel at whatever it
			// already holds.
			Application.LoadLevel("02");
		}

		//rules
		//rext
		string _RulesText = 
			"Rules\n"+
			"\n"+
			"Player must hit the ball in turns. Your strike needs to be the last before\n" +
			"the ball leaves the circle.\n"+
			"\n\n\n\n\n\n\n\n"+
			"After the ball leaves the circle, the player who missed the strike looses\n" +
			"a point. The one who looses all of his points looses the game.\n" +
			"The winner is the player whose opponent first will lose all points.\n"+
			"\n\n\n\n\n\n\n\n"+
			"A bonus which from time to time appears on the field gives the player\n" +
			"a speed boost. To perform speed strike press the button with a big rotating\n" +
			"star twice.\n" +
			"\n\n\n\n\n\n\n\n"+
			"The racquet is controlled by pressing RIGHT and LEFT buttons or\n"+
			"by tilting your device (the accelerometer must be turned on).\n";
		
		// The slider reads and writes OffsetRulesText, and that value moves both the text and the
		// pictures.
		OffsetRulesText = GUI.VerticalSlider(ReturnNewButtonRect(toGuiPos[4], SliderRectFinal),
			OffsetRulesText, SliderTopValue, SliderBottomValue,
			SliderStyleSlider, SliderStyleThumb);
		
		Rect _TempRulesRect = ReturnNewButtonRect(toGuiPos[4], RulesRectFinal[0]);
		// The y is replaced with the absolute slider value instead of staying relative to the
		// plane, so vertical scrolling ignores the plane's screen y. For example, a slider value
		// of -100 puts the top of the text at y -100.
		_TempRulesRect.y = OffsetRulesText;
		GUI.Label(_TempRulesRect, _RulesText, RulesStyleFinal);
		
		//rules pictures
		PrintRulesImage(0);
		PrintRulesImage(1);
		PrintRulesImage(2);
		PrintRulesImage(3);
		
		//back
		Rect _RulesBackButtonRect = ReturnNewButtonRect(toGuiPos[4], MenuButtonsRectScreenFinal[5]);
		
		_Result = toGUIButtonTouch.DrawButtonTouchSingle(_RulesBackButtonRect,
		ButtonTexOff[5],
		ButtonTexOn[5]);
		
		if (_Result)
		{
			MenuScreenState = 3;
		}
		
		//difficult level
		//back
		Rect _DifficultBackButtonRect = ReturnNewButtonRect(toGuiPos[5], MenuButtonsRectScreenFinal[5]);
		
		_Result = toGUIButtonTouch.DrawButtonTouchSingle(_DifficultBackButtonRect,
		ButtonTexOff[5],
		ButtonTexOn[5]);
		
		if (_Result)
		{
			MenuScreenState = 9;
		}
		
		//difficult easy
		Rect _DifficultButtonRect = ReturnNewButtonRect(toGuiPos[5], DifficultLevelRectFinal[0]);
		
		_Result = toGUIButtonTouch.DrawButtonTouchSingle(_DifficultButtonRect,
		DifficultLevelTexOff[0],
		DifficultLevelTexOn[0]);

		if (_Result)
		{
			DifficultLevel = DifLevel.Easy;
			// The static DifficultLevel is set before the load so the scenes that follow can read
			// it.
			Application.LoadLevel("LoadScreen");
		}
		
		//difficult normal
		_DifficultButtonRect = ReturnNewButtonRect(toGuiPos[5], DifficultLevelRectFinal[1]);
		
		_Result = toGUIButtonTouch.DrawButtonTouchSingle(_DifficultButtonRect,
		DifficultLevelTexOff[1],
		DifficultLevelTexOn[1]);

		if (_Result)
		{
			DifficultLevel = DifLevel.Normal;
			Application.LoadLevel("LoadScreen");
		}
		
		//difficult hard
		_DifficultButtonRect = ReturnNewButtonRect(toGuiPos[5], DifficultLevelRectFinal[2]);
		
		_Result = toGUIButtonTouch.DrawButtonTouchSingle(_DifficultButtonRect,
		DifficultLevelTexOff[2],
		DifficultLevelTexOn[2]);

		if (_Result)
		{
			DifficultLevel = DifLevel.Hard;
			Application.LoadLevel("LoadScreen");
		}
	}
	
	//set normal rect & style for gui button or label
	private Rect ReturnNewButtonRect (Vector3 _toGuiPos, Rect _inputRect)
	{
		// Turns a plane-relative layout rect into GUI coordinates. Example: a plane at screen
		// (100, 300) on a 480-high screen with an input rect of (10, 20, 80, 40) gives (110,
		// 180+20, 80, 40), which is (110, 200, 80, 40).
		Rect _outputRect = new Rect();
		_outputRect.x = _toGuiPos.x + _inputRect.x;
		_outputRect.y = (Screen.height-_toGuiPos.y) + _inputRect.y;
		_outputRect.width = _inputRect.width;
		_outputRect.height = _inputRect.height;
		return _outputRect;
	}
	
	//print image with offsets
	private void PrintRulesImage (int _IndexImage)
	{
		// The x, width and height come from the plane-relative rect, and only y is replaced below.
		Rect _TempRect = ReturnNewButtonRect(toGuiPos[4], RulesRectImagesFinal);
		
		//vertical offset
		_TempRect.y = RulesRectImagesOffsetFinal[_IndexImage] + OffsetRulesText;
		
		//print image
		GUI.Label(_TempRect, RulesImages[_IndexImage]);
	}
	
	//save options
	public static void SaveOptions ()
	{
		//first run
		if (NoFirstRun)
		{
			// Booleans are stored as 1 or 0 under the keys that LoadOptions reads. On a device
			// with no saved keys, PlayerPrefs.GetInt returns 0, so everything loads as false and
			// LifeScale as 0. Start then treats 0 as toggle off, and OnGUI sets LifeScale to 1.
			PlayerPrefs.SetInt("NoFirstRun", 1);
		}
		else
		{
			PlayerPrefs.SetInt("NoFirstRun", 0);
		} 
		
		//accel
		if (AccelState)
		{
			PlayerPrefs.SetInt("Accel", 1);
		}
		else
		{
			PlayerPrefs.SetInt("Accel", 0);
		}
		
		
		//sound music
		if (SoundMusic)
		{
			PlayerPrefs.SetInt("SoundMusic", 1);
		}
		else
		{
			PlayerPrefs.SetInt("SoundMusic", 0);
		}
		
		//sound fx
		if (SoundFX)
		{
			PlayerPrefs.SetInt("SoundFX", 1);
		}
		else
		{
			PlayerPrefs.SetInt("SoundFX", 0);
		}
		
		//life scale
		PlayerPrefs.SetInt("LifeScale", LifeScale);
	}
	
	//load options
	public static void LoadOptions ()
	{
		//first start
		NoFirstRun = (PlayerPrefs.GetInt("NoFirstRun") == 1) ? true : false;

		//accel
		AccelState = (PlayerPrefs.GetInt("Accel") == 1) ? true : false;

		//sound music
		SoundMusic = (PlayerPrefs.GetInt("SoundMusic") == 1) ? true : false;

		//sound fx
		SoundFX = (PlayerPrefs.GetInt("SoundFX") == 1) ? true : false;

		//life scale
		LifeScale = PlayerPrefs.GetInt("LifeScale");
	}
}
