/*
 * Provides touch buttons drawn with GUI.DrawTexture. Update samples input once per frame into
 * flags, and the draw methods, called from other scripts' OnGUI, test those flags and draw an on
 * or off texture. The continuous button reports true while any active touch lies inside it. The
 * single button and the toggle react to the mouse-button release instead. Input y is flipped with
 * Screen.height because touch and mouse positions count from the bottom, while GUI rects count
 * from the top.
 */
using UnityEngine;

public class GUIButtonTouch : MonoBehaviour {

	bool PressedButton;
	bool TochedButtonUp;
	bool TochedButtonDown;
	
	// Use this for initialization
	void Start () {
	}
	
	void Update () {

		if (Input.touchCount > 0) {
			PressedButton = true;
		} else {
			PressedButton = false;
		}

		TochedButtonUp = Input.GetMouseButtonUp(0);

		TochedButtonDown = Input.GetMouseButton(0);
	}

	public bool DrawButtonTouchContinuous(Rect _ButtonRect, Texture2D _ImageOff, Texture2D _ImageOn) {
		bool ReturnValue = false;


		if(PressedButton) {
			for(int i=0; i<Input.touchCount; i++) {
				if(Input.GetTouch(i).position.x >= _ButtonRect.x) {
					if(Input.GetTouch(i).position.x <= _ButtonRect.x + _ButtonRect.width) {
						// E.g. on an 800-pixel-high screen, a touch at y = 700 becomes GUI y = 100
						// and is tested against the rect's top and bottom, edges included.
						if(Screen.height - Input.GetTouch(i).position.y >= _ButtonRect.y) {
							if(Screen.height - Input.GetTouch(i).position.y <= _ButtonRect.y + _ButtonRect.height) {
								ReturnValue = true;
							}
						}
					}
				}
			}
		} 
		
		
		if(ReturnValue) {
			GUI.DrawTexture(_ButtonRect, _ImageOn, ScaleMode.StretchToFill, true);
		} else {
			GUI.DrawTexture(_ButtonRect, _ImageOff, ScaleMode.StretchToFill, true);
		}
		
		
		return ReturnValue;
	}




	public bool DrawButtonTouchSingle(Rect _ButtonRect, Texture2D _ImageOff, Texture2D _ImageOn) {
		bool ReturnValue = false;
		bool ButtonToched = false;

		if(TochedButtonUp) {
			if(Input.mousePosition.x >= _ButtonRect.x) {
				if(Input.mousePosition.x <= _ButtonRect.x + _ButtonRect.width) {
					if(Screen.height - Input.mousePosition.y >= _ButtonRect.y) {
						if(Screen.height - Input.mousePosition.y <= _ButtonRect.y + _ButtonRect.height) {
							ReturnValue = true;
							// Clearing the flag stops a later button, or a later OnGUI pass, from reacting
							// to the same release within this frame.
							TochedButtonUp = false;
						}
					}
				}
			}
		} 

		// The pressed look uses the held state, separate from the release test, so a button can
		// look pressed without firing if the pointer leaves before release.
		if(TochedButtonDown) {
			if(Input.mousePosition.x >= _ButtonRect.x) {
				if(Input.mousePosition.x <= _ButtonRect.x + _ButtonRect.width) {
					if(Screen.height - Input.mousePosition.y >= _ButtonRect.y) {
						if(Screen.height - Input.mousePosition.y <= _ButtonRect.y + _ButtonRect.height) {
							ButtonToched = true;
						}
					}
				}
			}
		} 


		if(ButtonToched) {
			Rect BackMoveOff = _ButtonRect;
			// While held, the on texture is drawn 2 pixels lower to look pressed.
			BackMoveOff.y += 2f;
			GUI.DrawTexture(BackMoveOff, _ImageOn, ScaleMode.StretchToFill, true);
		} else {
			GUI.DrawTexture(_ButtonRect, _ImageOff, ScaleMode.StretchToFill, true);
		}

	
		return ReturnValue;
	}
	
	/// <summary>
	/// Returns the flipped value when released over the rect, and the passed value otherwise, so
	/// callers assign the result back to their flag.
	/// </summary>
	public bool DrawToggleTouchSingle(Rect _ButtonRect, Texture2D _ImageTrue, Texture2D _ImageFalse, bool _Toggle) {
		bool ReturnValue = false;
		
		
		// Drawn before the release test, so the frame of a click still shows the old state.
		if(_Toggle) {
			GUI.DrawTexture(_ButtonRect, _ImageTrue, ScaleMode.StretchToFill, true);
		} else {
			GUI.DrawTexture(_ButtonRect, _ImageFalse, ScaleMode.StretchToFill, true);
		}
		
		if(TochedButtonUp) {
			if(Input.mousePosition.x >= _ButtonRect.x) {
				if(Input.mousePosition.x <= _ButtonRect.x + _ButtonRect.width) {
					if(Screen.height - Input.mousePosition.y >= _ButtonRect.y) {
						if(Screen.height - Input.mousePosition.y <= _ButtonRect.y + _ButtonRect.height) {
							ReturnValue = true;
							TochedButtonUp = false;
						}
					}
				}
			}
		} 

		
		if(ReturnValue) {
			return !_Toggle;
		} else {
			return _Toggle;
		}
		
		
	}

}
