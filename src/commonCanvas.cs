/*
 * Builds the shared Data, volume overlay and Sound, and routes key events: down events feed input
 * and input2, up events reset both, and after either the asterisk key raises volume one step and
 * shows the overlay.
 */
using UnityEngine;

public class commonCanvas {
	public Data data;

	/// <summary>
	/// Static, so each new commonCanvas replaces the instances the static key handlers use.
	/// </summary>
	public static commonVolumeDraw2 cVD;
	public static Sound so;

	public Random rand = new Random();
	public Graphics g = new Graphics();

	public Sene sn = new Sene();

	public commonCanvas(){
		data = new Data(new Frame());
		cVD = new commonVolumeDraw2(g,data);
		cVD.init();
		so = new Sound(data);
	}

	private int key = Keys.KEY_RESET_VALUE;

	public static Keys keys = new Keys();

	public static int EVENT_TYPE_DOWN = 1;
	public static int EVENT_TYPE_UP = 2;
	public static void processEvent(int type, int param) {
		// キーイベントなら
		if( type == EVENT_TYPE_DOWN ) {
			keys.input (param);
			keys.input2 (param);
		} else if( type == EVENT_TYPE_UP ) {
			keys.reset();
			keys.reset2();
		}

		if (keys.AST()) {
			key_AST();
		} else if (keys.POU()) {
			key_POUND();
		}
	}
	public static void key_AST(){
		so.volumeAdd();
		cVD.on();
	}
	public static void key_POUND(){ //※キー入力
	}
	// 再描画のメソッド
	public void paint(Graphics g) {
		
	}
}
