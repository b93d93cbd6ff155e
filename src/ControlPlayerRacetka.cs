/*
 * Turns touch buttons, keys, AI or accelerometer input into a left, centre or right direction,
 * which Update passes to a ControlSpring motor each frame. OnGUI sets the direction from the
 * buttons, while InputAIControl and InputAccelControl set it from other sources. InvertControl,
 * AIControl and AccelControl decide which source applies. BonusStar is kept informed of the rects,
 * the last direction and button clicks.
 */
using UnityEngine;

public class ControlPlayerRacetka : MonoBehaviour {
	
	public Texture2D[] toButtonTexOff = new Texture2D[3];
	public Texture2D[] toButtonTexOn = new Texture2D[3];

	public BallControl toBall;
	public ControlSpring toControlSpring;
	public BonusStar toBonusStar;

	Side HowBonusStarButtonShow;

	public float MaxSpeedRaketka;
	float CurSpeedRaketka;

	ScreenSize CurScreenSize;

	public Rect[] ControlRectsScreen0;
	public Rect[] ControlRectsScreen1;
	Rect[] ControlRectsFinal;

	public float Accel;
	float CurAccel;

	public float AntiForce;

	Side DirectionMove;

	public bool InvertControl;
	public bool SwitchAIControl;
	bool AIControl;

	public bool AccelControl;

	bool WaitForAutoControlOff;

	float TimerTime;

	bool buttPush;
	
	public bool TwoPlayerGame;

	GUIButtonTouch toGUIButtonTouch;

	/// <summary>
	/// Seconds the paddle has kept the same non-centre direction. It resets to 0, and SaveSide is
	/// updated, whenever the direction changes or is centre.
	/// </summary>
	float TimeMoveRacketka;
	Side SaveSide;

	CallBackRoketkaBody[] toCallBackRoketkaBody;

	// Use this for initialization
	void Start () {
		CurScreenSize = MainMenu.NumScreenSize;
		
		toGUIButtonTouch = GameObject.Find("RootScripts").GetComponent<GUIButtonTouch>();

		toCallBackRoketkaBody = GetComponentsInChildren<CallBackRoketkaBody>();

		if(!SwitchAIControl){
			toBonusStar.SetControlRects(ControlRectsFinal);
		}

		Input.multiTouchEnabled = true;

		if(!TwoPlayerGame) {
			AccelControl = MainMenu.AccelState;
		} else {
			AccelControl = false;
		}

	}
	
	// Update is called once per frame
	void Update () {
		
		if(CurScreenSize == ScreenSize.NexusOne) {
			ControlRectsFinal = ControlRectsScreen0;
		} else {
			ControlRectsFinal = ControlRectsScreen1;
		}

		if(!SwitchAIControl){

			toBonusStar.SetControlRects(ControlRectsFinal);
		}


		TimerTime -= Time.deltaTime;

		if(TimerTime < 0f) {
			TimerTime = 0f;
		}


		toControlSpring.directionMove = (int)DirectionMove;

		// Normal player control hands the paddle to the AI while the bonus star is active.
		// Inverted or AI-switched paddles take SwitchAIControl directly.
		if(!InvertControl && !SwitchAIControl) {
			AIControl = toBonusStar.BonusActivated();
		} else {
			AIControl = SwitchAIControl;
		}

		// E.g. holding Left for 30 frames at 0.02 s each gives 0.6 s, and a switch to Right
		// restarts the count from 0.
		if(DirectionMove != Side.Center && SaveSide == DirectionMove) {
			TimeMoveRacketka += Time.deltaTime;
		} else {
			TimeMoveRacketka = 0f;
			SaveSide = DirectionMove;
		}
	}

	void OnGUI() {

		// Buttons and keys are read only while the ball reports state 0. Otherwise DirectionMove
		// keeps its last value.
		if(toBall.ShowGameState() == 0) {

			if(InvertControl && !AIControl && !AccelControl) {

				// The inverted layout mirrors the rect horizontally with Screen.width - x. A press
				// is ignored while the named body reports the exit collision.
				if((toGUIButtonTouch.DrawButtonTouchContinuous(new Rect(Screen.width - ControlRectsFinal[0].x, ControlRectsFinal[0].y, ControlRectsFinal[0].width, ControlRectsFinal[0].height), toButtonTexOff[0], toButtonTexOn[0]) && !toCallBackRoketkaBody[0].ExitColideLeft()) || 
				   (Input.GetKey(KeyCode.X) && !toCallBackRoketkaBody[0].ExitColideLeft())) {
					DirectionMove = Side.Right;

				} else {
					DirectionMove = Side.Center;
				}

				if((toGUIButtonTouch.DrawButtonTouchContinuous(new Rect(ControlRectsFinal[1].x, ControlRectsFinal[1].y, ControlRectsFinal[1].width, ControlRectsFinal[1].height), toButtonTexOff[1], toButtonTexOn[1]) && !toCallBackRoketkaBody[1].ExitColideRight()) || 
				   (Input.GetKey(KeyCode.Z) && !toCallBackRoketkaBody[1].ExitColideRight())) {
					DirectionMove = Side.Left;
				}
			}

	//		Player control /////////////////////////////
			if(!InvertControl && !AIControl && !AccelControl) {
				// Rect y is measured up from the bottom of the screen, so it is flipped into GUI
				// coordinates here.
				Rect BufRect = new Rect(ControlRectsFinal[0].x, Screen.height - ControlRectsFinal[0].y, ControlRectsFinal[0].width, ControlRectsFinal[0].height);
				if((toGUIButtonTouch.DrawButtonTouchContinuous(BufRect, toButtonTexOff[0], toButtonTexOn[0]) && !toCallBackRoketkaBody[1].ExitColideLeft()) ||
				   (Input.GetKey(KeyCode.LeftArrow) && !toCallBackRoketkaBody[1].ExitColideLeft())) {
					DirectionMove = Side.Left;
					toBonusStar.SetLastDirection(DirectionMove);
					toBonusStar.SetClickToButton(Side.Left);
				}else {
					// Centre is set here, before the right-button test, so releasing everything
					// stops the paddle and pressing both sides gives Right.
					DirectionMove = Side.Center;
					toBonusStar.SetClickToButton(Side.Center);
				}
			}
			
			if(!InvertControl && !AIControl && !AccelControl) {
				if((toGUIButtonTouch.DrawButtonTouchContinuous(new Rect(Screen.width - ControlRectsFinal[1].x, Screen.height - ControlRectsFinal[1].y, ControlRectsFinal[1].width, ControlRectsFinal[1].height), toButtonTexOff[1], toButtonTexOn[1]) && !toCallBackRoketkaBody[0].ExitColideRight()) || 
				   (Input.GetKey(KeyCode.RightArrow) && !toCallBackRoketkaBody[0].ExitColideRight())) {
					DirectionMove = Side.Right;
					toBonusStar.SetLastDirection(DirectionMove);
					toBonusStar.SetClickToButton(Side.Right);
				}
			}

			// With accelerometer control, only the right-hand bonus button is drawn, and only
			// while the player holds a bonus.
			if(!InvertControl && !AIControl && AccelControl) {
				toBonusStar.SetLastDirection(Side.Right);
				if(toBonusStar.PlayerGiveBonus()) {
					if(toGUIButtonTouch.DrawButtonTouchContinuous(new Rect(Screen.width - ControlRectsFinal[1].x, Screen.height - ControlRectsFinal[1].y, ControlRectsFinal[1].width, ControlRectsFinal[1].height), toButtonTexOff[2], toButtonTexOn[2])) {
						toBonusStar.SetClickToButton(Side.Right);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// AI input is ignored unless AIControl, recomputed each Update, is true.
	/// </summary>
	public void InputAIControl(Side _DirMove) {
		if(AIControl) {
			DirectionMove = _DirMove;
		}
	}

	/// <summary>
	/// Accelerometer input applies only when the AI is not in control.
	/// </summary>
	public void InputAccelControl(Side _DirMove) {
		if(!AIControl && AccelControl) {
			DirectionMove = _DirMove;
		}
	}
	public void ResetDirection() {
		DirectionMove = Side.Center;
	}

	public Side OutDirMove() {
		return DirectionMove;
	}

	public float GetMovedTime() {
		return TimeMoveRacketka;
	}
	
	
}
