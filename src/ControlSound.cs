/*
 * Plays menu or game music on the attached AudioSource, and plays it only while
 * MainMenu.SoundMusic is false. The menu plays clip 0 and then loops clip 1. The game starts a
 * random clip whenever none is playing.
 */
using UnityEngine;

public class ControlSound : MonoBehaviour {

	public bool isGame;
	bool ChangeSong;

	public AudioClip[] toClips = new AudioClip[2];


	public int random;

	// Use this for initialization
	void Start () {
		if(!isGame && !MainMenu.SoundMusic) {
			GetComponent<AudioSource>().clip = toClips[0];
			GetComponent<AudioSource>().Play();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		if(!isGame) {

			// ChangeSong makes this switch happen once: when clip 0 stops, clip 1 is set to loop.
			if(!ChangeSong && !GetComponent<AudioSource>().isPlaying) {
				ChangeSong = true;
				GetComponent<AudioSource>().loop = true;
				GetComponent<AudioSource>().clip = toClips[1];
				GetComponent<AudioSource>().Play();
			}
		}

		if(!isGame) {
			if(!MainMenu.SoundMusic) {
				GetComponent<AudioSource>().mute = false;
			} else {
				GetComponent<AudioSource>().mute = true;
			}
		}




		if(isGame && !MainMenu.SoundMusic) {
			if(!GetComponent<AudioSource>().isPlaying) {
				// Integer Random.Range excludes its upper bound, so this picks clip 0 or 1.
				random = Random.Range(0, 2);
				GetComponent<AudioSource>().loop = true;
				GetComponent<AudioSource>().clip = toClips[random];
				GetComponent<AudioSource>().Play();
			}
		}
	}
}
