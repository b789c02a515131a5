/*
 * Runs a swipeable photo album. Update turns a horizontal drag of more than 20 pixels into the
 * FlipLeft or FlipRight coroutine. A tap on a Pictures object opens that picture full screen from
 * Canvas and EventSystem prefabs, and the Cancel object or Escape closes it again. PageOnRight is
 * shared by both flips and counts the pages already turned. isAnimating blocks a new flip until
 * the current one ends, and isExpandedPicture blocks flips while a picture is open.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AlbumInitiate : MonoBehaviour {

	float ScreenHeight;
	float ScreenWidth;
	
	float Angle;
	/// <summary>
	/// Number of pages turned to the left, from 0 to TotalPages; it picks which "Page i" the next
	/// flip moves.
	/// </summary>
	float PageOnRight = 0;
	float FlipActionTime = 1f; //the filp action time in second
	float TotalPages = 0;

	bool isAnimating = false;
	bool isExpandedPicture = false;

	GameObject Cancel;
	GameObject ScrollView;
	GameObject ScrollImage;
	
	Vector2 startPos;
	Vector2 endPos;
		
	// Use this for initialization
	void Start () {
		// Orthographic size is half the view height, and the width follows the screen aspect, e.g.
		// size 5 on a 1920x1080 screen gives 10 by about 17.8 units.
		ScreenHeight = 2f * GameObject.Find ("Main Camera").GetComponent<Camera> ().orthographicSize;
		ScreenWidth = ScreenHeight * Screen.width / Screen.height;

		//getting the total pages
		GameObject[] obj = GameObject.FindGameObjectsWithTag ("BackPages");
		foreach (GameObject page in obj) {
			page.transform.Rotate(new Vector3(0, 180, 0));
			TotalPages++;
		}
	
		Cancel = GameObject.Find ("Cancel");
		ChangeAlpha (Cancel, 0);
		
	}

	/// <summary>
	/// Alpha 0 also disables the BoxCollider so taps pass through it, alpha 1 re-enables it, and
	/// any other value leaves the collider unchanged.
	/// </summary>
	void ChangeAlpha(GameObject temp, float alpha) {
		var tC = temp.GetComponent<Renderer>().material.color;
		var color = new Color(tC.r, tC.g, tC.b, alpha);
		temp.GetComponent<Renderer>().material.SetColor("_Color", color);
		if (alpha == 0) {
			temp.GetComponent<BoxCollider>().enabled = false; 
		} else if (alpha == 1) {
			temp.GetComponent<BoxCollider>().enabled = true;
		}
	}

	// Update is called once per frame
	void Update () {
				
		if (Input.GetMouseButtonDown(0)) {
			startPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		} else if(Input.GetMouseButtonUp(0)) {
			endPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			// A leftward drag over 20 pixels turns forward unless every page is already turned,
			// and the mirrored test turns back unless none is; shorter drags count as taps.
			if (startPos.x > endPos.x && (startPos.x - endPos.x) > 20 && !isAnimating && !isExpandedPicture && PageOnRight != TotalPages) {
				StartCoroutine ("FlipLeft");				
			} else if (startPos.x < endPos.x && (startPos.x - endPos.x) < (-20) && !isAnimating && !isExpandedPicture && PageOnRight != 0) {
				StartCoroutine ("FlipRight");
			} else {
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit)) {
					GameObject hitObject = GameObject.Find(hit.transform.gameObject.name);
					if (hitObject.tag == "Pictures") {
						isExpandedPicture = true;
						Instantiate(Resources.Load("12 Album Scene/Prefabs/Canvas"));
						Instantiate(Resources.Load("12 Album Scene/Prefabs/EventSystem"));
						ScrollView = GameObject.Find("ScrollView");
						ScrollImage = GameObject.Find("ScrollImage");
						ScrollImage.GetComponent<Image>().overrideSprite = hitObject.GetComponent<SpriteRenderer>().sprite;
						ScrollView.GetComponent<RectTransform>().sizeDelta = new Vector2(ScreenWidth, ScreenHeight);
						ScrollView.transform.localScale = new Vector2(1f, 1f);
						// The height keeps the sprite's aspect ratio at full screen width, e.g.
						// width 10 and a 4 by 6 sprite give 15; the next line lowers the image by
						// that height divided by 3.65.
						ScrollImage.GetComponent<RectTransform>().sizeDelta = new Vector2(ScreenWidth, ScreenWidth * hitObject.GetComponent<SpriteRenderer>().sprite.bounds.size.y/hitObject.GetComponent<SpriteRenderer>().sprite.bounds.size.x);
						ScrollImage.transform.localScale = new Vector2(1f, 1f);
						ScrollImage.transform.localPosition = new Vector2(0f, ScreenWidth * hitObject.GetComponent<SpriteRenderer>().sprite.bounds.size.y/hitObject.GetComponent<SpriteRenderer>().sprite.bounds.size.x/-3.65f);
						ChangeAlpha(Cancel, 1);
					
					} else if (hitObject.name == "Cancel") {
						ChangeAlpha(Cancel, 0);
						Destroy(GameObject.Find ("Full Screen Picture Bundle(Clone)"));
						Destroy(GameObject.Find ("Canvas(Clone)"));
						Destroy(GameObject.Find ("EventSystem(Clone)"));
						isExpandedPicture = false;					
					}				
				}

			}
		}
		
		// Escape closes an open picture first and returns to the title scene only when none is
		// open.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (isExpandedPicture) {
				ChangeAlpha(Cancel, 0);
				Destroy(GameObject.Find ("Full Screen Picture Bundle(Clone)"));
				Destroy(GameObject.Find ("Canvas(Clone)"));
				Destroy(GameObject.Find ("EventSystem(Clone)"));
				isExpandedPicture = false;	
			} else {
				StartCoroutine(GeneralSceneChange.YieldChangeScene("Title Scene"));
			}
		}

	}
	
	/// <summary>
	/// Brings page PageOnRight to z 0, moves later pages 1 lower in z and earlier pages 1 higher,
	/// then turns it about the world Y axis at 180 degrees per FlipActionTime seconds.
	/// </summary>
	IEnumerator FlipLeft() {

		isAnimating = true;
		for (int i = 0; i < TotalPages; i++) {
			GameObject temp = GameObject.Find ("Page " + i);
			if (i > PageOnRight) {
				temp.transform.position = new Vector3 (temp.transform.position.x, temp.transform.position.y, temp.transform.position.z - 1);
			} else if (i < PageOnRight) {
				temp.transform.position = new Vector3 (temp.transform.position.x, temp.transform.position.y, temp.transform.position.z + 1f);
			}
		}
		GameObject Page = GameObject.Find ("Page " + PageOnRight);
		Page.transform.position = new Vector3 (Page.transform.position.x, Page.transform.position.y, 0f);
		PageOnRight++;

		// The loop ends once the angle passes 180, and turning by 180 minus it removes the
		// overshoot, e.g. 182 is turned by -2.
		while (Page.transform.localRotation.eulerAngles.y <= 180f) {
			Angle = 180f * Time.deltaTime / FlipActionTime;
			Page.transform.RotateAround(Vector3.zero, Vector3.up, Angle);
			yield return null;
		}
		
		Page.transform.RotateAround (Vector3.zero, Vector3.up, 180f - Page.transform.localRotation.eulerAngles.y);
		isAnimating = false;
	}
	 
	IEnumerator FlipRight() {
		
		isAnimating = true;
		for (int i = 0; i < TotalPages; i++) {
			GameObject temp = GameObject.Find ("Page " + i);
			if (i >= PageOnRight) {
				temp.transform.position = new Vector3 (temp.transform.position.x, temp.transform.position.y, temp.transform.position.z + 1);
			} else if (i < PageOnRight) {
				temp.transform.position = new Vector3 (temp.transform.position.x, temp.transform.position.y, temp.transform.position.z - 1f);
			}
		}
		PageOnRight--;
		GameObject Page = GameObject.Find ("Page " + PageOnRight);
		Page.transform.position = new Vector3 (Page.transform.position.x, Page.transform.position.y, 0f);
		
		// The angle falls from 180 and wraps to near 360, which ends the loop; turning by 360
		// minus it snaps the page to 0, e.g. 358 is turned by 2.
		while (Page.transform.localRotation.eulerAngles.y <= 180f) {
			Angle = -180f * Time.deltaTime / FlipActionTime;
			Page.transform.RotateAround(Vector3.zero, Vector3.up, Angle);
			yield return null;
		}
		Page.transform.RotateAround(Vector3.zero, Vector3.up, 360 - Page.transform.localRotation.eulerAngles.y);
		isAnimating = false;
	}
}
