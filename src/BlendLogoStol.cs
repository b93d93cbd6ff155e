/*
 * Raises the material's _Blend from 0 to 1 over 100 seconds.
 */
using UnityEngine;

public class BlendLogoStol : MonoBehaviour {

	float	FirstTime;
	

	void Start ()
	{
		FirstTime = Time.time;
	}

	void Update ()
	{
		renderer.material.SetFloat("_Blend", Mathf.Clamp((Time.time - FirstTime) / 100.0f, 0, 1));
	}
}
