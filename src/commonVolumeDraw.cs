/*
 * Draws a volume meter in the bottom right corner for 51 frames after on is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class commonVolumeDraw {
	public static int displayW = 240;
	public static int displayH = 240;
	
	private tips_Doja3_draw tDd = new tips_Doja3_draw();

	private Image img;
	private Graphics g;
	private Data_Sound D_S;

	public bool action;
	public int draw_count;
	/// <summary>
	/// 240 - 48 = 192 and 240 - 17 = 223 place the 45 by 14 image 3 pixels in from the edges.
	/// </summary>
	public int posX = displayW - 45-3;
	public int posY = displayH - 14-3;

	public commonVolumeDraw(Graphics gr, Data d){
		g = gr;
		D_S = d.D_S;
		img = tDd.load_image("sys_volume.gif");
	}
	public void draw(){
		if(action){
			tDd.drawImage(g,img,posX,posY,0,0,45,14);
			// With volumeStep 5 and bgmVolume 60, step is 3 and the bar row is drawn 32 pixels
			// wide.
			int step = D_S.bgmVolume/(100/D_S.volumeStep);
			tDd.drawImage(g,img,posX,posY,0,14,14+6*step,14);
			//選択倍率
			int blink = 0;
			// The icon blinks during the first 20 frames, switching every 3 frames.
			if(draw_count % 6 < 3 && draw_count < 20){
				blink = 1;
			}
			tDd.drawImage(g,img,posX,posY,0+12*blink,28,12,14);
			draw_count++;
			if(draw_count > 50){
				draw_count = 0;
				action = false;
			}
		}
	}
	public void on(){
		action = true;
		draw_count = 0;
	}
}
