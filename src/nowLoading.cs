/*
 * Shows an animated loading strip on a black screen. run never returns: it sleeps in 100 ms steps
 * while stopp is true, as it is until start is called, and stop pauses it again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class nowLoading {

	private tips_Doja35_draw tDd = new tips_Doja35_draw();
	private tips_CLDC1_work tCw = new tips_CLDC1_work();
	
	public Image img;
	private Graphics g;

	public bool stopp = true;

	public nowLoading(Graphics gg){
		g = gg;
		img = tDd.load_image("nowloading.gif");
	}

	public void run(){
		int row = 0;
		int frame = 0;
		while(true){
			while(stopp){
				tCw.sleepWait(100);
			}
			tDd.setColor(g,0,0,0);
			tDd.fillRect(g,0,0,240,240);
			// Advances one 12 pixel row every second frame, cycling through rows 0 to 5.
			if( frame % 2 == 0 ){ row++; }
			if( row > 5 ){ row = 0; }
			tDd.drawImage(g,img,156,225,0,12*row,79,12);
			tDd.unlock(g);
			tCw.sleepWait(0);
			frame++;
			if(frame > 1000){ frame = 0; }
		}
	}
	public void start(){
		stopp = false;
	}
	public void stop(){
		stopp = true;
	}
}
