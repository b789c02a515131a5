/*
 * Sets the material's _blurSizeXY shader property to 10 when the object starts.
 */
using UnityEngine;

public class BlurControl : MonoBehaviour {
	
	float value = 0f;
	void Start()
	{
		value=10f;
		transform.GetComponent<Renderer>().material.SetFloat("_blurSizeXY", value);
	}
	
}
