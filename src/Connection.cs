using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Connection scene: asks a new agent for a name, then gets a case from the server and goes on to
/// the fax.
/// </summary>
public class Connection : MonoBehaviour {
	/// <summary>
	/// The case server; after a failed request it stays on the secondary one.
	/// </summary>
	public static string url = StaticCommon.url;
	/// <summary>
	/// Rounds of the next case; EndGame raises it with each promotion and saves it.
	/// </summary>
	public static int rounds = 4;

	private Text txt_message;
	private InputField input_name;

	void Start () {
		rounds = PlayerPrefs.GetInt ("rounds", 4);
		txt_message = GameObject.Find ("txt_message").GetComponent<Text> ();
		input_name = GameObject.Find ("input_name").GetComponent<InputField> ();

		if (SaveDataEngine.GetAgentName () == string.Empty) {
			txt_message.text = Language.GetString ("agent_name_ask");
			GameObject.Find ("txt_btn_name").GetComponent<Text> ().text = Language.GetString ("continue").ToUpper ();
		} else {
			StartCase ();
		}
	}

	/// <summary>
	/// Event fired to save the typed agent name.
	/// </summary>
	public void SetName () {
		string agentName = input_name.text.Trim ();
		if (agentName != string.Empty) {
			SaveDataEngine.SetAgentName (agentName);
			StartCase ();
		}
	}

	private void StartCase () {
		input_name.gameObject.SetActive (false);
		GameObject.Find ("btn_name").SetActive (false);
		StartCoroutine (GetCase ());
	}

	/// <summary>
	/// Asks the server for a case of the current rounds in the current language, then resets the
	/// game values, which sets the deadline time_left hours after a new start.
	/// </summary>
	IEnumerator GetCase () {
		txt_message.text = Language.GetString ("loading").ToUpper ();

		WWWForm parameters = new WWWForm ();
		parameters.AddField ("start_mision", string.Empty);
		parameters.AddField ("rounds", rounds);
		parameters.AddField ("language", Language.GetLanguageCode ());
		WWW www = new WWW (url, parameters);
		yield return www;

		if (www.error != null) {
			url = StaticCommon.urlSecondary;
			www = new WWW (url, parameters);
			yield return www;

			if (www.error != null) {
				txt_message.text = Language.GetString ("connection_failed");
				yield break;
			}
		}

		Core.mision_retrieved = JsonUtility.FromJson<Core.mision> (www.text);
		Core.RestartGameValues ();
		SceneManager.LoadScene ("fax");
	}
}
