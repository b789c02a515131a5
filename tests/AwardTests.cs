using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// the rewards server replacement on a free loopback port, with http_proxy pointing the downloads at it
public class Server : IDisposable {
	Process server;

	public Server () {
		// Port 0 asks the system for a free port, which is read and then released for the server
		// to bind.
		var free = new TcpListener (IPAddress.Loopback, 0);
		free.Start ();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop ();
		server = Process.Start ("dotnet", new[] { Path.Combine (AppContext.BaseDirectory, "RewardsServer.dll"), port.ToString () });
		// The downloads' HttpClient takes its proxy from http_proxy, so every request goes to this
		// server whatever host the URL names.
		Environment.SetEnvironmentVariable ("http_proxy", "http://127.0.0.1:" + port);
		// The server is polled every 100 ms until it accepts a connection. After 101 failed tries
		// the SocketException propagates and the fixture fails.
		for (int tries = 0; ; tries++)
			try {
				new TcpClient ("127.0.0.1", port).Dispose ();
				break;
			} catch (SocketException) when (tries < 100) {
				Thread.Sleep (100);
			}
	}

	public void Dispose () {
		server.Kill ();
	}
}

public class AwardTests : IClassFixture<Server> {

	static Text Text (string name) {
		return GameObject.Find (name).GetComponent<Text> ();
	}

	// the program in a process of its own, in the given folder (where PlayerPrefs are kept)
	static string Player (string folder, string input) {
		// A fresh process is needed because PlayerPrefs loads PlayerPrefs.json only once, at
		// static initialisation, from the working directory.
		var start = new ProcessStartInfo ("dotnet", new[] { Path.Combine (AppContext.BaseDirectory, "Player.dll") }) { WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true };
		using var player = Process.Start (start);
		player.StandardInput.Write (input);
		player.StandardInput.Close ();
		return player.StandardOutput.ReadToEnd ();
	}

	[Fact]
	public void SignInListsTheCustomersVisitsAndPoints () {
		// "wait 3.1" (198 frames) lets the three-second scene change finish. "wait 0.1" (6 frames)
		// lets the download coroutine resume and fill the list.
		PlayerTests.Play ("tap Award Icon", "wait 3.1", "type Name InputField = Alice", "type PIN InputField = 1234", "tap Button", "wait 0.1");
		Assert.Equal ("Hello Alice, you have :", Text ("Hello Text").text);
		var entries = GameObject.scene.Where (g => g.name == "ScrollEntry(Clone)").Select (g => g.transform).ToList ();
		Assert.Equal (new[] { "2026-11-02", "2026-11-20", "2026-12-01" }, entries.Select (e => e.Find ("Date").GetComponent<Text> ().text));
		Assert.Equal (new[] { "$42.50", "$18.75", "$0.00" }, entries.Select (e => e.Find ("Spending").GetComponent<Text> ().text));
		var points = entries.Select (e => e.Find ("Points").GetComponent<Text> ()).ToList ();
		Assert.Equal (new[] { "+42", "+18", "-30" }, points.Select (p => p.text));
		Assert.NotEqual (Color.blue, points [0].color);
		Assert.Equal (Color.blue, points [2].color);
		Assert.Null (GameObject.Find ("Name InputField"));
		Assert.Equal ("30", Text ("Total Points").text);
	}

	[Fact]
	public void AWrongPINListsNothing () {
		PlayerTests.Play ("tap Award Icon", "wait 3.1", "type Name InputField = Alice", "type PIN InputField = 5678", "tap Button", "wait 0.1");
		Assert.StartsWith ("The name and password you entered don't match.", Text ("Loading Text").text);
		Assert.Null (GameObject.Find ("ScrollEntry(Clone)"));
		Assert.Equal ("0", Text ("Total Points").text);
	}

	[Fact]
	public void RememberMeFillsTheSignInAgainAlsoAfterARestart () {
		string folder = Directory.CreateTempSubdirectory ().FullName;
		string signIn = "tap Award Icon\nwait 3.1\ntype Name InputField = Alice\ntype PIN InputField = 1234\n";
		string visitAgain = "tap Button\nwait 0.1\nback\nwait 3\ntap Award Icon\nwait 3.1\nshow\n";
		// With the toggle on, the name is still filled after leaving and returning.
		Assert.Contains ("\nName InputField (0, 0, 0) 0 Alice\n", Player (folder, signIn + "tap Toggle\n" + visitAgain));
		string restarted = Player (folder, "tap Award Icon\nwait 3.1\nshow\n");
		Assert.Contains ("\nName InputField (0, 0, 0) 0 Alice\n", restarted);
		Assert.Contains ("\nPIN InputField (0, 0, 0) 0 1234\n", restarted);
		// Turning the toggle off again, then returning, leaves the field empty, so TrimEnd cuts
		// the line right after the rotation.
		Assert.Contains ("\nName InputField (0, 0, 0) 0\n", Player (folder, "tap Award Icon\nwait 3.1\ntap Toggle\n" + visitAgain));
	}

	[Fact]
	public void BackLeavesTheRewardsForTheTitle () {
		PlayerTests.Play ("tap Award Icon", "wait 3.1", "back", "wait 3");
		Assert.NotNull (GameObject.Find ("Map Icon"));
	}
}
