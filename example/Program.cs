using System;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// The host: does what Unity's player does with the start scene (the objects "GameData" and
/// "Canvas", a frame at a time) and takes commands from standard input, one a line:
/// a key name (a KeyCode name, e.g. UpArrow, Return, F1, Alpha1, Asterisk) presses and lets go of
/// that key, "hold KEY N" holds it N frames, "wait N" runs N frames. After each command the
/// screen is given time to settle, then its strings are printed top to bottom (strings not in
/// white with their colour), the images drawn, the soft-key labels, and any music change, opened
/// page or quit, and the texts of the windows on the canvas as "ui" lines. "type TEXT" fills the
/// ranking's name entry, "press NAME" presses a window's button by its object name.
/// </summary>
class Program {
	static int SETTLE = 30;
	static My.GameData gd;
	static AudioSource music;
	static string musicNow = "";
	static string urlNow;

	static void Main () {
		// "__Internal" (the native brightness functions an iOS build links in) resolves to the
		// stand-in library stubs/brightness/libbrightness.so, copied beside the program.
		NativeLibrary.SetDllImportResolver (typeof (iPhoneMyWork).Assembly, (name, asm, path) =>
			name == "__Internal" ? NativeLibrary.Load (Path.Combine (AppContext.BaseDirectory, "libbrightness.so")) : IntPtr.Zero);
		GameObject o = new GameObject ("GameData");
		o.AddComponent<AudioSource> ();
		o.AddComponent<AudioSource> ();
		gd = o.AddComponent<My.GameData> ();
		GameObject c = new GameObject ("Canvas");
		c.AddComponent<Canvas> ();
		urlNow = Application.openedURL;
		run (SETTLE);
		music = o.GetComponents<AudioSource> ()[0];
		show ("start");
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine ()) != null) {
			string[] w = line.Trim ().Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) {
				continue;
			}
			if (w[0] == "wait") {
				run (int.Parse (w[1]));
			} else if (w[0] == "hold") {
				press (w[1], int.Parse (w[2]));
			} else if (w[0] == "type") {
				// the text typed into the name entry (ranking)
				GameObject f = GameObject.Find ("InputField_name");
				if (f == null) {
					Console.WriteLine ("? no name entry");
				} else {
					f.GetComponent<UnityEngine.UI.InputField> ().text = line.Trim ().Substring (4).Trim ();
				}
			} else if (w[0] == "press") {
				// a button of a window, by its object name
				GameObject b = GameObject.Find (w[1]);
				if (b == null || b.GetComponent<UnityEngine.UI.Button> () == null) {
					Console.WriteLine ("? no button " + w[1]);
				} else {
					b.GetComponent<UnityEngine.UI.Button> ().onClick.Invoke ();
				}
			} else {
				press (w[0], 1);
			}
			run (SETTLE);
			show (line.Trim ());
		}
	}
	static void run (int n) {
		for (int i = 0; i < n && !Application.quitRequested; i++) {
			Player.frame ();
			// frames take time, as in the player: a net answer (ranking) can come in meanwhile
			System.Threading.Thread.Sleep (1);
		}
	}
	static void press (string name, int n) {
		KeyCode k;
		if (!Enum.TryParse<KeyCode> (name, true, out k)) {
			Console.WriteLine ("? no key " + name);
			return;
		}
		Input.setKey (k, true);
		run (n);
		Input.setKey (k, false);
		run (1);
	}
	static void show (string cmd) {
		Console.WriteLine ("=== " + cmd);
		Graphics g = gd.canvas.g;
		bool[] used = new bool[g.frame.size ()];
		string img = "";
		for (int i = 0; i < g.frame.size (); i++) {
			Graphics.Draw d = (Graphics.Draw)g.frame.elementAt (i);
			if (d.kind == 1 && img.IndexOf (d.str + " ") < 0) {
				img += d.str + " ";
			}
		}
		string[] s = g.screenText ();
		for (int i = 0; i < s.Length; i++) {
			// the colour of the string, found in the frame's records
			string col = "";
			for (int j = 0; j < used.Length; j++) {
				Graphics.Draw d = (Graphics.Draw)g.frame.elementAt (j);
				if (!used[j] && d.kind == 0 && d.str == s[i]) {
					used[j] = true;
					if (d.r != 255 || d.g != 255 || d.b != 255) {
						col = "  (" + d.r + "," + d.g + "," + d.b + ")";
					}
					break;
				}
			}
			Console.WriteLine ("  " + s[i] + col);
		}
		Console.WriteLine ("images: " + img.Trim ());
		string[] sl = gd.canvas.data.mainFrame.softLabel;
		Console.WriteLine ("soft: [" + sl[0] + "] [" + sl[1] + "]");
		ui (GameObject.Find ("Canvas").transform);
		string m = (music.isPlaying && music.clip != null) ? music.clip.name : "(none)";
		if (m != musicNow) {
			Console.WriteLine ("music: " + m);
			musicNow = m;
		}
		if (Application.openedURL != urlNow) {
			urlNow = Application.openedURL;
			Console.WriteLine ("url: " + urlNow);
		}
		if (Application.quitRequested) {
			Console.WriteLine ("quit");
		}
	}
	// the texts of the windows on the canvas (ranking, notices): "ui <object>: <text>"
	static void ui (Transform t) {
		for (int i = 0; i < t.childCount; i++) {
			Transform c = t.GetChild (i);
			if (!c.gameObject.activeSelf) {
				continue;
			}
			UnityEngine.UI.Text x = c.GetComponent<UnityEngine.UI.Text> ();
			if (x != null && !string.IsNullOrEmpty (x.text) && x.text != "-----") {
				Console.WriteLine ("ui " + c.gameObject.name + ": " + x.text.Replace ("\n", " / "));
			}
			ui (c);
		}
	}
}
