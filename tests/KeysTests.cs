/*
 * A SELECT down event is reported by one SELECT call only, while a held DOWN keeps answering
 * DOWNpad and DOWNpad2 until its up event clears them.
 */
using Xunit;

public class KeysTests {
	[Fact]
	public void consumingCheckClearsThePadCheckKeepsAndKeyUpClearsBoth () {
		Keys k = commonCanvas.keys;
		commonCanvas.processEvent (commonCanvas.EVENT_TYPE_DOWN, Display.KEY_SELECT);
		Assert.True (k.SELECT ());
		Assert.False (k.SELECT ());
		commonCanvas.processEvent (commonCanvas.EVENT_TYPE_DOWN, Display.KEY_DOWN);
		Assert.True (k.DOWNpad ());
		Assert.True (k.DOWNpad ());
		Assert.True (k.DOWNpad2 ());
		commonCanvas.processEvent (commonCanvas.EVENT_TYPE_UP, Display.KEY_DOWN);
		Assert.False (k.DOWNpad ());
		Assert.False (k.DOWNpad2 ());
	}
}
