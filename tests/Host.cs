using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The program started as the host starts it: the stand-in engine reset, no window left holding
/// the keys (the ranking mutes them while open), the default platform, the objects "GameData"
/// (two players) and "Canvas", and one frame, which makes the canvas and runs its exe.
/// </summary>
static class Host {
	// a start with a data folder of its own
	public static My.GameData start (string name) {
		Environment.SetEnvironmentVariable ("LF2B_DATA_DIR", Path.Combine (Path.GetTempPath (), "lf2b-" + name + "-" + Guid.NewGuid ().ToString ("N")));
		return restart ();
	}
	// the next start, on the same data folder
	public static My.GameData restart () {
		Player.reset ();
		InputKey.allOff (false);
		Environment.SetEnvironmentVariable ("LF2B_PLATFORM", null);
		GameObject o = new GameObject ("GameData");
		o.AddComponent<AudioSource> ();
		o.AddComponent<AudioSource> ();
		My.GameData gd = o.AddComponent<My.GameData> ();
		new GameObject ("Canvas").AddComponent<Canvas> ();
		Player.frame ();
		return gd;
	}
	public static void frames (int n) {
		for (int i = 0; i < n; i++) {
			Player.frame ();
		}
	}
	// a key held for some frames, let go, then some frames more
	public static void key (KeyCode k, int held = 1, int after = 2) {
		Input.setKey (k, true);
		frames (held);
		Input.setKey (k, false);
		frames (after);
	}
}
