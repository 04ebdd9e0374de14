/*
 * Base for the scenes, holding the references passed in by the caller along with its own drawing
 * and utility helpers.
 */
using UnityEngine;

public class commonMain {
	
	public Graphics g;
	public Sene sn;
	public Data data;
	public Keys keys;
	public commonVolumeDraw2 cVD;
	public Sound so;
	
	public int fC;

	public tips_Doja5_draw tDd = new tips_Doja5_draw();
	public tips_Doja3_sound tDs = new tips_Doja3_sound();
	public tips_Doja3_sp tDsp = new tips_Doja3_sp();
	public tips_Doja3_work tDw = new tips_Doja3_work();
	public tips_CLDC1_work tCw = new tips_CLDC1_work();
	public tips_CLDC1_240 tC2 = new tips_CLDC1_240();
	public Random rand = new Random();

	// common_top commonにいれない
	public commonMain(Sene s, Data d,Graphics gr,Keys k, commonVolumeDraw2 cv){
		sn = s;
		data = d;
		g = gr;
		keys = k;
		// Each scene gets its own Sound, but Sound keeps its state in d.D_S, so track and volume
		// settings travel through Data.
		so = new Sound(d);
		cVD = cv;
	}
}
