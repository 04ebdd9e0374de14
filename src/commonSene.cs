/*
 * Holds scene ids and the current and requested scene; isChange is true while they differ,
 * including at start when scene is -1.
 */
using UnityEngine;

public class commonSene{
	public int TITLE;
	public int nextSene;
	public int EXPLAIN = 1;
	public int MAIN = 2;
	public int END = 999;
	public int scene = -1;
	public commonSene(){
	}
	public bool isChange(){
		return (scene == nextSene) ? false : true;
	}
}
