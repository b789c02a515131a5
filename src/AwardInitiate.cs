/*
 * Sets up the rewards sign-in screen. It restores the remember-me toggle from PlayerPrefs and,
 * when the toggle is on, fills in the saved name and PIN. Escape returns to the title scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class AwardInitiate : MonoBehaviour
{
		GameObject PointsSprite;
		GameObject NameIF;
		GameObject PINIF;
		GameObject Toggle;
		GameObject LoadingText;
	
		void Start ()
		{
				Debug.Log ("Starting Number is " + GeneralSceneChange.AwardStart);
				// Reloads this scene until the static counter reaches 2, so Start runs again on
				// each reload.
				if (GeneralSceneChange.AwardStart < 2) {
						Application.LoadLevel ("Award Scene");
						GeneralSceneChange.AwardStart++;
				}
						
				PointsSprite = GameObject.Find ("Points Sprite");
				NameIF = GameObject.Find ("Name InputField");
				PINIF = GameObject.Find ("PIN InputField");
				Toggle = GameObject.Find ("Toggle");
				LoadingText = GameObject.Find ("Loading Text");

				// Moves the points sprite 10 units right; a successful sign-in in Scrolllist moves
				// it back by the same 10.
				PointsSprite.transform.position = new Vector2 (PointsSprite.transform.position.x + 10f, PointsSprite.transform.position.y);
				if (PlayerPrefs.GetString ("isToggleOn") == "On") {
						Toggle.GetComponent<Toggle> ().isOn = true;
				} else {
						Toggle.GetComponent<Toggle> ().isOn = false;
				}
						
				if (Toggle.GetComponent<Toggle> ().isOn) {
						NameIF.GetComponent<InputField> ().text = PlayerPrefs.GetString ("Name");
						PINIF.GetComponent<InputField> ().text = PlayerPrefs.GetString ("PIN");
						Toggle.GetComponent<Toggle> ().isOn = true;
				} else {
						PlayerPrefs.SetString ("isToggleOn", "Off");
				}
				LoadingText.GetComponent<Text>().text = "Please Sign In";
		}
	
		void Update ()
		{
				if (Input.GetKeyDown (KeyCode.Escape)) {
						StartCoroutine (GeneralSceneChange.YieldChangeScene ("Title Scene"));
				}
		}
}
