/*
 * Runs the game-over screen. init clears the soft labels, loads the logo and tiled background,
 * starts BGM 12, counts the game over in the ranking data and saves through the GameData scene
 * object. exe runs every frame: SELECT turns on the score display from the event drawer, and once
 * shop_score returns false the scene switches to the title. Until then it redraws background,
 * centered logo, score and volume overlay unless PixelDraw.drawSkip skips the frame. The nested
 * DropChara drops randomly chosen characters for which gd.ifChara holds, timed by Time.deltaTime.
 */
using System.Collections.Generic;
using UnityEngine;

public class Over : commonMain {
	MyWork w;

	Image img_over;

	int alpha;

	GameData gD;

	commonBar cB;
	Image img_back;

	Graphics g;
	Event eventt;

	int sene;
	bool draw_score;
	float logo_scale = 1.0f;

	public Over (Sene s, Data d,Graphics gr,Keys k,commonVolumeDraw2 cv,GameData gd) : base(s,d,gr,k,cv) {
		g = gr;
		gD = gd;
		// cB is built here, so its icon images load when the scene object is created, not in init.
		cB = new commonBar (g,gd);
	}

	public void init(){
		w = new MyWork ();
		tDw.setSoftLabel(data.mainFrame,string.Empty,string.Empty);
		eventt = new Event (g,gD,keys,data,so);
		// sene is the step counter: 0 waits for SELECT, 1 shows the score until it finishes, 2
		// hands control to the title scene.
		sene = 0;
		draw_score = false;
		alpha = 0;
		img_over = tDd.load_image ("Image/over/gameover_logo.png");
		img_back = tDd.load_image ("Image/over/gameover_back.png");
		logo_scale = 1.0f;
		so.BGM (12);

		RankingSendData rsd = RankingSendData.getRankingSendData ();
		// Bumps the shared ranking record's game-over count once per entry into this scene.
		rsd.over++;

		// セーブ
		GameObject gob = GameObject.Find ("GameData");
		// GameObject.Find returns null when no active object is named GameData, so this save
		// depends on that object being in the scene.
		gob.GetComponent<My.GameData> ().save ();
	}
	public void exe(){
		if(sene==0 && keys.SELECT()){
			// スコア表示
			draw_score = true;
			sene ++;
		}
		if(sene==0){
		}else if(sene==1 && draw_score==false){
			sene ++;
		}
		if(sene==2){
			sn.nextSene = sn.TITLE;
		}else{
			if(PixelDraw.drawSkip()){
				return;
			}

			// Eight rows and columns of 32 pixel tiles cover 256 pixels, more than the 240 pixel
			// screen.
			for(int i=0;i<8;i++){
				for(int ii=0;ii<8;ii++){
					tDd.drawImage(g,img_back,ii*32,i*32);
				}
			}

			int w = (int)(img_over.getWidth () * logo_scale);
			int h = (int)(img_over.getHeight () * logo_scale);
			// Centers the scaled logo: a 200 pixel wide logo lands at x = 20.
			int x = (240 - w) / 2;
			int y = (240 - h) / 2;
			tDd.drawImage (g, img_over,x,y);

			if(draw_score){
				if (eventt.eDr.shop_score (g) == false) {
					draw_score = false;
				}
			}
			cVD.draw();
			tDd.unlock(g);
			tCw.sleepWait(0);
		}
	}

	class DropChara{
		// キャラクター降る
		private MyWork w;
		private tips_Doja5_draw tDd;
		private Graphics g;
		private GameData gd;
		private Image[] img_c = new Image[6];
		private List<Chara> list_c = new List<Chara>();
		private float wait_time;
		public DropChara(Graphics g,tips_Doja5_draw tdd,MyWork w,GameData gd){
			tDd = tdd;
			this.g = g;
			this.w = w;
			this.gd = gd;
			for (int i = 0; i < img_c.Length; i++) {
				// 仲間にしたキャラクターだけ
				if (gd.ifChara (i + 1) == true) {
					// 6種あるうちのランダムなキャラ画像を用意
					int img_num = w.random (6) + 1;
					try{
						img_c [i] = tDd.load_image ("Image/over/c_" + (i + 1) + "_" + img_num);
					}catch(System.Exception){
						img_c [i] = tDd.load_image ("Image/over/c_" + (i + 1) + "_" + 1);
					}
				}
			}
		}
		public void draw(){
			for (int i = 0; i < list_c.Count; i++) {
				Chara c = list_c [i];
				c.draw ();
				if (c.isDead () == true) {
					list_c.RemoveAt (i);
					i--;
				}
			}
			// キャラクター追加
			makeChara();
		}
		/// <summary>
		/// wait_time starts at zero, so the first call spawns a character at once; later spawns
		/// come every 0.5 to 1.5 seconds.
		/// </summary>
		void makeChara(){
			wait_time -= Time.deltaTime;
			if (wait_time > 0.0f) {
				return;
			}
			wait_time = UnityEngine.Random.Range (0.5f, 1.5f);
			Chara c = new Chara (g, tDd, getCharaImg ());
			list_c.Add (c);
		}

		Image getCharaImg(){
			// 仲間になっているキャラがランダムで選ばれる
			int max = 100;
			// Tries up to 100 random slots and returns null if none was hit holding an image, as
			// when no character passed gd.ifChara.
			while (max > 0) {
				max--;
				int chara_num = w.random (img_c.Length);
				if (img_c [chara_num] != null) {
					return img_c [chara_num];
				}
			}
			return null;
		}

		class Chara{
			private tips_Doja5_draw tDd;
			private Graphics g;
			private Image img;
			private float x;
			private float y;
			private bool dead;
			private int speed = 1;
			private float scale = 1.0f;

			public Chara(Graphics g,tips_Doja5_draw tdd,Image img){
				tDd = tdd;
				this.g = g;
				this.img = img;
				x = UnityEngine.Random.Range (0,240);
				y = -50f;
				// ランダムなスピードで落下
				speed = UnityEngine.Random.Range (50, 200);
			}
			public void draw(){
				g.drawScaledImageCenter (img, (int)x, (int)y, (int)(img.getWidth () * scale), (int)(img.getHeight () * scale));
				move ();
			}
			public bool isDead(){
				return dead;
			}
			void move(){
				y += speed * Time.deltaTime;
				// Marked dead once 100 pixels below the 240 pixel screen, so the sprite has fully
				// left the view.
				if (y > 240 + 100) {
					dead = true;
				}
				// Grows 0.2 per second and snaps back at 1.1, a pulse of about half a second.
				scale += 0.2f * Time.deltaTime;
				if (scale > 1.1f) {
					scale = 1.0f;
				}
			}
		}
	}
}
