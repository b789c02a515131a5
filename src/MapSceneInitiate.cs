/*
 * Opens a map link when the GPS icon is tapped and a phone dial link when the phone text is
 * tapped, both through Application.OpenURL. Escape returns to the title scene.
 */
using UnityEngine;

public class MapSceneInitiate : MonoBehaviour {
	
	string MapURL = "https://www.google.ca/maps/place/Example+Bistro/@0.0,0.0,15z";
	string PhoneURL = "tel://5550100";
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit)) {
				GameObject hitObject = GameObject.Find(hit.transform.gameObject.name);
				if (hitObject.name=="GPS Icon") {
					Application.OpenURL (MapURL);
				} else if (hitObject.name=="Phone Text") {
					Application.OpenURL (PhoneURL);
				}
			}
		}
		
		if (Input.GetKeyDown (KeyCode.Escape)) {
			StartCoroutine(GeneralSceneChange.YieldChangeScene("Title Scene"));
		}
	}

}
