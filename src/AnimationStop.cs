/*
 * Plays or stops this object's first or second AudioSource, and can deactivate the object.
 */
using UnityEngine;

public class AnimationStop : MonoBehaviour {

	void Start () {
	}

	void Update () {
	}

	public void PlaySound(){

		CheckSound (gameObject.GetComponents<AudioSource> () [0]);

	}

	public void StopSound(){

		gameObject.GetComponents<AudioSource> () [0].Stop ();

	}

	public void PlayFinalSound(){

		CheckSound (gameObject.GetComponents<AudioSource> () [1]);

	}

	public void Stop(){

		gameObject.SetActive (false);

	}

	void CheckSound(AudioSource streamtoplay){
		// Plays only when the "sounds" preference is nonzero; a missing key reads as 0, so sound
		// stays off until the preference is set.
		if (PlayerPrefs.GetInt ("sounds") != 0) {
			streamtoplay.Play ();
		}
	}

}
