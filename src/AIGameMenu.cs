/*
 * Exposes a menu rectangle and texture; its Unity callbacks are empty.
 */
using UnityEngine;

public class AIGameMenu : MonoBehaviour {
	
	public Rect	MenuRect;
	public Texture2D MenuTex;
	

	void Start ()
	{
	}

	void Update ()
	{
	}
	
	void OnGUI()
	{
	}
}
