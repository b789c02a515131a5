/*
 * Plays a scene transition: YieldChangeScene spawns a base and a 14 by 7 grid of cube prefabs
 * spaced by the cube's scale, then waits three seconds, loads the named scene and removes the
 * base. The static isChanging flag makes any call made during a transition do nothing.
 */
using UnityEngine;
using System.Collections;

public class GeneralSceneChange : MonoBehaviour {	

	public static bool isChanging = false;
	public static int AwardStart;

	public static void RemoveBlock() {
		Destroy (GameObject.Find ("SceneBase(Clone)"));
	}

	public static IEnumerator YieldChangeScene (string scenename){
		if (!isChanging) {
			isChanging = true;
			Instantiate (Resources.Load ("00 General/Prefabs/SceneBase"));
			GameObject Prefab = (Resources.Load ("00 General/Prefabs/SceneCubes") as GameObject);
			for (int i = -2; i < 12; i++) {
				for (int j = 0; j < 7; j++) {
					Instantiate (Prefab, new Vector3 (Prefab.transform.position.x + i * Prefab.transform.localScale.x, Prefab.transform.position.y + j * Prefab.transform.localScale.y, Prefab.transform.position.z), Prefab.transform.rotation);
				}
			}
			yield return new WaitForSeconds (3f);
			Application.LoadLevel (scenename);
			Destroy (GameObject.Find ("SceneBase(Clone)"));
			isChanging = false;
		}
	}
}
