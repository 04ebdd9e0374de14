using Xunit;

public class HelperLayerTests {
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
