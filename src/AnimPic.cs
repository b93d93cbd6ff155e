/*
 * Swaps the material texture through Pic forward and back, SpeedChange seconds apart, each step
 * starting a new coroutine; four pictures run 0, 1, 2, 3, 3, 2, 1, 0, 1 and on.
 */
using UnityEngine;
using System.Collections;

public class AnimPic : MonoBehaviour {

	public	Texture2D[]	Pic;
	public	float		SpeedChange;
	
	int			i;
	int			dir;
	

	void Start ()
	{
		i = 0;
		dir = 1;
		
		StartCoroutine(AnimPictures());
	}

	IEnumerator AnimPictures()
    {
        renderer.material.mainTexture = Pic[i];
        yield return new WaitForSeconds(SpeedChange);

        i += dir;
        if (i >= Pic.GetLength(0))
        {
			dir = -1;
			i = Pic.GetLength(0) - 1;
        }
		if (i <= 0)
		{
			dir = 1;
			i = 0;
		}
        StartCoroutine(AnimPictures());
    }
	
	void Update ()
	{
	}
}
