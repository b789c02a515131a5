// The host: does the Unity engine's part for the scripts in src/. It builds each scene's objects in code
// (no scene or prefab files, blank art), runs the frames and plays the commands typed on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the game scripts without the Unity editor: Main and Start set up the engine and the
/// prefabs, and Run turns each input command into simulated touches, key presses and frames. Build
/// creates each scene's objects when the engine loads a level.
/// </summary>
public static class Program {

	/// <summary>
	/// Maps an object's name to what tapping it should do. This is for controls with no
	/// BoxCollider, which Physics.Raycast can't hit. Build clears it, so only the current scene's
	/// controls are in it.
	/// </summary>
	static Dictionary<string, Action> clicks = new Dictionary<string, Action> ();
	/// <summary>
	/// Maps an InputField's name to a setter made by Field. Build clears it in the same way as
	/// clicks.
	/// </summary>
	static Dictionary<string, Action<string>> fields = new Dictionary<string, Action<string>> ();

	/// <summary>
	/// Each line of standard input is one command, read until the input ends.
	/// </summary>
	public static void Main () {
		Start ();
		for (string line; (line = Console.ReadLine ()) != null;)
			Run (line);
	}

	/// <summary>
	/// build must be set before the first Frame, because that Frame ends by destroying the scene
	/// and calling build for "Title Scene". Resources.Add removes each prefab's whole tree from the
	/// scene, so the canvas and scroll entry appear only as Instantiate copies.
	/// </summary>
	public static void Start () {
		Application.build = Build;
		var canvas = Make ("Canvas");
		Make ("ScrollView").AddComponent<RectTransform> ().transform.SetParent (canvas.transform);
		var image = Make ("ScrollImage");
		image.AddComponent<Image> ();
		image.AddComponent<RectTransform> ().transform.SetParent (canvas.transform);
		Resources.Add ("12 Album Scene/Prefabs/Canvas", canvas);
		var entry = Make ("ScrollEntry");
		foreach (string name in new[] { "Date", "Spending", "Points" })
			Make (name).AddComponent<Text> ().transform.SetParent (entry.transform);
		Resources.Add ("ScrollEntry", entry);
		Application.LoadLevel ("Title Scene");
		Application.Frame ();
	}

	public static void Run (string line) {
		// Splitting at most once keeps names with spaces, such as "Award Icon", whole in rest.
		string[] words = line.Split (' ', 2);
		string rest = words.Length > 1 ? words [1] : "";
		switch (words [0]) {
		case "tap":
			var target = GameObject.Find (rest);
			if (target == null) {
				Console.WriteLine ("No " + rest);
				break;
			}
			// unit is pixels per world unit: 720 / (2 × 5) = 72. For Award Icon at (3.9, -2) the
			// tap lands at (3.9 × 72 + 640, -2 × 72 + 360) = (920.8, 216), which
			// Camera.ScreenPointToRay maps back while the camera sits at x = y = 0.
			float unit = Screen.height / (2 * Camera.main.orthographicSize);
			var point = new Vector3 (target.transform.position.x * unit + Screen.width / 2f, target.transform.position.y * unit + Screen.height / 2f, 0);
			Touch (point, point);
			// A registered action runs after the two touch frames.
			if (clicks.TryGetValue (rest, out var click))
				click ();
			break;
		case "swipe":
			// "left" drags from 3/4 of the width to 1/4, from 960 to 320 at 1280 wide; any other
			// word drags the opposite way. Both are at a tenth of the height.
			float from = rest == "left" ? 0.75f : 0.25f;
			Touch (new Vector3 (Screen.width * from, Screen.height / 10f, 0), new Vector3 (Screen.width * (1 - from), Screen.height / 10f, 0));
			break;
		case "back":
			Input.escape = true;
			Application.Frame ();
			break;
		case "wait":
			// seconds / deltaTime, rounded: "wait 3.1" gives 3.1 × 64 = 198.4, so 198 frames, and
			// "wait 0.1" gives 6. The invariant culture keeps "3.1" parsing the same in any
			// locale.
			for (int frames = (int)Math.Round (float.Parse (rest, CultureInfo.InvariantCulture) / Time.deltaTime); frames > 0; frames--)
				Application.Frame ();
			break;
		case "type":
			// "Name InputField = Alice" gives ["Name InputField", "Alice"]. A missing " = " or an
			// unknown name does nothing.
			string[] parts = rest.Split (" = ", 2);
			if (parts.Length == 2 && fields.TryGetValue (parts [0], out var enter))
				enter (parts [1]);
			break;
		case "show":
			foreach (var g in GameObject.scene)
				if (g.activeSelf) {
					var p = g.transform.position;
					// Text is tried first, then InputField. If the object has neither, TrimEnd
					// drops the trailing space, giving lines such as "Name InputField (0, 0, 0)
					// 0".
					string text = g.GetComponent<Text> ()?.text ?? g.GetComponent<InputField> ()?.text;
					Console.WriteLine (string.Create (CultureInfo.InvariantCulture, $"{g.name} ({p.x:0.##}, {p.y:0.##}, {p.z:0.##}) {g.transform.rotation.eulerAngles.y:0.#} {text}").TrimEnd ());
				}
			break;
		}
	}

	// a finger down at one point, up at another the next frame
	static void Touch (Vector3 down, Vector3 up) {
		// Each flag is seen by exactly one frame's Update, because Frame clears it at its end.
		Input.mousePosition = down;
		Input.mouseDown = true;
		Application.Frame ();
		Input.mousePosition = up;
		Input.mouseUp = true;
		Application.Frame ();
	}

	/// <summary>
	/// width and height go into localScale, which Physics.Raycast uses as the clickable box size.
	/// </summary>
	static GameObject Make (string name, float x = 0, float y = 0, float z = 0, float width = 1, float height = 1) {
		var gameObject = new GameObject (name);
		gameObject.transform.position = new Vector3 (x, y, z);
		gameObject.transform.localScale = new Vector3 (width, height, 1);
		return gameObject;
	}

	/// <summary>
	/// The field's text is set before enter runs, so show prints the typed value too.
	/// </summary>
	static void Field (string name, Action<string> enter) {
		var field = Make (name).AddComponent<InputField> ();
		fields [name] = text => {
			field.text = text;
			enter (text);
		};
	}

	/// <summary>
	/// Application.Frame calls this after destroying every scene object. The camera must be named
	/// "Main Camera" for Camera.main to find it.
	/// </summary>
	static void Build (string scene) {
		clicks.Clear ();
		fields.Clear ();
		var camera = Make ("Main Camera", 0, 0, -10);
		camera.AddComponent<Camera> ();
		switch (scene) {
		case "Title Scene":
			camera.AddComponent<TitleInitiate> ();
			string[] icons = { "Map Icon", "Facebook Icon", "Instagram Icon", "Menu Icon", "Award Icon", "Booking Icon" };
			for (int i = 0; i < icons.Length; i++) {
				// x = 2.6i - 6.5 gives -6.5, -3.9, -1.3, 1.3, 3.9 and 6.5, each 2 units wide at y
				// = -2.
				var icon = Make (icons [i], 2.6f * i - 6.5f, -2, 0, 2, 2);
				icon.AddComponent<BoxCollider> ();
				icon.AddComponent<GrowAndShrink> ();
			}
			// At z = 1 the background is behind the icons, and Raycast picks the lowest z, so a
			// tap on an icon hits the icon.
			var background = Make ("Background", 0, 0, 1, 18, 10);
			background.AddComponent<Renderer> ();
			background.AddComponent<BlurControl> ();
			break;
		case "Map Scene":
			camera.AddComponent<MapSceneInitiate> ();
			Make ("GPS Icon", -3, 0, 0, 2, 2).AddComponent<BoxCollider> ();
			Make ("Phone Text", 3, 0, 0, 4, 1).AddComponent<BoxCollider> ();
			break;
		case "Album Scene":
			camera.AddComponent<AlbumInitiate> ();
			// At z = -1, Cancel lies in front of every page.
			var cancel = Make ("Cancel", 8, 4.3f, -1);
			cancel.AddComponent<Renderer> ();
			cancel.AddComponent<BoxCollider> ();
			for (int i = 0; i < 3; i++) {
				// Page i sits at z = i, so where pages overlap Raycast hits Page 0 first.
				var page = Make ("Page " + i, 4, 0, i, 8, 6);
				page.tag = "Pictures";
				page.AddComponent<SpriteRenderer> ().sprite = new Sprite { bounds = new Bounds { size = new Vector3 (8, 6, 0) } };
				page.AddComponent<BoxCollider> ();
				Make ("Back Page " + i).tag = "BackPages";
			}
			break;
		case "Award Scene":
			camera.AddComponent<AwardInitiate> ();
			var model = camera.AddComponent<ViewModel> ();
			var list = camera.AddComponent<Scrolllist> ();
			list.ScrollEntry = Resources.Load ("ScrollEntry") as GameObject;
			list.ScrollContain = Make ("ScrollContain");
			list.ScrollContain.AddComponent<RectTransform> ();
			Make ("Points Sprite");
			foreach (string name in new[] { "Loading Text", "Hello Text", "Talk to Server Text", "Total Points" })
				Make (name).AddComponent<Text> ();
			Field ("Name InputField", model.Enter_Name);
			Field ("PIN InputField", model.Enter_PIN);
			var toggle = Make ("Toggle").AddComponent<Toggle> ();
			clicks ["Toggle"] = () => toggle.isOn = !toggle.isOn;
			Make ("Button");
			clicks ["Button"] = model.Button_Click;
			break;
		}
	}
}
