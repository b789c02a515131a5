/*
 * Runs the title menu. It locks the screen to landscape and raycasts each tap. Taps on the map,
 * album or award icons start a scene transition, and taps on the social and booking icons open an
 * external page.
 */
using UnityEngine;

public class TitleInitiate : MonoBehaviour {

	string FacebookURL = "https://www.facebook.com/examplebistro";
	string InstagramURL = "https://www.instagram.com/examplebistro/";
	string BookingURL = "http://www.opentable.com/r/example-bistro-reservations";

	void Start () {
		// Turning off portrait autorotation before forcing LandscapeLeft keeps the device from
		// rotating back into portrait.
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.orientation = ScreenOrientation.LandscapeLeft;
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit)) {
				GameObject hitObject = GameObject.Find(hit.transform.gameObject.name);
			
				Debug.Log ("Touched " + hitObject.name);
			
				if (hitObject.name=="Map Icon") {
					StartCoroutine (GeneralSceneChange.YieldChangeScene("Map Scene"));
				} else if (hitObject.name=="Facebook Icon") {
					Application.OpenURL (FacebookURL);
				} else if (hitObject.name=="Instagram Icon") {
					Application.OpenURL (InstagramURL);
				} else if (hitObject.name=="Menu Icon") {
					StartCoroutine (GeneralSceneChange.YieldChangeScene("Album Scene"));
				} else if (hitObject.name=="Award Icon") {
					StartCoroutine (GeneralSceneChange.YieldChangeScene("Award Scene"));
				} else if (hitObject.name=="Booking Icon") {
					Application.OpenURL (BookingURL);
				}
			}
		} else if (Input.GetKeyDown (KeyCode.Escape)) {
			// Escape on this screen ends the application by killing its own process instead of
			// loading another scene.
			System.Diagnostics.Process.GetCurrentProcess().Kill();
		}
	}
}
