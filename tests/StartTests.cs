using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The start's jobs run as the host runs them: the objects "GameData" and "Canvas", a frame at a
/// time, keys through Input. Each test has a data folder of its own.
/// </summary>
public class StartTests {
	My.GameData gd;

	static string fresh () {
		return Path.Combine (Path.GetTempPath (), "lf2b-start-" + Guid.NewGuid ().ToString ("N"));
	}
	// a start of the program: fresh objects, and no window left holding the keys
	void start (string dir) {
		Player.reset ();
		InputKey.allOff (false);
		Environment.SetEnvironmentVariable ("LF2B_DATA_DIR", dir);
		Environment.SetEnvironmentVariable ("LF2B_PLATFORM", null);
		GameObject o = new GameObject ("GameData");
		o.AddComponent<AudioSource> ();
		o.AddComponent<AudioSource> ();
		gd = o.AddComponent<My.GameData> ();
		new GameObject ("Canvas").AddComponent<Canvas> ();
		run (3);
	}
	static void run (int n) {
		for (int i = 0; i < n; i++) {
			Player.frame ();
		}
	}
	static void key (KeyCode k) {
		Input.setKey (k, true);
		Player.frame ();
		Input.setKey (k, false);
		run (2);
	}
	// the string drawn in white: the title's entry under the cursor
	string white () {
		Vector v = gd.canvas.g.frame;
		for (int i = 0; i < v.size (); i++) {
			Graphics.Draw d = (Graphics.Draw)v.elementAt (i);
			if (d.kind == 0 && d.r == 255 && d.g == 255 && d.b == 255) {
				return d.str;
			}
		}
		return null;
	}
	bool drawn (string image) {
		Vector v = gd.canvas.g.frame;
		for (int i = 0; i < v.size (); i++) {
			Graphics.Draw d = (Graphics.Draw)v.elementAt (i);
			if (d.kind == 1 && d.str.Contains (image)) {
				return true;
			}
		}
		return false;
	}

	[Fact]
	public void firstLaunchIsSeenOnceAndStartsAtThreeOfFiveSteps () {
		string dir = fresh ();
		start (dir);
		Assert.True (gd.canvas.data.D_SP.firstAction);
		Assert.Equal (60, gd.canvas.data.D_S.bgmVolume);
		start (dir);
		Assert.False (gd.canvas.data.D_SP.firstAction);
	}

	[Fact]
	public void titleShowsMenuWrapsAndTheHighScoreKept () {
		string dir = fresh ();
		start (dir);
		Assert.Equal (new string[]{"はじめから","つづきから","ネットランキング","AORYUのHPへ"}, gd.canvas.g.screenText ());
		Assert.Equal ("bgm0", gd.GetComponents<AudioSource> ()[0].clip.name);
		key (KeyCode.UpArrow);
		Assert.Equal ("AORYUのHPへ", white ());
		key (KeyCode.DownArrow);
		Assert.Equal ("はじめから", white ());
		gd.canvas.data.D_SP.hiscore = 1234;
		gd.canvas.data.D_SP.write (0);
		start (dir);
		Assert.Contains ("00001234", gd.canvas.g.screenText ());
	}

	[Fact]
	public void instructionsPageFiveWaysAndBack () {
		start (fresh ());
		key (KeyCode.F2);
		Assert.True (drawn ("ex1"));
		key (KeyCode.LeftArrow);
		Assert.True (drawn ("ex5"));
		key (KeyCode.F2);
		Assert.True (drawn ("ex1"));
		key (KeyCode.RightArrow);
		Assert.True (drawn ("ex2"));
		key (KeyCode.Alpha1);
		Assert.Equal ("終了", gd.canvas.data.mainFrame.softLabel[0]);
	}

	[Fact]
	public void volumeKeyStepsUpAndWrapsPastFull () {
		start (fresh ());
		key (KeyCode.Asterisk);
		Assert.Equal (80, gd.canvas.data.D_S.bgmVolume);
		Assert.True (drawn ("sys_volume"));
		key (KeyCode.Asterisk);
		key (KeyCode.Asterisk);
		Assert.Equal (0, gd.canvas.data.D_S.seVolume);
		Assert.Equal (0f, gd.GetComponents<AudioSource> ()[0].volume);
	}

	[Fact]
	public void quitOnADesktopKeepsBothVolumeStepsForTheNextStart () {
		string dir = fresh ();
		start (dir);
		key (KeyCode.Asterisk);
		key (KeyCode.F1);
		Assert.True (Application.quitRequested);
		start (dir);
		Assert.Equal (80, gd.canvas.data.D_S.bgmVolume);
		Assert.Equal (80, gd.canvas.data.D_S.seVolume);
	}

	[Fact]
	public void fourthEntryOpensTheMakersPage () {
		start (fresh ());
		key (KeyCode.UpArrow);
		key (KeyCode.Return);
		Assert.Equal ("https://maker.example/m/", Application.openedURL);
	}
}
