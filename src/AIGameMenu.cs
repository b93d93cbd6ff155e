using UnityEngine;

/// <summary>
/// The values -1, 0 and 1 are compared directly in other scripts.
/// </summary>
public enum DifLevel
{
	Easy = -1,
	Normal = 0,
	Hard = 1
}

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
