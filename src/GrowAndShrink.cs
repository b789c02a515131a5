/*
 * Makes an object pulse between 1 - ScaleABS and 1 + ScaleABS of its starting scale. It begins at
 * a random scale and direction so that several copies fall out of step.
 */
using UnityEngine;

public class GrowAndShrink : MonoBehaviour {

	float ActionTime = 2f;
	float ScaleABS = 0.1f;	//The range of scale up and down is twice of ScaleABS

	float StartScale;
	float DefaultScaleX;
	float DefaultScaleY;
	float ScaleIncX;
	float ScaleIncY;
	bool isExpanding;

	void Start () {
		DefaultScaleX = transform.localScale.x;
		DefaultScaleY = transform.localScale.y;
		StartScale = Random.Range(1 - ScaleABS, 1 + ScaleABS);
		if (Random.Range (0f, 1f) <= 0.5) {
			isExpanding = true;
		} else {
			isExpanding = false;
		}
		transform.localScale = new Vector2 (DefaultScaleX * StartScale, DefaultScaleY * StartScale);
	}

	// Update is called once per frame
	void Update () {
		
		// Each step spreads the full 2*ScaleABS range over ActionTime seconds, e.g. a default
		// scale of 1 grows by 0.2 per 2 s, or 0.1 per second.
		ScaleIncX = (DefaultScaleX * 2 * ScaleABS) / (ActionTime / Time.deltaTime);
		ScaleIncY = (DefaultScaleY * 2 * ScaleABS) / (ActionTime / Time.deltaTime);
		
		if (isExpanding) {
			transform.localScale = new Vector2 (transform.localScale.x + ScaleIncX, transform.localScale.y + ScaleIncY);
		} else {
			transform.localScale = new Vector2 (transform.localScale.x - ScaleIncX, transform.localScale.y - ScaleIncY);
		}
		
		// Only the X scale is tested, and crossing either bound reverses the direction.
		if (transform.localScale.x > DefaultScaleX * (1 + ScaleABS)) {
			isExpanding = false;
		} else if (transform.localScale.x < DefaultScaleX * (1 - ScaleABS)) {
			isExpanding = true;
		}
	}
}
