using UnityEngine;

public class StarsMove : MonoBehaviour 
{
	//vars
	public int dirrotate;
	
	void Start () 
	{
	}
	
	void Update () 
	{
		//timescale check
		//in menu - animation
		if (Time.timeScale == 1.0f)
		{
			//rotate star
			transform.Rotate(new Vector3 (0, Mathf.Sin(Time.time * 3.0f) * dirrotate, 0));
		}
	}
}
