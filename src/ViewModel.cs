/*
 * Handles the sign-in button. Button_Click stores or clears the remember-me choice in PlayerPrefs,
 * registers this object as the shared instance and starts GetScores. GetScores downloads the
 * records and hands them to Scrolllist.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ViewModel : MonoBehaviour
{
	public string Name;
	public string PIN;
	private static ViewModel instance;
	
	public string[] onlineDatabase;
	private string displayscoreURL = "rewards.example/display.php";
	
	public void Button_Click ()
	{
		GameObject NameIF = GameObject.Find ("Name InputField");
		GameObject PINIF = GameObject.Find ("PIN InputField");
		GameObject LoadingText = GameObject.Find ("Loading Text");
		GameObject Toggle = GameObject.Find ("Toggle");

		if (Toggle.GetComponent<Toggle> ().isOn) {
						PlayerPrefs.SetString ("Name", NameIF.GetComponent<InputField> ().text);
						PlayerPrefs.SetString ("PIN", PINIF.GetComponent<InputField> ().text);
						PlayerPrefs.SetString ("isToggleOn", "On");
				}else {
						PlayerPrefs.SetString ("isToggleOn", "Off");
				}
						
				PlayerPrefs.Save ();
		LoadingText.GetComponent<Text> ().text = "Loading ...";
		
		// The singleton is set on the first click, not in Awake, so Instance stays null until
		// then.
		if (instance == null)
						instance = this;
				else if (instance != this) {
						Destroy (gameObject);
						return;
				}

		StartCoroutine (GetScores ());
	}

	public void Enter_Name (string newText)
	{
		Name = newText; 
	}

	public void Enter_PIN (string newPIN)
	{
		PIN = newPIN;
	}
	
	
	public static ViewModel Instance {
			get { return instance; }
	}

		
	IEnumerator GetScores ()
	{
				Scrolllist.Instance.loading = true;
		
				WWW hs_get = new WWW ("http://" + displayscoreURL);
				yield return hs_get;

				// On a network error the message is shown and the coroutine stops, leaving
				// Scrolllist.loading true; otherwise the text is split on semicolons into the flat
				// record array.
				if (hs_get.error != null) {
						GameObject.Find ("Loading Text").GetComponent<Text> ().text = "The server can't be reached.\nPlease try to sign in again.";
						yield break;
				} else {
						onlineDatabase = hs_get.text.Split (';');
				}
		
				Scrolllist.Instance.loading = false;
				Scrolllist.Instance.getScrollEntrys ();		
	}

}
