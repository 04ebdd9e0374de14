using UnityEngine;

/// <summary>
/// Turns the keyboard into the DoJa keys: each frame, a key pressed goes to
/// commonCanvas.processEvent as a key down, a key let go as a key up. allOff(true) mutes it while a
/// window (the ranking) owns the input, until allOff(false).
/// </summary>
public class InputKey {
	static KeyCode[] key = new KeyCode[]{
		KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow,
		KeyCode.Return, KeyCode.F1, KeyCode.F2,
		KeyCode.Alpha0, KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4,
		KeyCode.Alpha5, KeyCode.Alpha6, KeyCode.Alpha7, KeyCode.Alpha8, KeyCode.Alpha9,
		KeyCode.Asterisk, KeyCode.Hash
	};
	static int[] doja = new int[]{
		Display.KEY_UP, Display.KEY_DOWN, Display.KEY_LEFT, Display.KEY_RIGHT,
		Display.KEY_SELECT, Display.KEY_SOFT1, Display.KEY_SOFT2,
		Display.KEY_0, Display.KEY_1, Display.KEY_2, Display.KEY_3, Display.KEY_4,
		Display.KEY_5, Display.KEY_6, Display.KEY_7, Display.KEY_8, Display.KEY_9,
		Display.KEY_ASTERISK, Display.KEY_POUND
	};
	static bool off;

	public static void allOff (bool b) {
		off = b;
	}
	public static void input () {
		if (off) { return; }
		for (int i = 0; i < key.Length; i++) {
			if (Input.GetKeyDown (key[i])) {
				commonCanvas.processEvent (commonCanvas.EVENT_TYPE_DOWN, doja[i]);
			}
			if (Input.GetKeyUp (key[i])) {
				commonCanvas.processEvent (commonCanvas.EVENT_TYPE_UP, doja[i]);
			}
		}
	}
}
