/*
 * Runs the title scene. init loads images, builds the scrolling world map and cloud layer, pads
 * the high score to eight digits, starts BGM 0 and preselects the second entry when a save exists.
 * exe runs every frame: soft keys and menu input come first and may set sn.nextSene and return
 * early, then map, clouds, a dark veil, logo, menu, high score and footer are drawn unless
 * PixelDraw.drawSkip skips the frame. The nested WorldMap and Cloud classes move by Time.deltaTime
 * with at least one pixel per frame.
 */
using UnityEngine;

using Home;
using My;

public class Title : commonMain {
	GameData gD;
	nowLoading nL;

	Image rogo;
	Image c;

	Image img_score;

	string score = string.Empty;

	int select;
	int selectMax;

	Image[] img_cloud = new Image[3];

	/// <summary>
	/// Drawn in this order and indexed by select; selectMax is set to 4 in init, matching these
	/// four entries for the wraparound.
	/// </summary>
	string[] titleMenu = new string[]{"はじめから","つづきから","ネットランキング","AORYUのHPへ"};

	// 雲
	Cloud cloud;

	Image c2;

	public Title (Sene s, Data d,Graphics gr,Keys k,commonVolumeDraw2 cv,GameData gd) : base(s,d,gr,k,cv) {
		gD = gd;
	}
	public void init(){
		tDw.setSoftLabel (data.mainFrame, "終了", "説明");
		rogo = tDd.load_image ("Image/title/rogo.gif");
		c = tDd.load_image ("Image/title/c.gif");
		img_score = tDd.load_image ("Image/title/highscorelogo.gif");

		worldmap = new WorldMap (tDd,g);
		cloud = new Cloud (tDd,g);

		c2 = tDd.load_image ("Image/title/c2.png");

		score = string.Empty;
		string sc = string.Empty + data.D_SP.op[6];
		// Left-pads with zeros to eight characters: 1234 becomes 00001234, while a longer score is
		// kept as is.
		for(int i=sc.Length;i<8;i++){
			score += "0";
		}
		score += sc;

		select = 0;
		selectMax = 4;
		so.BGM (0);
		// 復帰ロードみせるロード
		if (gD.isSave() == true) {
			select = 1;
		}
	}
	public void exe(){
		if(keys.SOFT1()){
			// On other platforms SOFT1 does nothing here, and the menu keys below are still
			// checked in the same frame.
			if(UnityEngine.Application.platform == RuntimePlatform.Android || UnityEngine.Application.platform == RuntimePlatform.WindowsPlayer || UnityEngine.Application.platform == RuntimePlatform.OSXPlayer){
					// バック
					sn.nextSene = sn.END;
					return;
			}
		}else if(keys.SOFT2()){
			sn.nextSene = sn.EXPLAIN;
			return;
		}
		if (keys.SELECT ()) {
			// メニュー決定
			so.SE (0);
			if (select == 0) {
				gD.newGame (0);
				sn.nextSene = sn.MAP;
				My.GameData.saveindexnow = -1;
				return;
			} else if (select == 1) {
				gD.LoadOrSave = 0;
			
				sn.nextSene = sn.LOAD;
				return;
			} else if (select == 2) {
				MyWork w = new MyWork ();
				// Without a network connection a message window opens and no ranking window is
				// created.
				if(w.isNet() == false){
					InfoWindow.makeOK ("ネット接続がありません！");
					return;
				}
				// The ranking prefab is placed under the object named Canvas, which
				// GameObject.Find must locate in the scene.
				GameObject pre = w.loadInstantiateUI ("Prefabs/Ranking", GameObject.Find ("Canvas").transform);
				pre.transform.localScale = Vector3.one; // これ入れないとスケールが変わってしまう
				pre.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, -70);
				RankingWindow rw = pre.GetComponent<RankingWindow> ();
				rw.init (0);
			} else if (select == 3) {
				tips_Doja3_http h = new tips_Doja3_http ();
				h.browser ("https://maker.example/m/");
			} else if (select == 4) {
				tips_Doja3_http h = new tips_Doja3_http ();
				h.browser ("http://support.example/mb/sup.html");
			}
		} else if (keys.UP ()) {
			so.SE (1);
			// Up from the first entry wraps to selectMax - 1 = 3, and down from the last wraps to
			// 0.
			select --;
			if (select < 0) {
				select = selectMax - 1;
			}
		} else if (keys.DOWN ()) {
			so.SE (1);
			select ++;
			if (select >= selectMax) {
				select = 0;
			}
		}

		if(PixelDraw.drawSkip()){
			return;
		}
		// 世界が動く
		worldmap.draw ();

		// 雲
		cloud.draw ();

		// Laid over the map and clouds before the logo and text are drawn, so only the moving
		// background is dimmed.
		tDd.setColor (g, 0, 0, 0, 80);
		tDd.fillRect (g, 0, 0, 240, 240);
		tDd.drawImage (g, rogo, 0, 0);


		for(int i=0;i<titleMenu.Length;i++){
			if(select == i){
				// Entries start at y 154 and sit 13 pixels apart; the selected one is white, the
				// others gray.
				tDd.drawStringHuti (g, titleMenu[i], tC2.center240_xS(titleMenu[i]), 130+13*i+24, 255, 255, 255);
			}else{
				tDd.drawStringHuti (g, titleMenu[i], tC2.center240_xS(titleMenu[i]), 130+13*i+24, 130, 130, 130);
			}
		}
		if (data.D_SP.op [6] > 0) {
			// Centers the logo together with a 48 pixel span kept for the score drawn to its
			// right.
			int img_sc_x = (240-img_score.getWidth ()-48)/2;
			tDd.drawImage (g, img_score, img_sc_x, 214);
			tDd.drawStringHuti (g, score, img_sc_x + img_score.getWidth () + 1, 223, 255, 255, 255,100,100,100);
		}
		// Semi-transparent strip from y 228 past the bottom edge, behind the footer images.
		tDd.setColor (g, 0, 0, 0,150);
		tDd.fillRect (g, 0, 228, 240, 16);
		tDd.drawImage (g, c, 21, 230);


		tDd.drawImage (g, c2, 125, 229);

		cVD.draw();
		tDd.unlock(g);
		tCw.sleepWait(0);
	}
	private WorldMap worldmap;
	class WorldMap{
		private MyWork w;
		private tips_Doja5_draw tDd;
		private Graphics g;
		private Image img;
		private int range_x_min;
		private int range_x_max;
		private int range_y_min;
		private int range_y_max;

		private int dir_x;
		private int dir_y;

		private Vector2 next_pos;
		private Vector2 now_pos;
		private int speed = 1;

		public WorldMap(tips_Doja5_draw d,Graphics g){
			w = new MyWork ();
			tDd = d;
			this.g = g;
			img = tDd.load_image ("Image/title/worldmap.png");
			// Negative when the map is larger than the screen: a 400 pixel wide map gives -160,
			// the farthest left it can shift and still cover the screen.
			range_x_min = 240 - img.getWidth ();
			range_y_min = 240 - img.getHeight ();
			now_pos = makePos ();
			makeNewPos ();
		}
		public void draw(){
			tDd.drawImage(g,img,(int)now_pos.x,(int)now_pos.y);
			move ();
		}
		void makeNewPos(){
			// 次のポジションを決める
			// 方向とスピードを出す
			next_pos = makePos ();
			// dir_x and dir_y become the sign of the gap, -1, 0 or 1, so both axes move at the
			// same rate and travel is diagonal until one axis arrives.
			dir_x = (int)(next_pos.x - now_pos.x);
			if (dir_x != 0) {
				dir_x /= Mathf.Abs(dir_x);
			}
			dir_y = (int)(next_pos.y - now_pos.y);
			if (dir_y != 0) {
				dir_y /= Mathf.Abs(dir_y);
			}
			// A new speed, in pixels per second, is drawn for each leg.
			speed = w.random (100) + 1;
		}
		Vector2 makePos(){
			// Negates w.random over the overhang: for range_x_min -160 the call gets 160 and the
			// offset comes out zero or negative.
			return new Vector2 (-w.random (-range_x_min), -w.random (-range_y_min));
		}
		void move(){ 
			float distance = speed * Time.deltaTime;
			// At least one pixel per frame, so slow legs and high frame rates still move.
			if (distance < 1.0f) {
				distance = 1.0f;
			}
			now_pos.x += distance * dir_x;
			now_pos.y += distance * dir_y;
			// Overshoot is clamped to the target on each axis; only when both coordinates match
			// exactly is a new target chosen.
			if (dir_x > 0) {
				if (now_pos.x >= next_pos.x) {
					now_pos.x = next_pos.x;
				}
			} else if (dir_x < 0) {
				if (now_pos.x <= next_pos.x) {
					now_pos.x = next_pos.x;
				}
			}
			if (dir_y > 0) {
				if (now_pos.y >= next_pos.y) {
					now_pos.y = next_pos.y;
				}
			} else if (dir_y < 0) {
				if (now_pos.y <= next_pos.y) {
					now_pos.y = next_pos.y;
				}
			}
			if (now_pos.x == next_pos.x && now_pos.y == next_pos.y) {
				// ポジションに到達したので次を見つける
				makeNewPos ();
			}
		}
	}

	class Cloud{
		private MyWork w;
		private tips_Doja5_draw tDd;
		private Graphics g;
		/// <summary>
		/// Fixed pool of 50 slots, where a null slot is free.
		/// </summary>
		private one[] cloud = new one[50];
		private int cloud_count;
		private Image[] img = new Image[3];
		public Cloud(tips_Doja5_draw d,Graphics g){
			w = new MyWork ();
			tDd = d;
			this.g = g;
			for (int i = 0; i < img.Length; i++) {
				img [i] = tDd.load_image ("Image/title/cloud" + (i + 1) + ".png");
			}

			// Starts with ten clouds scattered over the whole screen.
			makeCloud (10);
		}
		public void draw(){
			for (int i = 0; i < cloud.Length; i++) {
				if (cloud [i] != null) {
					// A cloud that left the screen frees its slot, and when w.kakuritu(50) is
					// true, 1 + w.random(3) clouds enter from the right edge; they may fill a
					// later slot and be drawn in this same pass.
					if (cloud [i].isDead () == true) {
						cloud [i] = null;
						cloud_count--;
						if (w.kakuritu (50) == true) {
							makeCloudSide (1 + w.random (3));
						}
					} else {
						// 動かす
						cloud [i].draw (tDd, g);
					}
				}
			}
		}
		private void makeCloud(int num){
			for (int i = 0; i < num; i++) {
				makeCloud ();
			}
		}
		private void makeCloudSide(int num){
			for (int i = 0; i < num; i++) {
				makeCloudSide ();
			}
		}
		private void makeCloud(){
			one c = new one (img[w.random(3)] ,makePos (),makeSpeed());
			if (addCloud (c)) {
				cloud_count++;
			}
		}
		private void makeCloudSide(){
			one c = new one (img[w.random(3)] ,makePosY (),makeSpeed());
			if (addCloud (c)) {
				cloud_count++;
			}
		}
		/// <summary>
		/// Returns false when all 50 slots are full; the new cloud is then dropped and cloud_count
		/// is not raised.
		/// </summary>
		private bool addCloud(one c){
			for (int i = 0; i < cloud.Length; i++) {
				if (cloud [i] == null) {
					cloud [i] = c;
					return true;
				}
			}
			return false;
		}
		private Vector2 makePos(){
			return new Vector2 (w.random (240), w.random (240));
		}
		private Vector2 makePosY(){
			// Spawns at x 240, just past the right edge, at a random height.
			return new Vector2 (240, w.random (240));
		}
		private int makeSpeed(){
			return w.random (100) + 100;
		}
		private class one{
			private Image img;
			private Vector2 pos_now;
			private bool dead;
			private int speed = 1;
			public one(Image img,Vector2 pos,int speed){
				this.img = img;
				this.pos_now = pos;
				this.speed = speed;
			}
			public bool isDead(){
				return dead;
			}
			public void draw(tips_Doja5_draw tdd,Graphics g){
				tdd.drawImage (g, img, (int)pos_now.x, (int)pos_now.y);
				move ();
			}
			private void move(){
				// Moves left at the cloud's speed, one pixel per frame at least, and is marked
				// dead past x -50.
				float distance = speed * Time.deltaTime;
				if (distance < 1.0f) {
					distance = 1.0f;
				}
				pos_now.x -= distance;
				if (pos_now.x < -50) {
					dead = true;
				}
			}
		}
	}
}
