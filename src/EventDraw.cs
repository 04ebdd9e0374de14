/// <summary>
/// Draws event-scene UI and runs the shop screens that events open. Dialogue, window frames and
/// choice lists go through a tips_EventDraw instance, and every picture and string goes through a
/// tips_Doja5_draw helper. Each shop method (item trade, upgrade, composition, inn, password,
/// score) is a per-frame state machine whose *_sene field selects the step. Step 0 loads images
/// into the shared img_shop array, input moves between steps, and step 99 disposes the images,
/// resets the step to 0 and returns false; the caller keeps calling while it returns true. Party,
/// gold and item data all live in GameData. Fades and screen shake are set up by wipe_fade_set and
/// shake_set and then advanced one frame per call.
/// </summary>
public class EventDraw {


	/// <summary>
	/// Holds the state that the dialogue and select routines keep between frames; mes, win, select,
	/// winOff and winStatus all forward to it.
	/// </summary>
	public tips_EventDraw tED;
	private GameData gD;
	private Keys keys;
	private Data data;
	private Sound so;
	/// <summary>
	/// Performs all image loading and drawing in this class.
	/// </summary>
	private tips_Doja5_draw tDd = new tips_Doja5_draw();
	/// <summary>
	/// Supplies random numbers, line and comma splitting, and text width for shop_score and shake.
	/// </summary>
	private tips_CLDC1_work tCw = new tips_CLDC1_work();
	/// <summary>
	/// Reads the bonus table text file for shop_score.
	/// </summary>
	private tips_txt_load ttl = new tips_txt_load();
	
	/// <summary>
	/// Window frame loaded once in the constructor; win and win2 both take their position from this
	/// image's size.
	/// </summary>
	public Image img_window;
	public Image img_window2;
	public Image img_okuri;
	/// <summary>
	/// Shared by every shop method: each allocates its own array in step 0 and disposes every entry
	/// in step 99, so the indices mean different images in each shop.
	/// </summary>
	public Image[] img_shop;
	/// <summary>
	/// Face sheet for the current speaker, replaced by win2_set only when the face id changes.
	/// </summary>
	public Image img_win2;
	public string win2_name_ = "？？？";
	/// <summary>
	/// Starts at -1, so the first win2_set call always loads a sheet.
	/// </summary>
	public int win2_Index = -1;
	/// <summary>
	/// Column of the 50x50 face cell within the sheet; win2_fY is the row.
	/// </summary>
	public int win2_fX;
	public int win2_fY;
	/// <summary>
	/// Horizontal slide offset of the face: starts at -6 and rises by 2 per draw until it reaches
	/// 0.
	/// </summary>
	public int win2_face_X = -6;
	/// <summary>
	/// Face alpha, raised by 50 per draw and clamped at 255.
	/// </summary>
	public int win2_face_a;
	
	/// <summary>
	/// Set from outside to end the choice list; select consumes it and clears it.
	/// </summary>
	public bool select_end;
	public string[] select_str;
	
	/// <summary>
	/// Step of shop_item: 0 load, 1 buy/sell menu, 2 buy list, 3 sell list, 4 pick buyer, 5 pick
	/// seller, 6 not enough gold, 7 bag full, 8 specials of a shop item, 9 specials of an owned
	/// item, 99 close.
	/// </summary>
	private int shop_item_sene;
	private int shop_item_menu_c;
	private int shop_item_list_c;
	private int shop_item_cha_c;
	/// <summary>
	/// Item IDs offered for sale; shop_item_set must fill it before shop_item's step 0 sizes the
	/// quantity array from it.
	/// </summary>
	public int[] shop_item_list;
	/// <summary>
	/// Quantity chosen for each offered row, kept within 0 to 99, with the same length as
	/// shop_item_list.
	/// </summary>
	private int[] shop_item_list_num;
	/// <summary>
	/// Index of the first visible row; twelve rows are drawn from here.
	/// </summary>
	private int shop_item_list_pos;
	/// <summary>
	/// Buy price as a percentage of base price, computed in step 0 from party specials.
	/// </summary>
	private int shop_item_kakaku; // 買値
	/// <summary>
	/// Sell price as a percentage of base sell value, computed in step 0 from party specials.
	/// </summary>
	private int shop_item_urine; // 売り値
	
	// 所持特殊効果アイテム一覧
	private int shop_specialList_sene;
	/// <summary>
	/// Cursor row in the special-effect list, clamped to 0..9.
	/// </summary>
	private int shop_specialList_c;
	private Image[] img_shop2;
	
	// 強化
	private int shop_up_sene;
	/// <summary>
	/// Party member whose equipment is being upgraded; shop_up_eq_c is the equipment slot 0..3,
	/// read from Chara columns 17..20.
	/// </summary>
	private int shop_up_chara_c;
	private int shop_up_eq_c;
	
	// 合成
	private int shop_comp_sene;
	/// <summary>
	/// Member whose equipped item receives the special effect.
	/// </summary>
	private int shop_comp_chara_c;
	/// <summary>
	/// Member whose bag supplies the material item.
	/// </summary>
	private int shop_comp_chara2_c;
	/// <summary>
	/// Equipment slot 0..3 of the receiving member.
	/// </summary>
	private int shop_comp_eq_c;
	
	/// <summary>
	/// Cursor and scroll top of the material list, over CharaItemMax bag slots.
	/// </summary>
	private int shop_comp_list_c;
	private int shop_comp_list_pos;
	/// <summary>
	/// Name of the special just added, kept for the result message in step 9.
	/// </summary>
	private string spname = "";
	
	// 宿屋
	public int shop_hotel_coin;
	/// <summary>
	/// Step of shop_hotel; shop_hotel_c is the menu cursor, 0 for stay and 1 for leave, and
	/// shop_hotel_coin is the price set from outside.
	/// </summary>
	private int shop_hotel_sene;
	private int shop_hotel_c;
	
	// 暗号
	private int shop_pass_sene;
	private int shop_pass_c;
	/// <summary>
	/// Frame counter used to blink the password cursor; wraps to 0 after 999.
	/// </summary>
	private int shop_pass_anime;
	/// <summary>
	/// Column (0..9) and row (0..5) of the cursor on the kana grid.
	/// </summary>
	private int shop_pass_cX;
	private int shop_pass_cY;
	private string[] shop_pass_pass2;
	private int[] shop_pass_item;
	/// <summary>
	/// Password typed so far, at most 15 characters, built from the half-width kana table.
	/// </summary>
	private string shop_pass_pass = "";
	private string shop_pass_itemName = "";
	/// <summary>
	/// Password checker created in step 0 of shop_pass.
	/// </summary>
	private AngoYaLib angolib;
	
	// 実績報酬
	private int shop_score_sene;
	/// <summary>
	/// Index in gD.bonus from which the next scan resumes; reset to 0 on close.
	/// </summary>
	private int shop_score_bonus;
	/// <summary>
	/// Bonus names and scores read from the bonus file, stored in the order of the non-comment
	/// rows.
	/// </summary>
	private string[] shop_score_bonusName;
	private int[] shop_score_score;
	/// <summary>
	/// Two centred text lines on the score panel.
	/// </summary>
	private string shop_score_str1 = "", shop_score_str2 = "";
	
	
	// ワイプ・フェード
	private int wipe_fade_set_group;
	/// <summary>
	/// Fade colour components, 0..255, as parsed by wipe_fade_set.
	/// </summary>
	private int wipe_fade_set_R;
	private int wipe_fade_set_G;
	private int wipe_fade_set_B;
	/// <summary>
	/// Number of frames the fade lasts, never below 1.
	/// </summary>
	private int wipe_fade_set_loop;
	/// <summary>
	/// Set at the end of a group-1 fade and cleared when a group-0 fade starts, so wipe_fade_wait
	/// keeps the screen covered between them.
	/// </summary>
	public bool wipe_fade_c_wait;
	private int wipe_fade_c_count;
	private double wipe_fade_c_alpha;
	/// <summary>
	/// Alpha change per frame, recomputed at the start of each fade.
	/// </summary>
	private double wipe_fade_c_dAlpha = 1.0;
	
	// 画面振動
	public bool shake_on;
	/// <summary>
	/// Frame budget of the shake, counted in Etc.getFrameIncrement() units.
	/// </summary>
	private int shake_set_loop;
	/// <summary>
	/// Shake offset in pixels.
	/// </summary>
	private int shake_set_w = 1;
	private int shake_c_count;
	/// <summary>
	/// Direction index 0..3 used on the last frame, so the next frame can pick a different one.
	/// </summary>
	private int shake_c_hoko;
	
	
	
	
	/// <summary>
	/// Keeps the shared game objects and loads the three dialogue images; the face sheet and shop
	/// images are loaded later, on demand.
	/// </summary>
	public EventDraw(GameData gd, Keys k, Data dt, Sound s) {
		this.gD = gd;
		this.keys = k;
		this.data = dt;
		this.so = s;
		
		tED = new tips_EventDraw();
		
		// 画像読み込み
		img_window = tDd.load_image("Image/event/window.gif");
		img_window2 = tDd.load_image("Image/event/window2.gif");
		img_okuri = tDd.load_image("Image/event/okuri.gif");
	}


	// 会話
	public bool mes(Graphics g) {
		// Draws the current message lines with the text origin at (12,169) and the page-advance
		// mark.
		return tED.mes(g, mes_str, 12, 169, 0, img_okuri);
	}
	// 会話座標上詰め
	public bool mes2(Graphics g) {
		// Same as mes, but the text starts at x=70 so it clears the 50-pixel face that win2_face
		// draws near x=11.
		return tED.mes(g, mes_str, 70, 182, 0, img_okuri);
	}
	/// <summary>
	/// Starts as four empty lines and is replaced whole by mesSet.
	/// </summary>
	public string[] mes_str = {"", "", "", ""}; 
	public void mesSet(string[] str) {
		// Copies element by element, so later changes to the caller's array do not alter the shown
		// text.
		mes_str = new string[str.Length];
		for (int i = 0; i < str.Length; i++) {
			mes_str[i] = str[i];
		}
	}
	public void mesSelect() {
		// Only passes the key on while tED is waiting for a page advance; at any other time the
		// press is ignored.
		if (!tED.isMesWaitNow()) return;
		tED.mes_key = true;
	}

	// ウィンドウ枠
	public bool win(Graphics g) {
		// Centres the frame on the 240-pixel-wide screen and puts its bottom 20 pixels above the
		// screen's bottom; for example, a 216x70 image lands at (12,150).
		int x = (240 - img_window.getWidth()) / 2;
		int y = 240 - img_window.getHeight() - 20;
		return tED.win(g, img_window, x, y, true);
	}
	// ウィンドウ枠2
	public bool win2(Graphics g) {
		// Uses img_window's size rather than img_window2's, so this frame is placed at the same
		// spot as win's.
		int x = (240 - img_window.getWidth()) / 2;
		int y = 240 - img_window.getHeight() - 20;
		return tED.win(g, img_window2, x, y, true);
	}
	// 顔
	public void win2_face(Graphics g) {
		// Fades the face in over six calls: 0, 50, ... 250, then 300 clamped to 255.
		win2_face_a += 50;
		if (win2_face_a >= 255) win2_face_a = 255;
		
		img_win2.setAlpha(win2_face_a);
		// Picks a 50x50 cell: with fX=2 and fY=1 the source is (100,50); the face is drawn at 11
		// plus the slide offset.
		tDd.drawImage(g, img_win2, 11 + win2_face_X, 159, 0 + 50 * win2_fX, 0 + 50 * win2_fY, 50, 50);
		// The offset runs -6, -4, -2, 0 and then stays at 0, a short slide to the right.
		if (win2_face_X == 0) {
			win2_face_X = 0;
		} else {
			win2_face_X += 2;
		}
	}
	// 顔再配置
	public void win2_face_set() {
		win2_face_X = -6;
		win2_face_a = 0;
	}
	// 名前
	public void win2_name(Graphics g) {
		tDd.drawStringKage(g, win2_name_, 65, 167, 170, 230, 255);
	}
	// ウィンドウ変更
	public void win2_set(int id, int x, int y, string name) {
		// Reloads the sheet only when the id changes; cell and name are updated on every call.
		if (id != win2_Index) {
			win2_Index = id;
			// the previous speaker's face is released before the next is loaded
			if (img_win2 != null) {
				img_win2.dispose();
			}
			// The sheet path is built from the id.
			img_win2 = tDd.load_image("Image/event/face" + win2_Index + ".gif");
		}
		win2_fX = x;
		win2_fY = y;
		win2_name_ = name;
	}
	
	// 選択
	public bool select(Graphics g) {
		// Draws the list every frame and returns false exactly once after select_end is set,
		// clearing the flag for the next list.
		tED.select(g, 12, 169, select_str);
		if (select_end) {
			select_end = false;
			return false;
		}
		return true;
	}
	// 選択肢設定
	public void select_set(string[] str) {
		select_str = new string[str.Length];
		// select_str ends up referring to the caller's array itself, not a copy.
		select_str = str;
	}
	// ウィンドウ閉じ
	public void winOff() {
		// Only raises the flag; tED carries out the closing when it next draws the window.
		tED.winClose = true;
	}
	public int winStatus() {
		// Status value kept by tED for the window.
		return tED.win_status;
	}
	
	
	
	// ショップ/自由売買・購入
	public void shop_item_set(int[] list) {
		// Copies the list, so the caller's array can be reused; this must run before shop_item's
		// step 0.
		shop_item_list = new int[list.Length];
		for (int i = 0; i < list.Length; i++) {
			shop_item_list[i] = list[i];
		}
	}
	// return;
	// true:continue false:break;
	public bool shop_item(Graphics g) {
		// Input for the current step is handled first, then the w_* flags chosen by that step
		// decide which panels are drawn this frame.
		bool r = true;
		
		bool w_list = false;
		bool w_getList = false;
		bool w_kakakuNow = false;
		bool w_kakaku = false;
		bool w_notice = false;
		bool w_special = false;
		
		string naiyou = "";
		int[] naiyouNum = new int[1];
		int itemIndex = 0;
		
		if (shop_item_sene == 0) {
			// Image indices: 0 menu, 1 coin, 2 item list, 3 description, 4 character list, 5
			// notice, 6 item icons, 7 scroll arrows.
			img_shop = new Image[8];
			img_shop[0] = tDd.load_image("Image/event/shop_menu.gif");
			img_shop[1] = tDd.load_image("Image/event/shop_coin.gif");
			img_shop[2] = tDd.load_image("Image/event/shop_itemlist.gif");
			img_shop[3] = tDd.load_image("Image/event/shop_explain.gif");
			img_shop[4] = tDd.load_image("Image/event/shop_charalist.gif");
			img_shop[5] = tDd.load_image("Image/event/shop_notice.gif");
			img_shop[6] = tDd.load_image("Image/menu/m_icon_item.gif");
			img_shop[7] = tDd.load_image("Image/event/shop_sankaku.gif");
			shop_item_menu_c = 0;
			shop_item_list_c = 0;
			shop_item_cha_c = 0;
			// Every quantity starts at 0.
			shop_item_list_num = new int[shop_item_list.Length];
			
			// 買値
			shop_item_kakaku = 100;
			int[] spNo;
			// Each special returned by getPartySp(50) lowers the buy percentage by its
			// specialOp[...][0]; for example, values 10 and 5 give 85, so a base price of 200
			// shows as 170.
			spNo = gD.getPartySp(50);
			for (int i = 0; i < spNo.Length; i++) {
				shop_item_kakaku -= gD.specialOp[gD.getSpecialIndex(spNo[i])][0];
			}
			// 売り値
			shop_item_urine = 100;
			// Specials from getPartySp(51) raise the sell percentage instead; one with value 20
			// gives 120.
			spNo = gD.getPartySp(51);
			for (int i = 0; i < spNo.Length; i++) {
				shop_item_urine += gD.specialOp[gD.getSpecialIndex(spNo[i])][0];
			}
			
			// Loading happens in its own frame; input is first read on the next call.
			shop_item_sene = 1;
		} else if (shop_item_sene == 1) {
			w_list = true;
			// Cursor 0 opens the buy list and 1 opens the seller picker; the cursor wraps between
			// the two rows.
			if (keys.SELECT()) {
				so.SE(0);
				if (shop_item_menu_c == 0) { 
					// 買う
					shop_item_sene = 2;
				} else if (shop_item_menu_c == 1) {
					// 売る
					shop_item_sene = 5;
				}
			} else if (keys.num1()) {
				so.SE(2);
				// Cancelling from the menu goes straight to the close step.
				shop_item_sene = 99;
			} else if (keys.UP()) {
				so.SE(1);
				shop_item_menu_c--;
				if (shop_item_menu_c < 0) shop_item_menu_c = 1;
			} else if (keys.DOWN()) {
				so.SE(1);
				shop_item_menu_c++;
				if (shop_item_menu_c > 1) shop_item_menu_c = 0;
			}
		} else if (shop_item_sene == 2) {
			w_list = true;
			w_getList = true;
			if (keys.SELECT()) {
				so.SE(0);
				// An empty order (total 0) does nothing; otherwise the order goes on to the buyer
				// picker only if gold covers the whole total.
				if(shop_buyG()==0){
					
				} else if (gD.gold >= shop_buyG()) {
					// キャラ選択へ
					shop_item_sene = 4;
				}else{
					// 金貨が足りない
					shop_item_sene = 6;
				}
			} else if (keys.num1()) {
				so.SE(2);
				// Leaving the buy list discards every chosen quantity and the scroll position.
				shop_item_list_c = 0;
				shop_item_list_pos = 0;
				for (int i = 0; i < shop_item_list_num.Length; i++) {
					shop_item_list_num[i] = 0;
				}
				shop_item_sene = 1;
			} else if (keys.num3()) {
				// The special list only opens for items in group 1.
				if (gD.ifItemGroup(shop_item_list[shop_item_list_c], 1)) {
					so.SE(0);
					shop_item_sene = 8;
				}
			} else if (keys.UP()) {
				so.SE(1);
				// Moving up from the top visible row scrolls the window up by one.
				if (shop_item_list_c == shop_item_list_pos && shop_item_list_pos != 0) shop_item_list_pos--;
				shop_item_list_c--;
				if (shop_item_list_c < 0) shop_item_list_c = 0;
			} else if (keys.DOWN()) {
				so.SE(1);
				// Moving down from the twelfth visible row scrolls while rows remain below; with
				// 20 items, cursor 11 and top 0, the top becomes 1 and the cursor 12.
				if (shop_item_list_c-11 == shop_item_list_pos && shop_item_list_pos+11 < shop_item_list.Length-1) shop_item_list_pos++;
				shop_item_list_c++;
				if (shop_item_list_c >= shop_item_list.Length) shop_item_list_c = shop_item_list.Length - 1;
			} else if (keys.LEFT()) {
				so.SE(1);
				// Left and right change the quantity of the row under the cursor, clamped to
				// 0..99.
				shop_item_list_num[shop_item_list_c]--;
				if (shop_item_list_num[shop_item_list_c] < 0) shop_item_list_num[shop_item_list_c] = 0;
			} else if (keys.RIGHT()) {
				so.SE(1);
				shop_item_list_num[shop_item_list_c]++;
				if (shop_item_list_num[shop_item_list_c] > 99) {
					shop_item_list_num[shop_item_list_c] = 99;
				}
			} else if (keys.num7()) {
				so.SE(1);
				// Page up moves both cursor and top by 12, clamped at 0.
				shop_item_list_pos -= 12;
				shop_item_list_c -= 12;
				if (shop_item_list_pos < 0) shop_item_list_pos = 0;
				if (shop_item_list_c < 0) shop_item_list_c = 0;
			} else if (keys.num9()) {
				so.SE(1);
				shop_item_list_pos += 12;
				shop_item_list_c += 12;
				// Page down keeps the last page full: with 20 items the top becomes at most 8;
				// with fewer than 12 items that limit is negative and the next line lifts it to 0.
				if (shop_item_list_pos >= shop_item_list.Length-1 - 11) {
					shop_item_list_pos = shop_item_list.Length-1 - 11;
				}
				if (shop_item_list_pos < 0) shop_item_list_pos = 0;
				if (shop_item_list_c >= shop_item_list.Length) shop_item_list_c = shop_item_list.Length - 1;
			}
		} else if (shop_item_sene == 3) {
			w_list = true;
			w_kakaku = true;
			if (keys.SELECT()) {
				// Only filled slots whose item[3] is 0 can be sold; other presses do nothing and
				// play no sound.
				if (gD.CharaItem[shop_item_cha_c][shop_item_list_c] > 0) {
					itemIndex = gD.getItemIndex(gD.CharaItem[shop_item_cha_c][shop_item_list_c]);
					if (gD.item[itemIndex][3] == 0) {
						so.SE(0);
						// Sell value is (base sell value + level*10) * sell percent / 100, at
						// least 1; base 50, level 2 and 120% give 84.
						int sellGold = (gD.item[itemIndex][2] + gD.CharaItemLv[shop_item_cha_c][shop_item_list_c] * 10) * shop_item_urine / 100;
						if (sellGold < 1) sellGold = 1;
						gD.addGold(sellGold);
						// Removes the sold slot from that member's bag.
						gD.itemDelete2(shop_item_list_c, shop_item_cha_c);
					}
				}
			} else if (keys.num1()) {
				so.SE(2);
				shop_item_list_c = 0;
				shop_item_list_pos = 0;
				// Back to the seller picker, with the list scroll reset.
				shop_item_sene = 5;
				w_kakaku = false;
			} else if (keys.num3()) {
				// num3 shows the specials stored on the owned item, for group-1 items only.
				if (gD.ifItemGroup(gD.CharaItem[shop_item_cha_c][shop_item_list_c], 1)) {
					so.SE(2);
					shop_item_sene = 9;
				}
			} else if (keys.UP()) {
				so.SE(1);
				if (shop_item_list_c == shop_item_list_pos && shop_item_list_pos != 0) shop_item_list_pos--;
				shop_item_list_c--;
				if (shop_item_list_c < 0) shop_item_list_c = 0;
			} else if (keys.DOWN()) {
				so.SE(1);
				// The sell list scrolls over all CharaItemMax bag slots, including empty ones.
				if (shop_item_list_c-11 == shop_item_list_pos && shop_item_list_pos+11 < GameData.CharaItemMax-1) shop_item_list_pos++;
				shop_item_list_c++;
				if (shop_item_list_c >= GameData.CharaItemMax) shop_item_list_c = GameData.CharaItemMax-1;
			} else if (keys.num7()) {
				so.SE(1);
				shop_item_list_pos -= 12;
				shop_item_list_c -= 12;
				if (shop_item_list_c < 0) shop_item_list_c = 0;
				if (shop_item_list_pos < 0) shop_item_list_pos = 0;
			} else if (keys.num9()) {
				so.SE(1);
				shop_item_list_pos += 12;
				shop_item_list_c += 12;
				// Page down clamps both the cursor and the top to CharaItemMax-12.
				if (shop_item_list_c >= GameData.CharaItemMax-12) shop_item_list_c = GameData.CharaItemMax-12;
				if (shop_item_list_pos >= GameData.CharaItemMax-12) shop_item_list_pos = GameData.CharaItemMax-12;
			} else if (keys.LEFT()) {

			} else if (keys.RIGHT()) {

			}
		} else if (shop_item_sene == 4) {
			w_list = true;
			w_getList = true;
			w_kakakuNow = true;
			if (keys.SELECT()) {
				so.SE(0);
				// Adds up every chosen quantity so the whole order can be checked against the
				// buyer's free space.
				int itemKosu = 0;
				for (int i = 0; i < shop_item_list_num.Length; i++) {
					itemKosu += shop_item_list_num[i];
				}
				// Refreshes the buyer's item count before the capacity test reads it.
				gD.charaItemNumUpload(shop_item_cha_c);
				// All or nothing: either every unit is added, or nothing is and the bag-full
				// notice (step 7) is shown.
				if (gD.CharaItemNum[shop_item_cha_c] + itemKosu <= GameData.CharaItemMax) {
					for (int i = 0; i < shop_item_list.Length; i++) {
						if (shop_item_list_num[i] > 0) {
							for (int j = 0; j < shop_item_list_num[i]; j++) {
								gD.addItem(shop_item_list[i], shop_item_cha_c);
							}
						}
					}
					// Gold is taken before the quantities are cleared, because shop_buyG totals
					// those quantities.
					gD.gold -= shop_buyG();
					for (int i = 0; i < shop_item_list_num.Length; i++) {
						shop_item_list_num[i] = 0;
					}
					shop_item_cha_c = 0;
					// After a purchase the buyer cursor resets and the buy list stays open for
					// another order.
					shop_item_sene = 2;
				} else {
					// Step 7 reads CharaItemNum for the same member to report the free slots.
					shop_item_sene = 7;
				}
			} else if (keys.num1()) {
				so.SE(2);
				shop_item_cha_c = 0;
				shop_item_sene = 2;
			} else if (keys.UP()) {
				so.SE(1);
				shop_item_cha_c--;
				// The member cursor wraps within PartyNum.
				if (shop_item_cha_c < 0) shop_item_cha_c = gD.PartyNum - 1;
			} else if (keys.DOWN()) {
				so.SE(1);
				shop_item_cha_c++;
				if (shop_item_cha_c >= gD.PartyNum) shop_item_cha_c = 0;
			}
		} else if (shop_item_sene == 5) {
			w_list = true;
			w_kakakuNow = true;
			if (keys.SELECT()) {
				so.SE(0);
				// Confirming a member opens their bag as the sell list.
				shop_item_sene = 3;
			} else if (keys.num1()) {
				so.SE(2);
				shop_item_cha_c = 0;
				shop_item_sene = 1;
			} else if (keys.UP()) {
				so.SE(1);
				shop_item_cha_c--;
				if (shop_item_cha_c < 0) shop_item_cha_c = gD.PartyNum - 1;
			} else if (keys.DOWN()) {
				so.SE(1);
				shop_item_cha_c++;
				if (shop_item_cha_c >= gD.PartyNum) shop_item_cha_c = 0;
			}
		} else if (shop_item_sene == 6) {
			naiyou = "金貨がたりない！";
			w_notice = true;
			w_list = true;
			w_getList = true;
			if (keys.SELECT()) {
				so.SE(0);
				shop_item_sene = 2;
			}
		} else if (shop_item_sene == 7) {
			// Free slots are CharaItemMax minus the current count; with a maximum of 40 and 35
			// held, the message says 5.
			int itemKosu = GameData.CharaItemMax - gD.CharaItemNum[shop_item_cha_c];
			naiyou = "持てない！" + gD.CharaS[shop_item_cha_c][0] + "はあと" + itemKosu + "ｺ持てる。";
			w_notice = true;
			w_list = true;
			w_getList = true;
			w_kakakuNow = true;
			if (keys.SELECT()) {
				so.SE(0);
				shop_item_sene = 4;
			}
		} else if (shop_item_sene == 8) {
			w_list = true;
			w_getList = true;
			w_special = true;
			naiyouNum = new int[3];
			// For a shop item, the specials shown are the item's own itemOp[8..10].
			itemIndex = gD.getItemIndex(shop_item_list[shop_item_list_c]);
			naiyouNum[0] = gD.itemOp[itemIndex][8];
			naiyouNum[1] = gD.itemOp[itemIndex][9];
			naiyouNum[2] = gD.itemOp[itemIndex][10];
		} else if (shop_item_sene == 9) {
			w_list = true;
			w_kakaku = true;
			w_special = true;
			// For an owned item, the specials come from that bag slot's per-item special array.
			naiyouNum = new int[GameData.CharaItemSpMax];
			for (int i = 0; i < naiyouNum.Length; i++) {
				naiyouNum[i] = gD.CharaItemSpecial[shop_item_cha_c][shop_item_list_c][i];
			}
		} else if (shop_item_sene == 99) {
			// Disposes every image and resets to step 0, so the next shop_item call reloads them;
			// the panels below are still drawn this frame with the disposed images.
			for (int i = 0; i < img_shop.Length; i++) {
				img_shop[i].dispose();
			}
			// Quantities and cursors other than the step are left as they are.
			shop_item_sene = 0;
			r = false;
		}
		
		
		// Top-left origin shared by all shop_item panels.
		int x, y;
		x = 1;
		y = 18;
		
		// ウィンドウ表示
		if (w_list) {
			tDd.drawImage(g, img_shop[0], x, y, 0, 0, 64, 29);
			// The menu highlight moves 12 pixels per row.
			tDd.drawImage(g, img_shop[0], x, y + 2 + 12 * shop_item_menu_c, 0, 29, 64, 13);
			tDd.drawStringKage(g, "　か　う　", x + 2, y + 12);
			tDd.drawStringKage(g, "　う　る　", x + 2, y + 12 + 12);
			// 所持金
			tDd.drawImage(g, img_shop[1], x, y + 160);
			tDd.drawStringNum(g, gD.gold, 8, x + 14, y + 160 + 8 + 5);
		}
		
		if (w_list) {
			// アイテムリスト
			tDd.drawImage(g, img_shop[2], x + 64, y, 0, 0, 174, 177);
			// 説明文
			tDd.drawImage(g, img_shop[3], x, y + 177);
		}
		
		// カーソル
		if (w_getList) {
			// The highlight row is placed relative to the scroll top, 13 pixels per row.
			tDd.drawImage(g, img_shop[2], x + 64, y + 4 + 13 * (shop_item_list_c - shop_item_list_pos), 0, 177, 174, 12);
			for (int i = 0; i < 12; i++) {
				// Draws up to 12 rows and skips indices past the end of the list.
				if (shop_item_list_pos+i < shop_item_list.Length) {
					itemIndex = gD.getItemIndex(shop_item_list[shop_item_list_pos+i]);
					// The icon is taken from the sheet column item[5]*12.
					tDd.drawImage(g, img_shop[6], x + 69, y + 12 + 13 * i - 8, 0 + 12 * gD.item[itemIndex][5], 0, 12, 12);
					// Items of type 1 with a positive itemOp[13] show it as a "+n" suffix.
					if (gD.item[itemIndex][5] == 1 && gD.itemOp[itemIndex][13] > 0) {
						tDd.drawStringKage(g, gD.itemS[itemIndex][0] + "+" + gD.itemOp[itemIndex][13], x + 69 + 13, y + 10 + 13 * i + 12 - 8);
					} else {
						tDd.drawStringKage(g, gD.itemS[itemIndex][0], x + 69 + 13, y + 10 + 13 * i + 12 - 8);
					}
					
					// Same unit price rule as shop_buyG: base*percent/100, at least 1; base 3 at
					// 85% is 2, base 1 gives 0 and is raised to 1.
					int shodan = gD.item[itemIndex][1] * shop_item_kakaku / 100;
					if (shodan < 1) shodan = 1;
					tDd.drawStringNum(g, shodan , 8, x + 216 - 48, y + 10 + 13 * i + 12 - 8);
					
					tDd.drawStringKage(g, "x", x + 216, y + 10 + 13 * i + 12 - 8);
					
					tDd.drawStringNum(g, shop_item_list_num[shop_item_list_pos + i], 2, x + 217 + 6, y + 10 + 13 * i + 12 + 1 - 8);
				}
			}
			// ▲
			if (shop_item_list_pos > 0) {
				// The up arrow shows whenever the view is scrolled; the down arrow below shows
				// while rows remain past the twelfth visible row.
				tDd.drawImage(g, img_shop[7], x + 151 - 6, y, 0, 0, 12, 7);
			}
			// ▼
			if (shop_item_list_pos + 11 < shop_item_list.Length-1) {
				tDd.drawImage(g, img_shop[7], x + 151 - 6, y + 161 - 7, 0, 7, 12, 7);
			}
			
			// 現在の合計値段
			tDd.drawStringNum(g, shop_buyG(), 8, x + 187, y + 174);
			
			// 説明文
			itemIndex = gD.getItemIndex(shop_item_list[shop_item_list_c]);
			// Description and, for type-1 items, the stat line of the item under the cursor.
			tDd.drawStringKage(g, gD.itemS[itemIndex][1], x + 6, y + 192);
			// パラメータ
			if (gD.item[itemIndex][5] == 1) {
				tDd.setColor(g, 140, 140, 255);
				tDd.drawString(g, "HP"+gD.itemOp[itemIndex][1] + " SP"+gD.itemOp[itemIndex][2] + " 力"+gD.itemOp[itemIndex][3] + " 守"+gD.itemOp[itemIndex][4] + " 早"+gD.itemOp[itemIndex][5] + " 魔"+gD.itemOp[itemIndex][6], x + 6, y + 192 + 12);
			}
		}
		if (w_kakaku) {
			// The sell list: rows whose slot holds no item (getItemIndex below 0) are left blank.
			tDd.drawImage(g, img_shop[2], x + 64, y + 4 + 13 * (shop_item_list_c - shop_item_list_pos), 0, 177, 174, 12);
			for (int i = 0; i < 12; i++) {
				if (shop_item_list_pos+i < GameData.CharaItemMax) {
					itemIndex = gD.getItemIndex(gD.CharaItem[shop_item_cha_c][shop_item_list_pos+i]);
					if (itemIndex > -1) {
						tDd.drawImage(g, img_shop[6], x + 69, y + 12 + 13 * i - 8, 0 + 12 * gD.item[itemIndex][5], 0, 12, 12);
						string Lv = "";
						if (gD.item[itemIndex][5] == 1 && gD.CharaItemLv[shop_item_cha_c][shop_item_list_pos+i] > 0) {
							Lv = "+" + gD.CharaItemLv[shop_item_cha_c][shop_item_list_pos+i];
						}
						// Unsellable items (item[3] not 0) are drawn in grey, matching the sell
						// check in step 3.
						if (gD.item[itemIndex][3] == 0) {
							tDd.drawStringKage(g, gD.itemS[itemIndex][0] + Lv, x + 69 + 13, y + 10 + 13 * i + 12 - 8);
						} else {
							tDd.drawStringKage(g, gD.itemS[itemIndex][0] + Lv, x + 69 + 13, y + 10 + 13 * i + 12 - 8, 150, 150, 150);
						}
						
						// Same sell formula as step 3, shown per row.
						int urine = (gD.item[itemIndex][2] + gD.CharaItemLv[shop_item_cha_c][shop_item_list_pos+i] * 10) * shop_item_urine / 100;
						if (urine < 1) urine = 1;
						tDd.drawStringNum(g, urine, 8, x + 235 - 48, y + 10 + 13 * i + 12 - 8);
					}
				}
			}
			// ▲
			if (shop_item_list_pos > 0) {
				tDd.drawImage(g, img_shop[7], x + 151 - 6, y, 0, 0, 12, 7);
			}
			// ▼
			if (shop_item_list_pos + 11 < GameData.CharaItemMax-1) {
				tDd.drawImage(g, img_shop[7], x + 151 - 6, y + 161 - 7, 0, 7, 12, 7);
			}
			
			// 説明文
			itemIndex = gD.getItemIndex(gD.CharaItem[shop_item_cha_c][shop_item_list_c]);
			if (itemIndex > -1) {
				tDd.drawStringKage(g, gD.itemS[itemIndex][1], x + 6, y + 192);
				// パラメータ
				if (gD.item[itemIndex][5] == 1) {
					tDd.setColor(g, 140, 140, 255);
					tDd.drawString(g, "HP"+gD.itemOp[itemIndex][1] + " SP"+gD.itemOp[itemIndex][2] + " 力"+gD.itemOp[itemIndex][3] + " 守"+gD.itemOp[itemIndex][4] + " 早"+gD.itemOp[itemIndex][5] + " 魔"+gD.itemOp[itemIndex][6], x + 6, y + 192 + 12);
				}
			}
		}
	
		if (w_kakakuNow) {
			int x2 = (240 - img_shop[4].getWidth()) / 2;
			tDd.drawImage(g, img_shop[4], x2, 50, 0, 0, 67, 117);
			// キャラのみ
			tDd.drawStringKage(g, "選択", x2 + 6, 64);
			// 1行1ｸﾞﾙｰﾌﾟなので
			tDd.drawImage(g, img_shop[4], x2, 69 + 12 * shop_item_cha_c, 0, 117, 67, 12);
			// Names are listed in party order, one 12-pixel row each, under the member highlight.
			for (int i = 0; i < gD.PartyNum; i++) {
				tDd.drawStringKage(g, gD.CharaS[i][0], x2 + 4, 80 + i*12);
			}
		}
		
		// 特殊効果一覧
		if (w_special) {
			// shop_specialList keeps its own step; once it reports closing, control returns to the
			// buy list (8 to 2) or the sell list (9 to 3).
			if (!shop_specialList(g, naiyouNum)) {
				if (shop_item_sene == 8) {
					shop_item_sene = 2;
				}else if (shop_item_sene == 9) {
					shop_item_sene = 3;
				}
			}
		}

		// ショップ案内
		if (w_notice) {
			shop_notice(g, img_shop[5], naiyou);
		}

		

		return r;
	}
	// 特殊効果一覧
	// return;
	// true:continue false:break;
	public bool shop_specialList(Graphics g, int[] spNo) {
		bool r = true;
		
		// Steps: 0 load images, 1 browse, 2 dispose and report closing; the list stays open until
		// num1 is pressed.
		if (shop_specialList_sene == 0) {
			img_shop2 = new Image[2];
			img_shop2[0] = tDd.load_image("Image/event/shop_notice.gif");
			img_shop2[1] = tDd.load_image("Image/menu/m_special.gif");
			shop_specialList_c = 0;
			shop_specialList_sene = 1;
		} else if (shop_specialList_sene == 1) {
			// SELECT does nothing here; only num1 closes the list.
			if (keys.SELECT()) {
				
			} else if (keys.num1()) {
				so.SE(2);
				shop_specialList_sene = 2;
			} else if (keys.UP()) {
				so.SE(1);
				shop_specialList_c--;
				if (shop_specialList_c < 0) shop_specialList_c = 0;
			} else if (keys.DOWN()) {
				so.SE(1);
				shop_specialList_c++;
				// The cursor covers 10 rows whatever the length of spNo.
				if (shop_specialList_c > 9) shop_specialList_c = 9;
			}
		} else if (shop_specialList_sene == 2) {
			// Returns before any drawing, so the closing frame draws nothing from this list.
			img_shop2[0].dispose();
			img_shop2[1].dispose();
			shop_specialList_c = 0;
			shop_specialList_sene = 0;
			return false;
		}
		
		// The list window sits at y=30; text rows start 24 pixels below it, 12 pixels apart.
		int y = 30;
		
		// ウィンドウ
		tDd.drawImage(g, img_shop2[1], 63, y, 0, 0, 113, 137);
		// カーソル
		tDd.drawImage(g, img_shop2[1], 67, y + 15 + 12 * shop_specialList_c, 0, 137, 113, 9);
		// Entries of 0 or less are drawn as blank rows; the others show the special's name,
		// specialS[...][0].
		int spIndex = -1;
		string naiyou = "";
		for (int i = 0; i < spNo.Length; i++) {
			spIndex = -1;
			naiyou = "";
			if (spNo[i] > 0) {
				spIndex = gD.getSpecialIndex(spNo[i]);
				naiyou = gD.specialS[spIndex][0];
			}
			tDd.drawStringKage(g, naiyou, 66, y + 12 + 12 + 12*i);
		}
		// 説明文
		tDd.drawImage(g, img_shop2[0], (240 - img_shop2[0].getWidth())/2, y + 138);
		spIndex = -1;
		naiyou = "";
		// The description shows only when the cursor lies within spNo and points at a real
		// special.
		if (shop_specialList_c < spNo.Length && spNo[shop_specialList_c] > 0) {
			spIndex = gD.getSpecialIndex(spNo[shop_specialList_c]);
			naiyou = gD.specialS[spIndex][1];
		}
		tDd.drawStringKage(g, naiyou, (240 - img_shop2[0].getWidth())/2 + 5, y + 138 + 12 + 1);
		
		return r;
	}
	
	// ショップ/強化
	public bool shop_up(Graphics g) {
		// Steps: 0 load, 1 pick member, 2 pick slot, 3 done, 4 not enough gold, 5 level cap, 6
		// cannot upgrade, 99 close.
		bool r = true;
		
		bool w_equi = true;
		bool w_eqNow = false;
		bool w_notice = false;
		
		string naiyou = "";
		
		
		// Because step 1 is tested with a separate if, loading and the first input read happen in
		// the same frame.
		if (shop_up_sene == 0) {
			img_shop = new Image[5];
			img_shop[0] = tDd.load_image("Image/event/shop_charalist.gif");
			img_shop[1] = tDd.load_image("Image/event/shop_coin.gif");
			img_shop[2] = tDd.load_image("Image/event/shop_equip.gif");
			img_shop[3] = tDd.load_image("Image/event/shop_explain.gif");
			img_shop[4] = tDd.load_image("Image/event/shop_notice.gif");
			
			shop_up_sene = 1;
		}
		
		if (shop_up_sene == 1) {
			if (keys.SELECT()) {
				so.SE(0);
				shop_up_sene = 2;
			} else if (keys.num1()) {
				so.SE(2);
				shop_up_sene = 99;
			} else if (keys.UP()) {
				so.SE(1);
				shop_up_chara_c--;
				if (shop_up_chara_c < 0) shop_up_chara_c = gD.PartyNum - 1;
			} else if (keys.DOWN()) {
				so.SE(1);
				shop_up_chara_c++;
				if (shop_up_chara_c >= gD.PartyNum) shop_up_chara_c = 0;
			}
		} else if (shop_up_sene == 2) {
			w_eqNow = true;
			
			if (keys.SELECT()) {
				shop_up_sene = 2;
				// An empty slot (ID 0 or less) ignores SELECT with no sound.
				if (gD.Chara[shop_up_chara_c][17 + shop_up_eq_c] > 0) {
					so.SE(0);
					// The price comes from gD.eD.shop_up_G; gold is checked first, then whether
					// the item can be upgraded (item[3] not 1), then the level cap.
					if (gD.gold >= gD.eD.shop_up_G) {
						int itemIndex = gD.getItemIndex(gD.Chara[shop_up_chara_c][17 + shop_up_eq_c]);
						if (gD.item[itemIndex][3] != 1) {
							// Equipment level stops at 99; at 99 the cap notice (step 5) is shown
							// instead.
							if (gD.CharaEquipLv[shop_up_chara_c][shop_up_eq_c] < 99) {
								// The level rises before upEquipPara recalculates the member's
								// stats from it.
								gD.CharaEquipLv[shop_up_chara_c][shop_up_eq_c]++;
								gD.upEquipPara(shop_up_chara_c);
								// Gold is paid only after a successful upgrade.
								gD.addGold(-gD.eD.shop_up_G);
								shop_up_sene = 3;
							} else {
								shop_up_sene = 5;
							}
						} else {
							shop_up_sene = 6;
						}
					} else {
						shop_up_sene = 4;
					}
				}
			} else if (keys.num1()) {
				so.SE(2);
				shop_up_sene = 1;
				shop_up_eq_c = 0;
			} else if (keys.UP()) {
				so.SE(1);
				shop_up_eq_c--;
				if (shop_up_eq_c < 0) shop_up_eq_c = 3;
			} else if (keys.DOWN()) {
				so.SE(1);
				shop_up_eq_c++;
				if (shop_up_eq_c >= 4) shop_up_eq_c = 0;
			}
		} else if (shop_up_sene == 3) {
			naiyou = "強化完了！";
			w_notice = true;
			if (keys.SELECT()) {
				so.SE(0);
				shop_up_sene = 2;
			}
		} else if (shop_up_sene == 4) {
			naiyou = "金貨がたりない！";
			w_notice = true;
			if (keys.SELECT()) {
				so.SE(0);
				shop_up_sene = 2;
			}
		} else if (shop_up_sene == 5) {
			naiyou = "それ以上強化できない！";
			w_notice = true;
			if (keys.SELECT()) {
				so.SE(0);
				shop_up_sene = 2;
			}
		} else if (shop_up_sene == 6) {
			naiyou = "これは強化できない！";
			w_notice = true;
			if (keys.SELECT()) {
				so.SE(0);
				shop_up_sene = 2;
			}
		} else if (shop_up_sene == 99) {
			for (int i = 0; i < img_shop.Length; i++) {
				img_shop[i].dispose();
			}
			shop_up_sene = 0;
			r = false;
			// Nothing is drawn on the closing frame, since the images were just disposed.
			w_equi = false;
		}
		
		if (w_equi) {
			int x = 1;
			int y = 30;
			
			// キャラ　基本
			tDd.drawImage(g, img_shop[0], x, y, 0, 0, 67, 117);
			// カーソル
			tDd.drawImage(g, img_shop[0], x, y + 20 + 12 * shop_up_chara_c, 0, 117, 67, 12);
			tDd.drawStringKage(g, "だれの", x + 4, y + 3 + 11);
			for (int i = 0; i < gD.PartyNum; i++) {
				tDd.drawStringKage(g, gD.CharaS[i][0], x + 4, y + 3 + 12 + 15 + 12*i);
			}
			
			// 装備品基本
			tDd.drawImage(g, img_shop[2], x + 67, y, 0, 0, 112, 74);
			// カーソル
			if (w_eqNow) {
				tDd.drawImage(g, img_shop[2], x + 67, y + 3 + shop_up_eq_c * 13, 0, 74, 112, 12);
			}
			// 金額
			tDd.drawStringKage(g, "" + gD.eD.shop_up_G, x + 67 + 108 - ((""+gD.eD.shop_up_G).Length*6), y + 86 - 12 - 3);
			
			// 装備品
			int itemIndex = 0;
			// Lists the four equipped slots, adding "+level" when the slot's level is above 0;
			// empty slots draw no text.
			for (int i = 0; i < 4; i++) {
				itemIndex = 0;
				gD.getItemIndex(gD.Chara[shop_up_chara_c][17 + i]);
				string eqName = "";
				if (gD.Chara[shop_up_chara_c][17 + i] > 0) {
					itemIndex = gD.getItemIndex(gD.Chara[shop_up_chara_c][17 + i]);
					if (gD.CharaEquipLv[shop_up_chara_c][i] > 0) {
						eqName = gD.itemS[itemIndex][0] + "+" + gD.CharaEquipLv[shop_up_chara_c][i];
					}else{
						eqName = gD.itemS[itemIndex][0];
					}
					tDd.drawStringKage(g, eqName, x + 67 + 20, y + 2 + 12 + 13 * i - 1);
				}
			}
			
			// 所持金
			tDd.drawImage(g, img_shop[1], x, y + 129 - 12);
			// Gold is drawn under the member list, and the slot description below it.
			tDd.drawStringNum(g, gD.gold, 8, x+23-8, y + 129 - 12 + 12 + 1);
			
			// 説明文
			tDd.drawImage(g, img_shop[3], x, y + 129 - 12 + 17 + 2);
			itemIndex = 0;
			// The description appears only while a filled slot is being chosen (step 2).
			if (w_eqNow && gD.Chara[shop_up_chara_c][17 + shop_up_eq_c] > 0) {
				itemIndex = gD.getItemIndex(gD.Chara[shop_up_chara_c][17 + shop_up_eq_c]);
				tDd.drawStringKage(g, gD.itemS[itemIndex][1], x + 5, y + 129 - 12 + 17 + 4 + 12);
				// パラメータ
				if (gD.item[itemIndex][5] == 1) {
					tDd.setColor(g, 100, 180, 255);
					tDd.drawString(g, "HP"+gD.itemOp[itemIndex][1] + " SP"+gD.itemOp[itemIndex][2] + " 力"+gD.itemOp[itemIndex][3] + " 守"+gD.itemOp[itemIndex][4] + " 早"+gD.itemOp[itemIndex][5] + " 魔"+gD.itemOp[itemIndex][6], x + 5, y + 129 - 12 + 17 + 4 + 12 + 12);
				}
			}
		}
		
		// ショップ案内
		if (w_notice) {
			shop_notice(g, img_shop[4], naiyou);
		}
		
		return r;
	}
	
	// ショップ/合成
	public bool shop_comp(Graphics g) {
		// Steps: 0 load, 1 pick member, 2 pick slot, 3 pick the member holding the material, 4
		// pick material, 5 no free special, 6 not enough gold, 7 already present, 8 item cannot
		// take specials, 9 added, 10 slot's specials, 11 material's specials, 99 close.
		bool r = true;
		
		bool w_comp = true;
		bool w_eqNow = false;
		bool w_list = false;
		bool w_notice = false;
		bool w_special = false;
		bool w_spList = false;
		
		

		string naiyou = "";
		int itemIndex = 0;
		int[] naiyouNum = new int[1];
		
		
		// Unlike shop_up, loading takes a frame of its own because step 1 is in the same else-if
		// chain.
		if (shop_comp_sene == 0) {
			img_shop = new Image[8];
			img_shop[0] = tDd.load_image("Image/event/shop_charalist.gif");
			img_shop[1] = tDd.load_image("Image/event/shop_coin.gif");
			img_shop[2] = tDd.load_image("Image/event/shop_equip.gif");
			img_shop[3] = tDd.load_image("Image/event/shop_explain.gif");
			img_shop[4] = tDd.load_image("Image/event/shop_notice.gif");
			img_shop[5] = tDd.load_image("Image/menu/m_icon_item.gif");
			img_shop[6] = tDd.load_image("Image/event/shop_sankaku.gif");
			img_shop[7] = tDd.load_image("Image/event/shop_itemlist.gif");
			
			shop_comp_sene = 1;
		} else if (shop_comp_sene == 1) {
			if (keys.SELECT()) {
				so.SE(0);
				shop_comp_sene = 2;
			} else if (keys.num1()) {
				so.SE(2);
				shop_comp_sene = 99;
			} else if (keys.UP()) {
				so.SE(1);
				shop_comp_chara_c--;
				if (shop_comp_chara_c < 0) shop_comp_chara_c = gD.PartyNum - 1;
			} else if (keys.DOWN()) {
				so.SE(1);
				shop_comp_chara_c++;
				if (shop_comp_chara_c >= gD.PartyNum) shop_comp_chara_c = 0;
			}
		} else if (shop_comp_sene == 2) {
			w_eqNow = true;
			
			if (keys.SELECT()) {
				shop_comp_sene = 2;
				// An empty slot ignores SELECT with no sound.
				if (gD.Chara[shop_comp_chara_c][17 + shop_comp_eq_c] > 0) {
					so.SE(0);
					// Gold is checked against gD.eD.shop_comp_G here but only paid once a special
					// is actually added.
					if (gD.gold >= gD.eD.shop_comp_G) {
						itemIndex = gD.getItemIndex(gD.Chara[shop_comp_chara_c][17 + shop_comp_eq_c]);
						if (gD.item[itemIndex][3] != 1) {
							// The two-argument ifEqSp decides whether the slot can take another
							// special; if not, step 5 is shown.
							if (gD.ifEqSp(shop_comp_chara_c, shop_comp_eq_c)) {
								shop_comp_sene = 3;
							} else {
								shop_comp_sene = 5;
							}
						} else {
							shop_comp_sene = 8;
						}
					} else {
						shop_comp_sene = 6;
					}
				}
			} else if (keys.num1()) {
				so.SE(2);
				shop_comp_sene = 1;
				shop_comp_eq_c = 0;
			} else if (keys.num3()) {
				if (gD.Chara[shop_comp_chara_c][17 + shop_comp_eq_c] > 0) {
					so.SE(0);
					shop_comp_sene = 10;
				}
			} else if (keys.UP()) {
				so.SE(1);
				shop_comp_eq_c--;
				if (shop_comp_eq_c < 0) shop_comp_eq_c = 3;
			} else if (keys.DOWN()) {
				so.SE(1);
				shop_comp_eq_c++;
				if (shop_comp_eq_c >= 4) shop_comp_eq_c = 0;
			}
		} else if (shop_comp_sene == 3) {
			w_list = true;
			if (keys.SELECT()) {
				so.SE(0);
				shop_comp_sene = 4;
			} else if (keys.num1()) {
				so.SE(2);
				shop_comp_sene = 2;
				shop_comp_chara2_c = 0;
			} else if (keys.UP()) {
				so.SE(1);
				shop_comp_chara2_c--;
				if (shop_comp_chara2_c < 0) shop_comp_chara2_c = gD.PartyNum - 1;
			} else if (keys.DOWN()) {
				so.SE(1);
				shop_comp_chara2_c++;
				if (shop_comp_chara2_c >= gD.PartyNum) shop_comp_chara2_c = 0;
			}
		} else if (shop_comp_sene == 4) {
			w_special = true;
			if (keys.SELECT()) {
				if (gD.CharaItem[shop_comp_chara2_c][shop_comp_list_c] > 0) {
					itemIndex = gD.getItemIndex(gD.CharaItem[shop_comp_chara2_c][shop_comp_list_c]);
					// A valid material is a type-7 item whose itemOp[0], the special number it
					// adds, is positive; any other item ignores SELECT.
					if (gD.item[itemIndex][5] == 7 && gD.itemOp[itemIndex][0] > 0) {
						so.SE(0);
						// The three-argument ifEqSp finds a special the slot already holds, which
						// leads to step 7.
						if (!gD.ifEqSp(shop_comp_chara_c, shop_comp_eq_c, gD.itemOp[itemIndex][0])) {
							int spIndex = gD.getSpecialIndex(gD.itemOp[itemIndex][0]);
							// The special's name is looked up before it is added, and saved before
							// the material is removed from the bag.
							gD.addEqSp(shop_comp_chara_c, shop_comp_eq_c, gD.itemOp[itemIndex][0]);
							gD.addGold(-gD.eD.shop_comp_G);
							spname = gD.specialS[spIndex][0];
							// The material is consumed from the chosen member's bag slot.
							gD.itemDelete2(shop_comp_list_c, shop_comp_chara2_c);
							shop_comp_sene = 9;
						} else {
							shop_comp_sene = 7;
						}
					}
				}
			} else if (keys.num1()) {
				so.SE(2);
				shop_comp_sene = 3;
				shop_comp_list_c = 0;
				shop_comp_list_pos = 0;
			} else if (keys.num3()) {
				if (gD.ifItemGroup(gD.CharaItem[shop_comp_chara2_c][shop_comp_list_c], 1)) {
					so.SE(0);
					shop_comp_sene = 11;
				}
			} else if (keys.UP()) {
				so.SE(1);
				if (shop_comp_list_c == shop_comp_list_pos && shop_comp_list_pos != 0) shop_comp_list_pos--;
				shop_comp_list_c--;
				if (shop_comp_list_c < 0) shop_comp_list_c = 0;
			} else if (keys.DOWN()) {
				so.SE(1);
				// The material list scrolls the same way as the sell list, over CharaItemMax
				// slots.
				if (shop_comp_list_c-11 == shop_comp_list_pos && shop_comp_list_pos + 11 < GameData.CharaItemMax-1) shop_comp_list_pos++;
				shop_comp_list_c++;
				if (shop_comp_list_c >= GameData.CharaItemMax) shop_comp_list_c = GameData.CharaItemMax - 1;
			} else if (keys.num7()) {
				so.SE(1);
				shop_comp_list_pos -= 12;
				shop_comp_list_c -= 12;
				if (shop_comp_list_c < 0) shop_comp_list_c = 0;
				if (shop_comp_list_pos < 0) shop_comp_list_pos = 0;
			} else if (keys.num9()) {
				so.SE(1);
				shop_comp_list_pos += 12;
				shop_comp_list_c += 12;
				// Page down clamps both the cursor and the top to CharaItemMax-12.
				if (shop_comp_list_c >= GameData.CharaItemMax-12) shop_comp_list_c = GameData.CharaItemMax-12;
				if (shop_comp_list_pos >= GameData.CharaItemMax-12) shop_comp_list_pos = GameData.CharaItemMax-12;
			}
		} else if (shop_comp_sene == 5) {
			naiyou = "これ以上合成できない！";
			w_notice = true;
			if (keys.SELECT()) {
				so.SE(0);
				shop_comp_sene = 2;
			}
		} else if (shop_comp_sene == 6) {
			naiyou = "金貨が足りない！";
			w_notice = true;
			if (keys.SELECT()) {
				so.SE(0);
				shop_comp_sene = 2;
			}
		} else if (shop_comp_sene == 7) {
			// Steps 7, 8 and 9 keep the material list drawn behind the notice.
			w_special = true;
			naiyou = "すでに合成されている！";
			w_notice = true;
			if (keys.SELECT()) {
				so.SE(0);
				shop_comp_sene = 4;
			}
		} else if (shop_comp_sene == 8) {
			w_special = true;
			naiyou = "これには合成できない！";
			w_notice = true;
			if (keys.SELECT()) {
				so.SE(0);
				shop_comp_sene = 2;
			}
		} else if (shop_comp_sene == 10) {
			w_spList = true;
			// Shows the specials already attached to the selected equipment slot.
			naiyouNum = new int[GameData.CharaItemSpMax];
			for (int i = 0; i < naiyouNum.Length; i++) {
				naiyouNum[i] = gD.CharaEquipSp[shop_comp_chara_c][shop_comp_eq_c][i];
			}
		} else if (shop_comp_sene == 11) {
			// the specials of the bag item under the material cursor; closing goes back to the list
			w_special = true;
			w_spList = true;
			naiyouNum = new int[GameData.CharaItemSpMax];
			for (int i = 0; i < naiyouNum.Length; i++) {
				naiyouNum[i] = gD.CharaItemSpecial[shop_comp_chara2_c][shop_comp_list_c][i];
			}
		} else if (shop_comp_sene == 9) {
			w_special = true;
			naiyou = spname + "が付加された！";
			w_notice = true;
			if (keys.SELECT()) {
				so.SE(0);
				shop_comp_sene = 2;
			}
		} else if (shop_comp_sene == 99) {
			for (int i = 0; i < img_shop.Length; i++) {
				img_shop[i].dispose();
			}
			// On the closing frame nothing is drawn, and the next call reloads the images.
			shop_comp_sene = 0;
			r = false;
			w_comp = false;
			w_list = false;
		}

		
		
		// 合成前
		if (w_comp) {
			// The member and equipment panels stay visible in every step except the close.
			int x = 1;
			int y = 18;
			
			// キャラ基本
			tDd.drawImage(g, img_shop[0], x, y, 0, 0, 67, 117);
			// カーソル
			tDd.drawImage(g, img_shop[0], x, y + 20 + 12 * shop_comp_chara_c, 0, 117, 67, 12);
			tDd.drawStringKage(g, "だれの", x + 4, y + 3 + 11);
			for (int i = 0; i < gD.PartyNum; i++) {
				tDd.drawStringKage(g, gD.CharaS[i][0], x + 4, y + 3 + 12 + 15 + 12*i);
			}
			
			// 装備品基本
			tDd.drawImage(g, img_shop[2], x + 67, y, 0, 0, 112, 74);
			// カーソル
			if (w_eqNow) {
				tDd.drawImage(g, img_shop[2], x + 67, y + 3 + shop_comp_eq_c * 13, 0, 74, 112, 12);
			}
			// 金額
			tDd.drawStringKage(g, "" + gD.eD.shop_comp_G, x + 67 + 90 + 18 - ((""+gD.eD.shop_comp_G).Length*6), y + 86 - 12 - 3);
			
			// 装備品
			for (int i = 0; i < 4; i++) {
				itemIndex = 0;
				gD.getItemIndex(gD.Chara[shop_comp_chara_c][17 + i]);
				string eqName = "";
				if (gD.Chara[shop_comp_chara_c][17 + i] > 0) {
					itemIndex = gD.getItemIndex(gD.Chara[shop_comp_chara_c][17 + i]);
					if (gD.CharaEquipLv[shop_comp_chara_c][i] > 0) {
						eqName = gD.itemS[itemIndex][0] + "+" + gD.CharaEquipLv[shop_comp_chara_c][i];
					}else{
						eqName = gD.itemS[itemIndex][0];
					}
					tDd.drawStringKage(g, eqName, x + 67 + 20, y + 2 + 12 + 13 * i - 1);
				}
			}
			
			// 所持金
			tDd.drawImage(g, img_shop[1], x, y + 129 - 12);
			tDd.drawStringNum(g, gD.gold, 8, x+23-8, y + 129 - 12 + 12 + 1);
			
			// 説明文
			tDd.drawImage(g, img_shop[3], x, y + 129 - 12 + 17 + 2);
			itemIndex = 0;
			if (w_eqNow && gD.Chara[shop_comp_chara_c][17 + shop_comp_eq_c] > 0) {
				itemIndex = gD.getItemIndex(gD.Chara[shop_comp_chara_c][17 + shop_comp_eq_c]);
				tDd.drawStringKage(g, gD.itemS[itemIndex][1], x + 5, y + 129 - 12 + 17 + 4 + 12);
				// パラメータ
				if (gD.item[itemIndex][5] == 1) {
					tDd.setColor(g, 130, 200, 255);
					tDd.drawString(g, "HP"+gD.itemOp[itemIndex][1] + " SP"+gD.itemOp[itemIndex][2] + " 力"+gD.itemOp[itemIndex][3] + " 守"+gD.itemOp[itemIndex][4] + " 早"+gD.itemOp[itemIndex][5] + " 魔"+gD.itemOp[itemIndex][6], x + 5, y + 129 - 12 + 17 + 4 + 12 + 12);
				}
			}
		}
		
		// 誰に
		if (w_list) {
			// The material-owner picker is centred horizontally, over the main panels.
			int x = (240 - img_shop[0].getWidth())/2;
			int y = 50;
			// キャラ基本
			tDd.drawImage(g, img_shop[0], x, y, 0, 0, 67, 117);
			tDd.drawStringKage(g, "だれの", x + 4, y + 3 + 11);
			// カーソル
			tDd.drawImage(g, img_shop[0], x, y + 20 + 12 * shop_comp_chara2_c, 0, 117, 67, 12);
			for (int i = 0; i < gD.PartyNum; i++) {
				tDd.drawStringKage(g, gD.CharaS[i][0], x + 4, y + 3 + 12 + 15 + 12*i);
			}
		}
		
		// 合成するアイテム選択
		if (w_special) {
			int x = 1;
			int y = 18;
			// リスト基本
			tDd.drawImage(g, img_shop[7], x + 64, y, 0, 0, 174, 161);
			// 説明文
			tDd.drawImage(g, img_shop[3], x, y + 177 - 12);
			
			// カーソル
			tDd.drawImage(g, img_shop[7], x + 64, y + 4 + 13 * (shop_comp_list_c - shop_comp_list_pos), 0, 177, 174, 12);
			for (int i = 0; i < 12; i++) {
				// Draws 12 bag slots from the scroll top, skipping empty ones.
				if (shop_comp_list_pos+i < GameData.CharaItemMax) {
					itemIndex = gD.getItemIndex(gD.CharaItem[shop_comp_chara2_c][shop_comp_list_pos+i]);
					if (itemIndex > -1) {
						tDd.drawImage(g, img_shop[5], x + 69, y + 12 + 13 * i - 8, 0 + 12 * gD.item[itemIndex][5], 0, 12, 12);
						string Lv = "";
						if (gD.item[itemIndex][5] == 1 && gD.CharaItemLv[shop_comp_chara2_c][shop_comp_list_pos+i] > 0) {
							Lv = "+" + gD.CharaItemLv[shop_comp_chara2_c][shop_comp_list_pos+i];
						}
						// Valid materials (type 7 with a special) are drawn in white and
						// everything else in grey.
						if (gD.item[itemIndex][5] == 7 && gD.itemOp[itemIndex][0] > 0) {
							tDd.drawStringKage(g, gD.itemS[itemIndex][0] + Lv, x + 69 + 13, y + 10 + 13 * i + 12 - 8);
						} else {
							tDd.drawStringKage(g, gD.itemS[itemIndex][0] + Lv, x + 69 + 13, y + 10 + 13 * i + 12 - 8, 150, 150, 150);
						}
					}
				}
			}
			// ▲
			if (shop_comp_list_pos > 0) {
				tDd.drawImage(g, img_shop[6], x + 151 - 6, y, 0, 0, 12, 7);
			}
			// ▼
			if (shop_comp_list_pos + 11 < GameData.CharaItemMax-1) {
				// The down arrow shows while slots remain below the twelfth visible row.
				tDd.drawImage(g, img_shop[6], x + 151 - 6, y + 161 - 7, 0, 7, 12, 7);
			}
			
			// 説明文
			itemIndex = gD.getItemIndex(gD.CharaItem[shop_comp_chara2_c][shop_comp_list_c]);
			// The description is shown only when the slot under the cursor holds an item.
			if (itemIndex > -1) {
				tDd.drawStringKage(g, gD.itemS[itemIndex][1], x + 6, y + 192 - 12);
				// パラメータ
				if (gD.item[itemIndex][5] == 1) {
					tDd.setColor(g, 130, 200, 255);
					tDd.drawString(g, "HP"+gD.itemOp[itemIndex][1] + " SP"+gD.itemOp[itemIndex][2] + " 力"+gD.itemOp[itemIndex][3] + " 守"+gD.itemOp[itemIndex][4] + " 早"+gD.itemOp[itemIndex][5] + " 魔"+gD.itemOp[itemIndex][6], x + 6, y + 192 + 12 - 12);
				}
			}
		}
		
		// 特殊効果一覧
		if (w_spList) {
			// Closing the specials view goes back to the material list from step 11 and to the
			// slot picker from step 10.
			if (!shop_specialList(g, naiyouNum)) {
				if (shop_comp_sene == 11) {
					shop_comp_sene = 4;
				} else {
					shop_comp_sene = 2;
				}
			}
		}
		
		// ショップ案内
		if (w_notice) {
			shop_notice(g, img_shop[4], naiyou);
		}
		
		return r;
	}

	// ショップ/宿屋
	public bool shop_hotel(Graphics g) {
		// Steps: 0 load, 1 menu, 2 not enough gold, 3 to 5 sleep and recovery messages, 6 finish,
		// 99 close.
		bool r = true;
		
		bool w_hotel = true;
		bool w_notice = false;
		bool w_anime = false;
		
		string naiyou = "";
		
		// Step 1 is a separate if, so the menu reads input in the loading frame too.
		if (shop_hotel_sene == 0) {
			img_shop = new Image[4];
			img_shop[0] = tDd.load_image("Image/event/shop_menu.gif");
			img_shop[1] = tDd.load_image("Image/event/shop_hotel.gif");
			img_shop[2] = tDd.load_image("Image/event/shop_coin.gif");
			img_shop[3] = tDd.load_image("Image/event/shop_notice.gif");
			
			shop_hotel_sene = 1;
		}
		
		if (shop_hotel_sene == 1) {
			if (keys.SELECT()) {
				so.SE(0);
				if (shop_hotel_c == 0) {
					// Gold is paid as soon as stay is chosen, before the sleep messages.
					if (gD.gold >= shop_hotel_coin) {
						gD.addGold(-shop_hotel_coin);
						shop_hotel_sene = 3;
					} else {
						shop_hotel_sene = 2;
					}
				} else if (shop_hotel_c == 1) {
					shop_hotel_sene = 99;
				}
			} else if (keys.num1()) {
				so.SE(2);
				shop_hotel_sene = 99;
			} else if (keys.UP()) {
				so.SE(1);
				shop_hotel_c--;
				if (shop_hotel_c < 0) shop_hotel_c = 1;
			} else if (keys.DOWN()) {
				so.SE(1);
				shop_hotel_c++;
				if (shop_hotel_c > 1) shop_hotel_c = 0;
			}
		} else if (shop_hotel_sene == 2) {
			naiyou = "金貨がたりない！";
			w_notice = true;
			if (keys.SELECT()) {
				so.SE(0);
				shop_hotel_sene = 1;
			}
		} else if (shop_hotel_sene == 3) {
			// Step 3 lasts one frame before the sleep message appears.
			w_anime = true;
			shop_hotel_sene = 4;
		} else if (shop_hotel_sene == 4) {
			w_anime = true;
			naiyou = "Zzzzzz…";
			w_notice = true;
			if (keys.SELECT()) {
				so.SE(0);
				shop_hotel_sene = 5;
			}
		} else if (shop_hotel_sene == 5) {
			w_anime = true;
			naiyou = "全回復した！";
			w_notice = true;
			if (keys.SELECT()) {
				so.SE(0);
				shop_hotel_sene = 6;
				// Recovery is applied when the player confirms the recovered message.
				gD.recover();
			}
		} else if (shop_hotel_sene == 6) {
			// One more frame passes before the close step disposes the images.
			shop_hotel_sene = 99;
		} else if (shop_hotel_sene == 99) {
			for (int i = 0; i < img_shop.Length; i++) {
				img_shop[i].dispose();
			}
			shop_hotel_sene = 0;
			w_hotel = false;
			shop_hotel_c = 0;
			r = false;
		}

		// The black fill covers the whole screen first, and the inn panel and notice are drawn
		// over it.
		if (w_anime) {
			tDd.setColor(g, 0, 0, 0);
			tDd.fillRect(g, 0, 0, 240, 240);
		}
		
		if (w_hotel) {
			int x = 1;
			int y = 20;
			tDd.drawImage(g, img_shop[0], x, y, 0, 0, 64, 29);
			tDd.drawImage(g, img_shop[0], x, y + 3 + 12 * shop_hotel_c, 0, 29, 64, 12);
			tDd.drawStringKage(g, "泊まる", x + 14, y + 1 + 12);
			tDd.drawStringKage(g, "やめる", x + 14, y + 1 + 12 + 12);
			// 宿の絵
			tDd.drawImage(g, img_shop[1], x + 64, y);
			// Shows the current price from shop_hotel_coin.
			tDd.drawStringKage(g, "金貨"+shop_hotel_coin+"枚です。", x + 64 + 5, y + 14);
			// 所持金
			tDd.drawImage(g, img_shop[2], x, y + 41 - 12);
			tDd.drawStringNum(g, gD.gold, 8, x + 15, y + 41 - 12 + 13);
		}
		
		if (w_notice) {
			shop_notice(g, img_shop[3], naiyou);
		}

		return r;
	}
	
	// ショップ/暗号
	public bool shop_pass(Graphics g) {
		// Steps: 0 load, 1 enter text, 2 reward, 3 already claimed, 4 wrong password, 5 no bag
		// space, 6 unsupported platform, 99 close.
		bool r = true;
		
		bool w_pass = true;
		bool w_notice = false;
		
		
		string naiyou = "";
		
		
		// 表示順と文字の配置が違うので、うまく置き換え
		string[][] kana = {
			new string[] {"ｱ","ｲ","ｳ","ｴ","ｵ","ﾏ","ﾐ","ﾑ","ﾒ","ﾓ"},
			new string[] {"ｶ","ｷ","ｸ","ｹ","ｺ","ﾔ","ﾕ","ﾖ","ﾞ","ﾟ"},
			new string[] {"ｻ","ｼ","ｽ","ｾ","ｿ","ﾗ","ﾘ","ﾙ","ﾚ","ﾛ"},
			new string[] {"ﾀ","ﾁ","ﾂ","ﾃ","ﾄ","ﾜ","ｦ","ﾝ","ｰ",""},
			new string[] {"ﾅ","ﾆ","ﾇ","ﾈ","ﾉ","ｧ","ｨ","ｩ","ｪ","ｫ"},
			new string[] {"ﾊ","ﾋ","ﾌ","ﾍ","ﾎ","ｬ","ｭ","ｮ","","OK"},
		};
		
		
		// The kana table is rebuilt on every call; the cursor's row and column index it directly.
		if (shop_pass_sene == 0) {
			img_shop = new Image[2];
			img_shop[0] = tDd.load_image("Image/event/shop_pass.gif");
			img_shop[1] = tDd.load_image("Image/event/shop_notice.gif");
			shop_pass_sene = 1;
			// A new checker is created each time the screen opens.
			angolib = new AngoYaLib();
		} else if (shop_pass_sene == 1) {
			if (keys.SELECT()) {
				so.SE(0);
				// The OK cell submits only when something has been typed; SELECT on other cells
				// appends a character instead.
				if (shop_pass_pass.Length > 0 && kana[shop_pass_cY][shop_pass_cX].Equals("OK")) {
					// 暗号判定
					if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
						shop_pass_sene = 6;
					} else {
						// checkAngo returns null for an unknown password (step 4); each known one
						// carries a data_index that gD.angoya records as claimed.
						Garage.ItemData pass = angolib.checkAngo(shop_pass_pass);
						if (pass != null) {
							// A password already claimed gives nothing again (step 3).
							if (!gD.angoya.isGot(pass.data_index)) {
								// ifPartyItem must pass before anything is given; otherwise the
								// no-space notice (step 5) is shown.
								if (gD.ifPartyItem()) {
									if (pass.type == Garage.ItemData.ItemType.ITEM){
										gD.addItem(pass.itemID);
										shop_pass_itemName = gD.itemS[gD.getItemIndex(pass.itemID)][0];
									} else {
										//金貨ゲット
										gD.addGold(pass.item_para);
										shop_pass_itemName = "金貨" + pass.item_para + "枚";
									}
									// Marked as claimed only after the item or gold has been
									// given.
									gD.angoya.got(pass.data_index);
									shop_pass_sene = 2;
								} else {
									// スペース不足
									shop_pass_sene = 5;
								}
							} else {
								// すでに取得済み
								shop_pass_sene = 3;
							}
						} else {
							// 暗号が違う
							shop_pass_sene = 4;
						}
					}
				} else if (shop_pass_pass.Length < 15 && kana[shop_pass_cY][shop_pass_cX].Length > 0 && !kana[shop_pass_cY][shop_pass_cX].Equals("OK")) {
					
					// Appends the cell's kana, up to 15 characters; empty cells and OK add
					// nothing.
					shop_pass_pass += kana[shop_pass_cY][shop_pass_cX];
					
				}
			} else if (keys.num1()) {
				so.SE(2);
				shop_pass_sene = 99;
			} else if (keys.num3()) {
				so.SE(2);
				if (shop_pass_pass.Length > 0) {
					// num3 deletes the last character and does nothing on empty input.
					shop_pass_pass = shop_pass_pass.substring(0, shop_pass_pass.Length - 1);
				}
			} else if (keys.UP()) {
				so.SE(1);
				shop_pass_cY--;
				// The cursor is clamped at the grid edges rather than wrapping.
				if (shop_pass_cY < 0) shop_pass_cY = 0;
			} else if (keys.DOWN()) {
				so.SE(1);
				shop_pass_cY++;
				if (shop_pass_cY > 5) shop_pass_cY = 5;
			} else if (keys.LEFT()) {
				so.SE(1);
				shop_pass_cX--;
				if (shop_pass_cX < 0) shop_pass_cX = 0;
			} else if (keys.RIGHT()) {
				so.SE(1);
				shop_pass_cX++;
				if (shop_pass_cX > 9) shop_pass_cX = 9;
			}
		} else if (shop_pass_sene == 2) {
			naiyou = shop_pass_itemName + "を入手！！";
			w_notice = true;
			if (keys.SELECT()) {
				so.SE(0);
				// Only a successful claim clears the input; the other notices keep it so it can be
				// edited.
				shop_pass_pass = "";
				shop_pass_sene = 1;
			}
		} else if (shop_pass_sene == 3) {
			naiyou = "すでに入手している！";
			w_notice = true;
			if (keys.SELECT()) {
				so.SE(0);
				shop_pass_sene = 1;
			}
		} else if (shop_pass_sene == 4) {
			naiyou = "暗号が違います！！";
			w_notice = true;
			if (keys.SELECT()) {
				so.SE(0);
				shop_pass_sene = 1;
			}
		} else if (shop_pass_sene == 5) {
			naiyou = "これ以上アイテムを持てない！";
			w_notice = true;
			if (keys.SELECT()) {
				so.SE(0);
				shop_pass_sene = 1;
			}
		} else if (shop_pass_sene == 6) {
			naiyou = "スマホ版は暗号が使えません！";
			w_notice = true;
			if (keys.SELECT()) {
				so.SE(0);
				shop_pass_sene = 1;
			}
		} else if (shop_pass_sene == 99) {
			for (int i = 0; i < img_shop.Length; i++) {
				img_shop[i].dispose();
			}
			// Closing clears the input and returns the cursor to the top-left.
			shop_pass_pass = "";
			shop_pass_sene = 0;
			shop_pass_c = 0;
			w_pass = false;
			shop_pass_cX = 0;
			shop_pass_cY = 0;
			r = false;
		}
		
		// パスワード表示
		if (w_pass) {
			
			// The grid panel is centred horizontally at y=73.
			int x = (240 - img_shop[0].getWidth()) / 2;
			int y = 73;
			tDd.drawImage(g, img_shop[0], x, y, 0, 0, 141, 94);
			
			// カタカナ
			string[][] kanaDraw = {
				new string[] {"ア","イ","ウ","エ","オ","マ","ミ","ム","メ","モ"},
				new string[] {"カ","キ","ク","ケ","コ","ヤ","ユ","ヨ","゛","ﾟ"},
				new string[] {"サ","シ","ス","セ","ソ","ラ","リ","ル","レ","ロ"},
				new string[] {"タ","チ","ツ","テ","ト","ワ","ヲ","ン","ー",""},
				new string[] {"ナ","ニ","ヌ","ネ","ノ","ァ","ィ","ゥ","ェ","ォ"},
				new string[] {"ハ","ヒ","フ","ヘ","ホ","ャ","ュ","ョ","　","OK"},
			};

			int i = 0;
			int j = 0;
			
			for (i = 0; i < 6; i++) {
				string str = "";
				for (j = 0; j < 10; j++) {
					// A full-width space is inserted after the fifth column, which is why the
					// cursor adds 12 pixels for columns above 4.
					if (j == 5) {
						str += "　";
					}
					str += kanaDraw[i][j];
					tDd.drawStringKage(g, str, x + 5, y + 18 + 12 + 12 * i);
				}
			}
			i = 0;
			// The blink uses the second cursor frame for 4 frames out of every 8.
			if (shop_pass_anime % 8 < 4) i = 1;
			j = shop_pass_cX * 12;
			if (shop_pass_cX > 4) {
				j += 12;
			}
			// Cursor x is column*12 plus the gap; column 6 gives 84.
			tDd.drawImage(g, img_shop[0], x + 5 + j, y + 20 + shop_pass_cY * 12, 0 + 12 * i, 94, 12, 12);
			
			// 入力パスワード
			tDd.drawStringKage(g, shop_pass_pass, x + 26, y + 13);
		}
		
		
		if (w_notice) {
			shop_notice(g, img_shop[1], naiyou);
		}
		
		// Runs every call, in every step.
		shop_pass_anime++;
		if (shop_pass_anime > 999) {
			shop_pass_anime = 0;
		}
		
		return r;
	}
	
	// 実績報酬
	public bool shop_score(Graphics g) {
		// Steps: 0 load, 1 wait, 2 scan bonuses, 3 show one bonus, 4 high-score message, 5 set the
		// total, 6 wait, 99 close.
		bool r = true;
		
		bool w_score = true;
		
		
		// Step 1 is a separate if, so waiting starts in the loading frame.
		if (shop_score_sene == 0) {
			img_shop = new Image[1];
			img_shop[0] = tDd.load_image("Image/event/shop_bonus.gif");
			
			shop_score_sene = 1;
			
			shop_score_str1 = "スコアボーナス";
			shop_score_str2 = "";
			// Reads Data/bonus.txt, splits it into lines and then into comma-separated fields.
			string[][] bonusLines = tCw.outKanmaAll(tCw.StringLineAll(ttl.load_txt("Data/bonus.txt")));
			shop_score_bonusName = new string[bonusLines.Length]; 
			shop_score_score = new int[bonusLines.Length];
			int j = 0;
			for (int i = 0; i < bonusLines.Length; i++) {
				// Rows beginning with "//" are skipped, and j packs the kept rows from index 0.
				if (bonusLines[i][0].substring(0, 2).Equals("//")) continue;
				shop_score_bonusName[j] = bonusLines[i][0];
				// The second field is parsed as the bonus score.
				shop_score_score[j] = Integer.parseInt(bonusLines[i][1]);
				j++;
			}
		}
		
		if (shop_score_sene == 1) {
			if (keys.SELECT()) {
				so.SE(0);
				shop_score_sene = 2;
			}
		} else if (shop_score_sene == 2) {
			// クリア報酬
			bool ifClear = false;
			// Resumes from shop_score_bonus; the first flag equal to 1 is shown, added as an
			// OVERCLEAR score, and the index moves past it, so flags {0,1,1} show index 1 and then
			// index 2.
			for (int i = shop_score_bonus; i < gD.bonus.Length; i++) {
				shop_score_bonus = i;
				if (gD.bonus[i] == 1) {
					shop_score_str1 = shop_score_bonusName[i];
					shop_score_str2 = "+" + shop_score_score[i];
					gD.addScore(shop_score_score[i], RankingSendData.ScoreType.OVERCLEAR);
					shop_score_sene = 3;
					ifClear = true;
					shop_score_bonus++;
					break;
				}
			}
			if (!ifClear) {
				// Once no flagged bonus remains, a score above the saved D_SP.op[6] is treated as
				// a new high score.
				if (data.D_SP.op[6] < gD.score) {
					RankingSendData rsd = RankingSendData.getRankingSendData();
					rsd.op_score = gD.score;
					// Play time in minutes; 2 hours 15 minutes gives 135.
					rsd.op_time = gD.time_hour * 60 + gD.time_minute;
					int maxLv = 1;
					// The highest value in column 1 of the Chara rows, at least 1.
					for (int i = 0; i < gD.Chara.Length; i++) {
						if (gD.Chara[i][1] > maxLv) maxLv = gD.Chara[i][1];
					}
					rsd.op_maxlv = maxLv;
					// Stores eventvariable[501] in op_replaynum.
					rsd.op_replaynum = gD.eD.eventvariable[501];
					data.D_SP.hiscore = gD.score;
					// Saves the new high score through D_SP.write(0).
					data.D_SP.write(0);
					shop_score_str1 = "ハイスコア更新！！";
					shop_score_str2 = "";
					shop_score_sene = 4;
				} else {
					shop_score_sene = 5;
				}
			}
		} else if (shop_score_sene == 3) {
			if (keys.SELECT()) {
				// Confirming a bonus plays no sound and scans again from the saved index.
				shop_score_sene = 2;
			}
		} else if (shop_score_sene == 4) {
			if (keys.SELECT()) {
				so.SE(0);
				shop_score_sene++;
			}
		} else if (shop_score_sene == 5) {
			// Step 5 sets the total-score text in one frame, and step 6 waits for SELECT.
			shop_score_str1 = "トータルスコア";
			shop_score_str2 = "" + gD.score;
			shop_score_sene++;
		} else if (shop_score_sene == 6) {
			if (keys.SELECT()) {
				so.SE(0);
				shop_score_sene = 99;
			}
		} else if (shop_score_sene == 99) {
			for (int i = 0; i < img_shop.Length; i++) {
				img_shop[i].dispose();
			}
			shop_score_bonus = 0;
			shop_score_sene = 0;
			w_score = false;
			r = false;
		}
		
		if (w_score) {
			int x = (240 - img_shop[0].getWidth()) / 2;
			int y = (240 - img_shop[0].getHeight()) / 2;
			tDd.drawImage(g, img_shop[0], x, y);
			// Centres each line using tCw.length2 times 6 pixels; a length of 10 starts at x=90.
			tDd.drawStringKage(g, shop_score_str1, (240 - tCw.length2(shop_score_str1) * 6) / 2, y + 14);
			tDd.drawStringKage(g, shop_score_str2, (240 - tCw.length2(shop_score_str2) * 6) / 2, y + 14 + 12);
		}
		
		return r;
	}



	// ショップ案内(共通)
	public void shop_notice(Graphics g, Image img, string str) {
		// Centres the notice image on the 240x240 screen and draws the message 5 pixels in and 13
		// down.
		int x, y;
		x = (240 - img.getWidth()) / 2;
		y = (240 - img.getHeight()) / 2;
		tDd.drawImage(g, img, x, y);
		tDd.drawStringKage(g, str, x + 5, y + 13);
	}
	

	// アイテム購入合計金額
	public int shop_buyG() {
		// Sums quantity times unit price over every offered row; prices of 85 (2 units) and 1 (3
		// units) make 173.
		int r = 0;
		for (int i = 0; i < shop_item_list_num.Length; i++) {
			// Unit price is base price times the buy percentage over 100, raised to at least 1.
			int shodan = gD.item[gD.getItemIndex(shop_item_list[i])][1] * shop_item_kakaku / 100;
			if (shodan < 1) {
				shodan = 1;
			}
			r += shop_item_list_num[i] * shodan;
		}
		
		return r;
	}
	
	
	
	// ワイプ/FadeIn : FadeOut
	public void wipe_fade_set(string[] str) {
		// Expects at least five integers: group, red, green, blue and a duration.
		int[] para = new int[str.Length];
		for (int i = 0; i < para.Length; i++) {
			para[i] = Integer.parseInt(str[i]);
		}
		wipe_fade_set_group = para[0];
		wipe_fade_set_R = para[1];
		wipe_fade_set_G = para[2];
		wipe_fade_set_B = para[3];
		// The duration is divided by the frame increment, so 30 at an increment of 2 gives 15
		// frames, never fewer than 1.
		wipe_fade_set_loop = para[4]/Etc.getFrameIncrement();
		if (wipe_fade_set_loop < 1) {
			wipe_fade_set_loop = 1;
		}
	}
	// Luaから呼び出し用
	public void wipe_fade_set(string str) {
	}
	// return
	// true : continue / false : break;
	public bool wipe_fade(Graphics g) {
		// Each fade starts when the counter is 0: group 0 starts opaque and fades out, group 1
		// starts clear and fades in; other groups keep the last alpha.
		if (wipe_fade_c_count == 0) {
			// 初期化
			if (wipe_fade_set_group == 0) {
				wipe_fade_c_wait = false;
				wipe_fade_c_alpha = 255;
			} else if (wipe_fade_set_group == 1) {
				wipe_fade_c_alpha = 0;
			}
			// The step is 255 over the frame count, so 15 frames gives 17 per frame, negated for
			// group 0.
			wipe_fade_c_dAlpha = 255.0 / wipe_fade_set_loop;
			if (wipe_fade_set_group == 0) {
				wipe_fade_c_dAlpha *= -1;
			}
		}
		// 描写
		tDd.setColor(g, wipe_fade_set_R, wipe_fade_set_G, wipe_fade_set_B, (int)wipe_fade_c_alpha);
		tDd.fillRect(g, 0, 0, 240, 240);
		
		// 加算
		wipe_fade_c_alpha += wipe_fade_c_dAlpha;
		
		// 0-255から超えないように補正
		if (wipe_fade_c_alpha < 0) {
			// The alpha is clamped to 0..255, so rounding never passes the end values.
			wipe_fade_c_alpha = 0;
		} else if (wipe_fade_c_alpha > 255) {
			wipe_fade_c_alpha = 255;
		}
		
		// 増加
		wipe_fade_c_count++;
		// ループ数を超えたら初期化
		if (wipe_fade_c_count >= wipe_fade_set_loop) {
			if (wipe_fade_set_group == 1) {
				wipe_fade_c_wait = true;
			}
			wipe_fade_c_count = 0;
			return false;
		}
		return true;
	}
	// 全画面で覆う
	public void wipe_fade_wait(Graphics g) {
		// Fills the screen with the fade colour while the covered state is held.
		if (wipe_fade_c_wait) {
			tDd.setColor(g, wipe_fade_set_R, wipe_fade_set_G, wipe_fade_set_B);
			tDd.fillRect(g, 0, 0, 240, 240);
		}
	}
	
	
	// 画面振動
	public void shake_set(string[] str) {
		// Expects at least two integers: the duration in frame-increment units and the offset in
		// pixels.
		int[] para = new int[str.Length];
		for (int i = 0; i < para.Length; i++) {
			para[i] = Integer.parseInt(str[i]);
		}
		shake_set_loop = para[0];
		shake_set_w = para[1];
		shake_c_count = 0;
		// Arms the shake and restarts its counter.
		shake_on = true;
	}
	
	// Luaから呼び出し用
	public void shake_set(string str) {
	}
	
	/// <summary>
	/// Draws img offset in one of four directions each frame and returns false once the frame
	/// budget is used; a budget of 20 at an increment of 2 lasts 10 calls.
	/// </summary>
	public bool shake(Graphics g, Image img) {
		int x = 0;
		int y = 0;
		
		// The four directions are down, left, up and right, each offset by shake_set_w pixels. dx
		// and dy must stay the same length and in the same order.
		int[] dx = {0, -shake_set_w,         0, shake_set_w};
		int[] dy = {shake_set_w,         0, -shake_set_w,         0};
		
		int hoko;
		// Keeps drawing random directions until one differs from the last, so no two consecutive
		// frames share an offset.
		while (true) {
			hoko = tCw.randNum(4);
			if (hoko != shake_c_hoko) {
				shake_c_hoko = hoko;
				break;
			}
		}
		
		x += dx[shake_c_hoko];
		y += dy[shake_c_hoko];
		
		tDd.drawImage(g, img, x, y);
		
		// Counts in frame-increment units so the shake lasts the same time at any frame step.
		shake_c_count += Etc.getFrameIncrement();
		// ループ数を超えたら初期化
		if (shake_c_count >= shake_set_loop) {
			shake_c_count = 0;
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Disarms the shake and clears its counter; the last direction is kept.
	/// </summary>
	public void shake_end() {
		shake_on = false;
		shake_c_count = 0;
	}
}
