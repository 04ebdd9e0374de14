/*
 * Draws the 17 pixel status bar with the map name and an animated score, plus a play time clock at
 * the bottom left or at given coordinates. Each frame scorePlus moves the displayed gD.scoreP
 * toward gD.score, and when gD.score changed since the last frame, score_ef_set starts a sliding
 * +n or -n popup that score_ef animates. Call reset on entering a screen so score_old matches
 * gD.score and an earlier change is not shown as new.
 */
using UnityEngine;

public class commonBar {
	private tips_Doja5_draw tDd = new tips_Doja5_draw();
	private tips_CLDC1_work tCw = new tips_CLDC1_work();
	
	private GameData gD;
	private MapData mD;

	public Image img_map;
	public Image img_score;
	public Image img_clock;
	public Image img_num;
	private Graphics g;

	public int score_ef_time;
	public int score_ef_point;
	public int score_ef_c;
	public int score_ef_x;
	public int score_ef_dx;
	public int score_ef_a = 255;
	public int score_old;
	public string score_ef_pointS = string.Empty;

	public int plyaTime_count;
	
	public commonBar( Graphics gr ,GameData gda){
		g = gr;
		gD = gda;
		mD = gD.mD;
		img_map = tDd.load_image("Image/sys/icon_map.gif");
		img_score = tDd.load_image("Image/sys/icon_score.gif");
		img_clock = tDd.load_image("Image/sys/icon_clock.gif");
		img_num = tDd.load_image("Image/buttle/b_numHPSPLv8x11.gif");
	}
	public void reset(){
		score_ef_time = 0;
		score_ef_point = 0;
		score_ef_c = 0;
		score_ef_x = 0;
		score_ef_dx = 0;
		score_ef_a = 255;
		score_old = gD.score;
		score_ef_pointS = string.Empty;
	}
	public void bar(){
		// バー
		tDd.setColor(g,60,60,60);
		tDd.fillRect(g,0,0,240,17);
		// マップ名
		map ();
		// ポイント
		score ();
		// プレイ時間
		playTime();
		// プレイ時間加算
		gD.playTime();
	}
	/// <summary>
	/// Same as bar but without the bottom clock; play time is still advanced.
	/// </summary>
	public void barUP(){
		// バー
		tDd.setColor(g,60,60,60);
		tDd.fillRect(g,0,0,240,17);
		// マップ名
		map ();
		// ポイント
		score ();
		// プレイ時間加算
		gD.playTime();
	}
	public void map(){
		tDd.drawImage(g,img_map,1,1);
		tDd.setColor(g,255,255,255);
		tDd.drawString(g,mD.mapName,20,13);
	}

	public void score(){
		tDd.drawImage(g,img_score,166,2);

		score_ef ();

		scorePlus ();

	}
	public void score_ef(){
		// スコアが前回より増減したと き文字表示させる
		if(score_ef_time > 0){
			// The main score dims by 50 per frame down to 105 while the popup runs, then rises by
			// 75 over its last two frames: 105, 180, 255.
			if(score_ef_time < 3){
				score_ef_a += 75;
				if(score_ef_a > 255){
					score_ef_a = 255;
				}
			}else{
				score_ef_a -= 50;
				if(score_ef_a <= 105){
					score_ef_a = 105;
				}
			}
			score_ef_time--;
		}

		// スコア8桁　右から+10,00
		tDd.setAlpha(img_num,score_ef_a);
		// Eight digits, zero padded, drawn at x 181.
		tDd.drawImage_NumZero(g,img_num,tCw.String_zero(gD.scoreP,8),181,3,8,11,0,0,-1);
		tDd.setAlpha(img_num); //初期化
		if(score_ef_c > 0){
			score_ef_c--;
			// The popup slides in from x 240 by 3 pixels a frame and stops where its text, 7
			// pixels per character, meets the right edge: "+50" stops at 219.
			int stopX = 240-score_ef_pointS.Length*7;
			score_ef_x += score_ef_dx;
			if(score_ef_x < stopX){
				score_ef_x = stopX;
			}
			string firstS = ExtentionMethod.substring(score_ef_pointS,0,1);
			if(firstS.Equals("+")){
				tDd.drawImage_NumZero(g,img_num,score_ef_pointS,score_ef_x,2,8,11,0,0,-1);
			}else if(firstS.Equals("-")){
				// A negative value loses its sign and is drawn from the glyph row at y 22 of the
				// number image instead of row 0.
				tDd.drawImage_NumZero(g,img_num,ExtentionMethod.substring(score_ef_pointS,1),score_ef_x,3,8,11,0,22,-1);
			}
		}
	}
	public void score_ef_set(){
		score_ef_x = 240;
		// Converting the int already yields a leading minus for losses, so only gains get a plus.
		score_ef_pointS = string.Empty + score_ef_point;
		if(score_ef_point > 0){
			score_ef_pointS = "+" + score_ef_pointS;
		}
		score_ef_dx = -3;
		// For "+50", 3 characters: (3 * 6 / 3 + 1) * 4 = 28 popup frames, and the fade lasts 48.
		score_ef_c = (score_ef_pointS.Length * 6/Mathf.Abs(score_ef_dx)+1)*4;
		score_ef_time = score_ef_c + 20;
	}

	public void playTime(){
		// プレイ時間　左からHour:Minute
		tDd.drawImage(g,img_clock,1,222,0,0,56,17);
		tDd.drawImage_Num(g,img_num,tCw.String_zero(gD.time_hour,2),19,225,8,11,-1); //時
		int plus_a = 0;
		// The colon swaps between two 2 pixel slices of the clock image every 20 frames.
		if(plyaTime_count %40 < 20){
			plus_a = 1;
		}
		tDd.drawImage(g,img_clock,36,223,56+plus_a*2,0,2,17);
		tDd.drawImage_Num(g,img_num,tCw.String_zero(gD.time_minute,2),39,225,8,11,-1); //分
		plyaTime_count ++;
		// The counter wraps after 1000, and on the wrap frame MyWork.gcStatic runs, once every
		// 1001 frames.
		if(plyaTime_count > 1000){
			plyaTime_count = 0;
		}
		if(plyaTime_count == 0){
			MyWork.gcStatic ();
		}
	}

	// 座標指定可マップ上にプレイタイム表知するときに使う
	public void playTime(int x,int y){
		// y is taken as the baseline, so drawing starts 11 pixels above it.
		y -= 11;
		tDd.drawImage_Num(g,img_num,tCw.String_zero(gD.time_hour,2),x,y+2,8,11,-1); //時
		int plus_a = 0;
		if(plyaTime_count %40 < 20){
			plus_a = 1;
		}
		tDd.drawImage(g,img_clock,x + 14+3 ,y,57+plus_a*2,0,2,17);
		tDd.drawImage_Num(g,img_num,tCw.String_zero(gD.time_minute,2),x + 14+6,y+2,8,11,-1); //分
		plyaTime_count ++;
		if(plyaTime_count > 1000){
			plyaTime_count = 0;
		}
		// プレイ時間加算
		gD.playTime();
	}

	public void scorePlus(){
		// スコア増減
		int sa = Mathf.Abs(gD.score - gD.scoreP)/10;
		if(sa == 0){
			sa = 1;
		}
		if(gD.scoreP < gD.score){
			gD.scoreP += sa;
		}else if(gD.scoreP > gD.score){
			gD.scoreP -= sa;
		}
		// スコア表示獲得点チェック
		score_ef_point = getNewAddScore ();
		if(score_ef_point != 0){
			score_ef_set();
		}
	}

	// スコア表示移勅のためのスコアを算出するメソッド
	public int getNewAddScore(){
		// Returns the change since the last call and records the new score, so each change is
		// reported once.
		if(score_old != gD.score){
			int n = gD.score-score_old;
			score_old = gD.score;
			return n;
		}
		return 0;
	}
}
