/*
 * Volume meter like commonVolumeDraw, with a fade in at frame 0 and a fade out from frame 45; the
 * image loads in init, so init must run before draw.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class commonVolumeDraw2 {
	public static int displayW = 240;
	public static int displayH = 240;

	private tips_Doja5_draw tDd = new tips_Doja5_draw();

	private Image img;
	private Graphics g;
	private Data_Sound D_S;

	public bool action;
	public int draw_count;
	public int posX = displayW - 45-3;
	public int posY = displayH - 14-3;
	public int draw_a;

	public commonVolumeDraw2(Graphics gr, Data d){
		g = gr;
		D_S = d.D_S;
	}
	public void init(){
		img = tDd.load_image("sys_volume.gif");
	}
	public void draw(){
		if(action){
			// 画像フィード
			if(draw_count == 0){
				// フィードイン開始
				tDd.feedIn_run = true;
			}
			if(draw_count == 45){
				// フィードアウト開始
				tDd.feedOut_run = true;
			}
			tDd.feedIn(img);
			tDd.feedOut(img);



			// Drawn as in commonVolumeDraw: frame, a bar 14 + 6 pixels per step wide, then the
			// blinking icon.
			tDd.drawImage(g,img,posX,posY,0,0,45,14);
			int step = D_S.bgmVolume/(100/D_S.volumeStep);
			tDd.drawImage(g,img,posX,posY,0,14,14+6*step,14);
			//選択倍率
			int blink = 0;
			if(draw_count % 6 < 3 && draw_count < 20){
				blink = 1;
			}
			tDd.drawImage(g,img,posX,posY,0+12*blink,28,12,14);
			draw_count++;
			if(draw_count > 50){
				draw_count = 0;
				action = false;
				draw_a = 0;
			}
		}
	}
	public void on(){
		action = true;
		// Pressing again while visible restarts at frame 1, keeping the meter shown without a new
		// fade in; from 0 it starts fresh with a fade in.
		if (draw_count > 0) {
			draw_count = 1;
		} else {
			draw_count = 0;
		}
	}
}
