using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A yes/no dialog. The scripts Instantiate it from their messageBox field and fill it with Show.
/// </summary>
public class MessageBox : MonoBehaviour {
	public event Action OnButtonYesClicked;

	public void Show (string title, string message, string yes, string no) {
		transform.Find ("txt_title").GetComponent<Text> ().text = title;
		transform.Find ("txt_message").GetComponent<Text> ().text = message;
		transform.Find ("btn_yes").GetComponentInChildren<Text> ().text = yes;
		transform.Find ("btn_no").GetComponentInChildren<Text> ().text = no;
		gameObject.SetActive (true);
	}

	public void SetButtonYesRedColored () {
		transform.Find ("btn_yes").GetComponent<Image> ().color = Color.red;
	}

	/// <summary>
	/// Event fired by the yes button.
	/// </summary>
	public void ButtonYes () {
		if (OnButtonYesClicked != null) {
			OnButtonYesClicked ();
		}
		Destroy (gameObject);
	}

	/// <summary>
	/// Event fired by the no button.
	/// </summary>
	public void ButtonNo () {
		Destroy (gameObject);
	}
}
