/*
 * Adds scene ids 3 to 7 to those inherited from commonSene.
 */
using UnityEngine;

public class Sene : commonSene {
	public int MAP = 3;
	public int BUTTLE = 4;
	public int MENU = 5;
	public int LOAD = 6;
	public int OVER = 7;
}
