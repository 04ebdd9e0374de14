/*
 * Fixed integer codes for the handset keys: the digits use their own values, * and # follow at 10
 * and 11, and the direction, select and soft keys run from 16 to 22.
 */
using UnityEngine;

/// <summary>
/// The DoJa key codes the scenes compare key events with.
/// </summary>
public class Display {
	public static int KEY_0 = 0;
	public static int KEY_1 = 1;
	public static int KEY_2 = 2;
	public static int KEY_3 = 3;
	public static int KEY_4 = 4;
	public static int KEY_5 = 5;
	public static int KEY_6 = 6;
	public static int KEY_7 = 7;
	public static int KEY_8 = 8;
	public static int KEY_9 = 9;
	public static int KEY_ASTERISK = 10;
	public static int KEY_POUND = 11;
	public static int KEY_LEFT = 16;
	public static int KEY_UP = 17;
	public static int KEY_RIGHT = 18;
	public static int KEY_DOWN = 19;
	public static int KEY_SELECT = 20;
	public static int KEY_SOFT1 = 21;
	public static int KEY_SOFT2 = 22;
}
