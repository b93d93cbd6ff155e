using UnityEngine;
using System.Collections;

public class LoadScreen : MonoBehaviour {

	public GameObject toRootBall;

	// Use this for initialization
	IEnumerator Start () {
		// Loads scene 01 in the background while Update keeps the ball spinning.
		yield return Application.LoadLevelAsync("01");
		
	}
	
	// Update is called once per frame
	void Update () {
		// Turns 100 degrees per second about Y, whatever the frame rate.
		toRootBall.transform.Rotate(new Vector3(0f, 100f * Time.deltaTime, 0f));
	}
}
