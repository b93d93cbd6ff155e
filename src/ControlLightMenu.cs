using UnityEngine;

public class ControlLightMenu : MonoBehaviour {

	public Vector3 SpeedRotate;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Applies a per-frame rotation that oscillates with time, so the light sways rather than
		// spinning.
		transform.Rotate(new Vector3(Mathf.Sin(SpeedRotate.x * Time.time), Mathf.Sin(SpeedRotate.y * Time.time), Mathf.Sin(SpeedRotate.z * Time.time)));
	}
}
