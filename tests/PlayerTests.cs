/*
 * Plays the game through Program.Run and checks the live scene, the printed OpenURL lines and the
 * errors that Application prints. Play redirects console output and restarts the program; the
 * Title Scene load then destroys the previous test's leftover objects. All this engine state is
 * static, so tests must not run in parallel.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class PlayerTests {

	static StringWriter errors;

	// starts the program afresh and plays the commands; returns what it printed
	internal static string Play (params string[] commands) {
		var output = new StringWriter ();
		Console.SetOut (output);
		Console.SetError (errors = new StringWriter ());
		// This static flag outlives a test, so it is reset before each start.
		GeneralSceneChange.isChanging = false;
		Program.Start ();
		foreach (string command in commands)
			Program.Run (command);
		return output.ToString ();
	}

	[Fact]
	public void TitleIconsOpenTheirLinksInLandscape () {
		Screen.orientation = ScreenOrientation.Portrait;
		string output = Play ("tap Facebook Icon", "tap Instagram Icon", "tap Booking Icon", "tap Background");
		Assert.Contains ("OpenURL https://www.facebook.com/examplebistro\n", output);
		Assert.Contains ("OpenURL https://www.instagram.com/examplebistro/\n", output);
		Assert.Contains ("OpenURL http://www.opentable.com/r/example-bistro-reservations\n", output);
		Assert.Equal (ScreenOrientation.LandscapeLeft, Screen.orientation);
		Assert.False (Screen.autorotateToPortrait);
		Assert.Empty (errors.ToString ());
	}

	[Fact]
	public void SceneIconsCoverTheScreenAndChangeSceneThreeSecondsLater () {
		string output = Play ("tap Map Icon", "show", "wait 2.9");
		// A 14 × 7 grid gives 98 cubes. "wait 2.9" is 186 frames, just short of the three-second
		// change at 192 frames.
		Assert.Equal (14 * 7, output.Split ('\n').Count (line => line.StartsWith ("SceneCubes(Clone) ")));
		Assert.Contains ("\nSceneBase(Clone) ", output);
		Assert.NotNull (GameObject.Find ("Map Icon"));
		// 13 more frames pass the 192-frame mark, so the Map Scene is built.
		Program.Run ("wait 0.2");
		Assert.NotNull (GameObject.Find ("GPS Icon"));
		Program.Run ("back");
		Program.Run ("wait 3");
		Assert.NotNull (GameObject.Find ("Map Icon"));
	}

	[Fact]
	public void ASecondSceneChangeWhileOneRunsIsIgnored () {
		string output = Play ("tap Map Icon", "wait 1", "tap Menu Icon", "show", "wait 2");
		Assert.Equal (14 * 7, output.Split ('\n').Count (line => line.StartsWith ("SceneCubes(Clone) ")));
		Assert.NotNull (GameObject.Find ("GPS Icon"));
	}

	[Fact]
	public void SwipesTurnThePagesOneByOneAndNotPastTheEnds () {
		Play ("tap Menu Icon", "wait 3", "swipe right", "wait 1.1", "swipe left", "wait 0.5");
		var first = GameObject.Find ("Page 0").transform;
		Assert.InRange (first.rotation.eulerAngles.y, 80, 100);
		Program.Run ("wait 0.6");
		// A half turn moves the page's x from 4 to -4.
		Assert.Equal (180, first.rotation.eulerAngles.y);
		Assert.Equal (-4, first.position.x, 3);
		foreach (string command in new[] { "swipe left", "wait 1.1", "swipe left", "wait 1.1", "swipe left", "wait 1.1", "swipe right", "wait 1.1" })
			Program.Run (command);
		var last = GameObject.Find ("Page 2").transform;
		Assert.Equal (0, last.rotation.eulerAngles.y);
		Assert.Equal (4, last.position.x, 3);
		Assert.Equal (180, GameObject.Find ("Page 1").transform.rotation.eulerAngles.y);
		Assert.Empty (errors.ToString ());
	}

	[Fact]
	public void TappingAPageShowsItFullScreenUntilCancelOrBack () {
		Play ("tap Menu Icon", "wait 3", "tap Page 0");
		var image = GameObject.Find ("ScrollImage");
		Assert.Same (GameObject.Find ("Page 0").GetComponent<SpriteRenderer> ().sprite, image.GetComponent<Image> ().overrideSprite);
		// The full-screen width is 10 × 1280 / 720 ≈ 17.778.
		Assert.Equal (10f * Screen.width / Screen.height, image.GetComponent<RectTransform> ().sizeDelta.x, 3);
		Assert.Equal (1, GameObject.Find ("Cancel").GetComponent<Renderer> ().material.color.a);
		Program.Run ("tap Cancel");
		Assert.Null (GameObject.Find ("Canvas(Clone)"));
		Program.Run ("tap Page 0");
		Program.Run ("back");
		Assert.Null (GameObject.Find ("Canvas(Clone)"));
		Assert.NotNull (GameObject.Find ("Page 0"));
		Program.Run ("back");
		Program.Run ("wait 3");
		Assert.NotNull (GameObject.Find ("Map Icon"));
	}

	[Fact]
	public void MapOpensDirectionsAndThePhone () {
		string output = Play ("tap Map Icon", "wait 3", "tap GPS Icon", "tap Phone Text", "tap Main Camera");
		Assert.Contains ("OpenURL https://www.google.ca/maps/place/Example+Bistro/@0.0,0.0,15z\n", output);
		Assert.Contains ("OpenURL tel://5550100\n", output);
		Assert.Empty (errors.ToString ());
	}

	[Fact]
	public void IconsPulseWithinTenPercentOfTheirSize () {
		Play ("wait 0.1");
		var icon = GameObject.Find ("Menu Icon").transform;
		float least = 2, most = 0;
		// 300 frames at 1/64 s is about 4.7 seconds of pulsing.
		for (int frame = 0; frame < 300; frame++) {
			Application.Frame ();
			// The icon was built 2 units wide, so halving gives its scale relative to its normal
			// size.
			least = Math.Min (least, icon.localScale.x / 2);
			most = Math.Max (most, icon.localScale.x / 2);
		}
		Assert.InRange (least, 0.898, 0.905);
		Assert.InRange (most, 1.095, 1.102);
	}

	[Fact]
	public void TheTitleIsBlurred () {
		Play ("wait 0.1");
		Assert.Equal (10, GameObject.Find ("Background").GetComponent<Renderer> ().material.floats ["_blurSizeXY"]);
	}
}
