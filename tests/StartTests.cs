using UnityEngine;
using Xunit;

/// <summary>
/// The start's jobs run as the host runs them: the objects "GameData" and "Canvas", a frame at a
/// time, keys through Input. Each test has a data folder of its own.
/// </summary>
public class StartTests {
	My.GameData gd;

	// a start of the program with a data folder of its own, or again on the same folder
	void start (bool again = false) {
		gd = again ? Host.restart () : Host.start ("start");
		Host.frames (2);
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
		start ();
		Assert.True (gd.canvas.data.D_SP.firstAction);
		Assert.Equal (60, gd.canvas.data.D_S.bgmVolume);
		start (again: true);
		Assert.False (gd.canvas.data.D_SP.firstAction);
	}

	[Fact]
	public void titleShowsMenuWrapsAndTheHighScoreKept () {
		start ();
		string[] menu = gd.canvas.g.screenText ();
		Assert.Equal (new string[]{"はじめから","つづきから","ネットランキング"}, new string[]{menu[0], menu[1], menu[2]});
		Assert.Equal (4, menu.Length);
		Assert.Equal ("bgm0", gd.GetComponents<AudioSource> ()[0].clip.name);
		Host.key (KeyCode.UpArrow);
		Assert.Equal (menu[3], white ());
		Host.key (KeyCode.DownArrow);
		Assert.Equal ("はじめから", white ());
		gd.canvas.data.D_SP.hiscore = 1234;
		gd.canvas.data.D_SP.write (0);
		start (again: true);
		Assert.Contains ("00001234", gd.canvas.g.screenText ());
	}

	[Fact]
	public void instructionsPageFiveWaysAndBack () {
		start ();
		Host.key (KeyCode.F2);
		Assert.True (drawn ("ex1"));
		Host.key (KeyCode.LeftArrow);
		Assert.True (drawn ("ex5"));
		Host.key (KeyCode.F2);
		Assert.True (drawn ("ex1"));
		Host.key (KeyCode.RightArrow);
		Assert.True (drawn ("ex2"));
		Host.key (KeyCode.Alpha1);
		Assert.Equal ("終了", gd.canvas.data.mainFrame.softLabel[0]);
	}

	[Fact]
	public void volumeKeyStepsUpAndWrapsPastFull () {
		start ();
		Host.key (KeyCode.Asterisk);
		Assert.Equal (80, gd.canvas.data.D_S.bgmVolume);
		Assert.True (drawn ("sys_volume"));
		Host.key (KeyCode.Asterisk);
		Host.key (KeyCode.Asterisk);
		Assert.Equal (0, gd.canvas.data.D_S.seVolume);
		Assert.Equal (0f, gd.GetComponents<AudioSource> ()[0].volume);
	}

	[Fact]
	public void quitOnADesktopKeepsBothVolumeStepsForTheNextStart () {
		start ();
		Host.key (KeyCode.Asterisk);
		Host.key (KeyCode.F1);
		Assert.True (Application.quitRequested);
		start (again: true);
		Assert.Equal (80, gd.canvas.data.D_S.bgmVolume);
		Assert.Equal (80, gd.canvas.data.D_S.seVolume);
	}

	[Fact]
	public void fourthEntryOpensTheMakersPage () {
		start ();
		Host.key (KeyCode.UpArrow);
		Host.key (KeyCode.Return);
		Assert.Equal ("https://maker.example/m/", Application.openedURL);
	}
}
