using System;
using Xunit;

public class HelperLayerTests {
	static void press (int key) {
		commonCanvas.processEvent (commonCanvas.EVENT_TYPE_DOWN, key);
		commonCanvas.processEvent (commonCanvas.EVENT_TYPE_UP, key);
	}

	[Fact]
	public void starKeyRaisesBothVolumesOneStepWrapsPast100AndShowsTheMeter () {
		LF2b_Canvas c = Host.start ("helper").canvas;
		Data_Sound ds = c.data.D_S;
		int step = 100 / ds.volumeStep;
		ds.bgmVolume = 100 - step;
		ds.seVolume = 100 - step;
		press (Display.KEY_ASTERISK);
		Assert.Equal (100, ds.bgmVolume);
		Assert.Equal (100, ds.seVolume);
		Assert.Equal (1f, ds.aP[0].volume, 3);
		press (Display.KEY_ASTERISK);
		Assert.Equal (0, ds.bgmVolume);
		Assert.Equal (0, ds.seVolume);
		Assert.Equal (0f, ds.aP[1].volume, 3);
		Assert.True (commonCanvas.cVD.action);
		UnityEngine.Player.frame ();
		bool meter = false;
		for (int i = 0; i < c.g.frame.size (); i++) {
			Graphics.Draw d = (Graphics.Draw)c.g.frame.elementAt (i);
			if (d.kind == 1 && d.str == "sys_volume.gif") { meter = true; }
		}
		Assert.True (meter);
	}

	[Fact]
	public void linesAndCommasSplitAsTheFileReadersExpect () {
		tips_CLDC1_work tCw = new tips_CLDC1_work ();
		// Emap lines end with a comma whose empty last field the reader drops; a last line break
		// makes no line.
		string[] a = tCw.StringLineAll ("2\r\n1\r\n5,1,0,\r\n7,2,3,\r\n");
		Assert.Equal (new string[] { "2", "1", "5,1,0,", "7,2,3," }, a);
		Assert.Equal (new string[] { "7", "2", "3", "" }, tCw.outKanmaAll (a[3]));
		Assert.Equal (new string[] { "町の中", "こんにちは" }, tCw.outKanmaAll ("町の中,こんにちは"));
		Assert.Equal (2, tCw.outKanmaAll (new string[] { "a,1", "b,2" })[1].Length);
	}

	[Fact]
	public void fixedWidthReadsOfTheMapAndEncounterFiles () {
		tips_CLDC1_work tCw = new tips_CLDC1_work ();
		// As MapData.load_map reads a layer: two-letter cells, a letter for the tens past 99.
		string f = "t.gif,0510A3,";
		int s = f.IndexOf (',') + 1;
		int[] cell = new int[3];
		for (int i = 0; i < 3; i++) {
			string c = ExtentionMethod.substring (f, s, s + 2);
			try {
				cell[i] = Integer.parseInt (c);
			} catch (Exception) {
				cell[i] = tCw.outA (c);
			}
			s += 2;
		}
		Assert.Equal (new int[] { 5, 10, 103 }, cell);
		Assert.Equal (',', ExtentionMethod.charAt (f, s));
		// As load_enemyA reads: 2 digits of steps and areas, 3 of bounds.
		string e = "1501000000019019";
		Assert.Equal (15, Integer.parseInt (ExtentionMethod.substring (e, 0, 2)));
		Assert.Equal (1, Integer.parseInt (e.substring (2, 4)));
		Assert.Equal (19, Integer.parseInt (ExtentionMethod.substring (e, 13, 16)));
		Assert.Throws<FormatException> (() => Integer.parseInt (" 1"));
	}

	[Fact]
	public void fadeOutEndsAfterItsStepsWithTheScreenCovered () {
		tips_Doja4_effect_InOut tDe = new tips_Doja4_effect_InOut ();
		Graphics g = new Graphics ();
		int calls = 1;
		while (tDe.feedOut (g, 0, 0, 0, 240, 240, 40)) {
			g.unlock ();
			calls++;
		}
		g.unlock ();
		// 40 a step reaches 255 on the seventh call.
		Assert.Equal (7, calls);
		Graphics.Draw d = (Graphics.Draw)g.frame.elementAt (0);
		Assert.Equal (255, d.a);
		Assert.True (tDe.feedOut (g, 0, 0, 0, 240, 240, 40));
	}

	[Fact]
	public void aStringDrawnIntoAMessageImageReachesTheScreen () {
		Graphics g = new Graphics ();
		tips_EventDraw tED = new tips_EventDraw ();
		tips_EventDraw.setTextSpeed (3);
		tED.mesInit ();
		tED.mes (g, new string[] { "ようこそ", "" }, 8, 170, 0, null);
		tips_EventDraw.setTextSpeed (0);
		tips_Doja5_draw tDd = new tips_Doja5_draw ();
		tDd.drawStringKage (g, "村", 8, 20);
		tDd.unlock (g);
		// The shadow is covered by its string; the message lands at its image's place.
		Assert.Equal (new string[] { "村", "ようこそ" }, g.screenText ());
	}
}
