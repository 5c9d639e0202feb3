/*
 * Plays the transition before a mission. It picks one of three plane sprites at random and waits
 * for the plane animation to leave its state. It then hides the titles and loads the game scene,
 * while a parallel timer asks for an interstitial ad after 5 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Interlude : MonoBehaviour {
	public GameObject obj_plane;
	public GameObject obj_title;
	public GameObject obj_subtitle;
	
	/// <summary>
	/// Init the interlude scene.
	/// </summary>
	void Start() {
		var subtextTitle = GameObject.Find ("Text Subtitle");
		subtextTitle.GetComponent<Text> ().text = Language.GetString("menu_subtitle").ToUpper();

		// The integer overload excludes the upper bound, so the result is 1, 2 or 3; a 1 keeps the
		// sprite already set on the image.
		switch (Random.Range (1, 4)) {
		case 2: obj_plane.GetComponent<Image>().sprite = Resources.Load<Sprite>("plane2"); break;
		case 3: obj_plane.GetComponent<Image>().sprite = Resources.Load<Sprite>("plane3");break;
		}
		
		StartCoroutine (ShowPlaneAnimation ());
		StartCoroutine (ShowInterstitialAd ());
	}
	
	IEnumerator ShowPlaneAnimation() {
		yield return new WaitForSeconds (1);
		// The state is polled every quarter second, so the scene change can lag the animation's
		// end by up to 0.25 seconds plus the final 1-second pause.
		while (obj_plane.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Base Layer.plane")) {
			yield return new WaitForSeconds (0.25f);
		}
		obj_title.SetActive(false);
		obj_subtitle.SetActive(false);
		yield return new WaitForSeconds (1);
		SceneManager.LoadScene("game");
	}

	IEnumerator ShowInterstitialAd() {
		yield return new WaitForSeconds (5);		
		AdEngine.ShowInterstitialAd (false);
	}
}
