/*
 * The constructor reads the item, skill, special, level and music tables, builds the map, menu,
 * event and battle data, and creates every character's rows; newGame then puts character 1 in the
 * party. Party changes go through chaAdd, chaDel and partyChange, and each re-runs setParty so the
 * slot arrays point at the right characters' rows and counts and equipment bonuses are recomputed.
 * In Chara rows the code uses column 0 as the character id, 1 level, 2/3 HP and max HP, 4/5 SP and
 * max SP, 6–9 four stats, 10–15 equipment bonuses for HP, SP and those stats, 16 experience and
 * 17–20 equipped item ids.
 */
using UnityEngine;

/// <summary>
/// The whole game state. Party arrays are indexed by party slot; each slot's rows are the same
/// arrays as the member's own rows (t*, indexed by chara id - 1), so a member who leaves keeps
/// level, bag, equipment and skills.
/// </summary>
public partial class GameData {

	/// <summary>
	/// Number of characters; tChara rows are indexed by id - 1, so ids run from 1 to 8.
	/// </summary>
	public static int charaMax = 8;
	public static int PartyCharaMax = 8;
	/// <summary>
	/// Bag size per member; a slot holding a value below 1 counts as empty.
	/// </summary>
	public static int CharaItemMax = 50;
	/// <summary>
	/// Special-effect slots per item, both in the bag and on equipment.
	/// </summary>
	public static int CharaItemSpMax = 10;
	public static int CharaSkillMax = 100;
	public static int CharaSkillEquipMax = 20;

	public Sound so;
	public MapData mD;
	public MenuData meD;
	public ButtleData bD;
	public EventData eD;
	public AngoYaData angoya = new AngoYaData();
	//0 カーソル 1 ヘルプ 2 スコア 3 注意ウィンドウ
	public Image[] img;
	public Image img_pic;

	//テーブル
	public int[][] item, itemOp, skill, skillOp, special, specialOp, LvSkill, CharaUp;
	public string[][] itemS, skillS, specialS;
	/// <summary>
	/// Lv holds the experience each level adds to the total needed; addExp sums it.
	/// </summary>
	public int[] Lv, bgm;

	//パーティ(スロット順)
	public int[] PartyChara = new int[PartyCharaMax];
	public int PartyNum;
	/// <summary>
	/// Null until setParty first runs, which happens through chaAdd in newGame.
	/// </summary>
	public int[][] Chara = new int[PartyCharaMax][];
	public string[][] CharaS = new string[PartyCharaMax][];
	public int[][] CharaItem = new int[PartyCharaMax][];
	/// <summary>
	/// Item counts kept by charaItemNumUpload, addItem and itemDelete2.
	/// </summary>
	public int[] CharaItemNum = new int[PartyCharaMax];
	public int[][] CharaItemLv = new int[PartyCharaMax][];
	public int[][][] CharaItemSpecial = new int[PartyCharaMax][][];
	public int[][] CharaEquipLv = new int[PartyCharaMax][];
	public int[][][] CharaEquipSp = new int[PartyCharaMax][][];
	public int[][] CharaSkill = new int[PartyCharaMax][];
	public int[] CharaSkillNum = new int[PartyCharaMax];
	public int[][] CharaSkillEquip = new int[PartyCharaMax][];
	public int[][] CharaSpecial = new int[PartyCharaMax][];

	//キャラごと(ID-1)
	public int[][] tChara;
	public string[][] tCharaS;
	public int[][] tCharaItem, tCharaItemLv, tCharaEquipLv, tCharaSkill, tCharaSkillEquip, tCharaSpecial;
	public int[][][] tCharaItemSpecial, tCharaEquipSp;

	public int gold;
	public int score;
	public int scoreP;
	public int time_hour;
	public int time_minute;
	/// <summary>
	/// DateTime ticks at game start; playTime measures from here.
	/// </summary>
	public long playStart;

	//イベント
	public bool eventOn;
	public int eventID;
	public int eventPos;
	public int putEventID = -1;
	public bool changeMap;
	public bool titleOn;
	public bool buttleOn;
	public int buttleResult;
	public bool buttleToEventOn;
	public int buttle_bgmID = -1;
	public int buttle_enemyID;
	public bool buttle_loseOK;
	//脱出 0:有効 1:マップ 2:X 3:Y
	public int[] dassyutu = new int[4];
	public bool dassyutuOn;
	public int[] waap = new int[100];
	public bool waapOff;
	//0:有効 1:マップ 2:X 3:Y
	public int[] waapOn = new int[4];
	public int[] minitalk = new int[20];
	public int minitalkNum;
	public int[] bonus = new int[10];
	//0:表示 1:画像 2:X 3:Y
	public int[] pic = new int[4];
	public int eventBgm = -1;
	public bool sysbgmStop;
	public bool saveOff;
	//0:ロード 1:セーブ
	public int LoadOrSave;

	tips_txt_load ttl = new tips_txt_load();
	tips_CLDC1_work tCw = new tips_CLDC1_work();
	tips_Doja5_draw tDd = new tips_Doja5_draw();

	/// <summary>
	/// mD must exist before any party change, since setParty calls mD.load_chara; bD reads its own
	/// files here too.
	/// </summary>
	public GameData(Sound s){
		so = s;
		img = new Image[4];
		img[0] = tDd.load_image("Image/menu/carsol.gif");
		img[1] = tDd.load_image("Image/menu/help.gif");
		img[2] = tDd.load_image("Image/menu/score.gif");
		img[3] = tDd.load_image("Image/menu/notice.gif");
		string[][] a = load("Data/item.txt");
		item = Etc.newInt(a.Length, 6);
		itemS = new string[a.Length][];
		itemOp = Etc.newInt(a.Length, 14);
		for(int i=0;i<a.Length;i++){
			toInt(a[i], 0, item[i]);
			itemS[i] = new string[]{a[i][6], a[i][7]};
			toInt(a[i], 8, itemOp[i]);
		}
		a = load("Data/skill.txt");
		skill = Etc.newInt(a.Length, 11);
		skillS = new string[a.Length][];
		skillOp = Etc.newInt(a.Length, 2);
		for(int i=0;i<a.Length;i++){
			toInt(a[i], 0, skill[i]);
			skillS[i] = new string[]{a[i][11], a[i][12]};
			toInt(a[i], 13, skillOp[i]);
		}
		a = load("Data/special.txt");
		special = Etc.newInt(a.Length, 2);
		specialS = new string[a.Length][];
		specialOp = Etc.newInt(a.Length, 1);
		for(int i=0;i<a.Length;i++){
			toInt(a[i], 0, special[i]);
			specialS[i] = new string[]{a[i][2], a[i][3]};
			toInt(a[i], 4, specialOp[i]);
		}
		a = load("Data/lvSkill.txt");
		LvSkill = Etc.newInt(a.Length, 3);
		for(int i=0;i<a.Length;i++){
			toInt(a[i], 0, LvSkill[i]);
		}
		Lv = new int[99];
		// Only the first line of lv.txt is read, 99 values; bgm.txt likewise gives 8 values.
		toInt(load("Data/lv.txt")[0], 0, Lv);
		bgm = new int[8];
		toInt(load("Data/bgm.txt")[0], 0, bgm);
		//MapData.chara の行数は static な charaNum(最後のパーティの歩くキャラ数)で決まるので4人分から
		MapData.charaNum = 4;
		mD = new MapData(this);
		meD = new MenuData(this);
		eD = new EventData();
		bD = new ButtleData(this);
		newChara();
	}
	/// <summary>
	/// Splits the text into lines and each line at commas into string columns.
	/// </summary>
	string[][] load(string path){
		return tCw.outKanmaAll(tCw.StringLineAll(ttl.load_txt(path)));
	}
	/// <summary>
	/// Parses x.Length columns starting at column p into x, so the target array's size sets how
	/// many columns are read.
	/// </summary>
	void toInt(string[] s, int p, int[] x){
		for(int i=0;i<x.Length;i++){
			x[i] = Integer.parseInt(s[p + i]);
		}
	}

	//全キャラを初期状態に(Data/chara.txt 0～20:Charaの列 21:名前 22～27:レベルごとの上昇値)
	void newChara(){
		// Replaces all per-character arrays with fresh ones, so any party slot still pointing at
		// the old arrays must be rebuilt by setParty.
		string[][] a = load("Data/chara.txt");
		tChara = Etc.newInt(charaMax, 21);
		tCharaS = new string[charaMax][];
		CharaUp = Etc.newInt(charaMax + 1, 6);
		tCharaItem = Etc.newInt(charaMax, CharaItemMax);
		tCharaItemLv = Etc.newInt(charaMax, CharaItemMax);
		tCharaItemSpecial = Etc.newInt(charaMax, CharaItemMax, CharaItemSpMax);
		tCharaEquipLv = Etc.newInt(charaMax, 4);
		tCharaEquipSp = Etc.newInt(charaMax, 4, CharaItemSpMax);
		tCharaSkill = Etc.newInt(charaMax, CharaSkillMax);
		tCharaSkillEquip = Etc.newInt(charaMax, CharaSkillEquipMax);
		tCharaSpecial = Etc.newInt(charaMax, 20);
		for(int i=0;i<charaMax;i++){
			tCharaS[i] = new string[]{""};
		}
		for(int i=0;i<a.Length;i++){
			// The file's first column is the character id; characters missing from the file keep
			// zero rows and the name "".
			int c = Integer.parseInt(a[i][0]) - 1;
			toInt(a[i], 0, tChara[c]);
			tCharaS[c] = new string[]{a[i][21]};
			toInt(a[i], 22, CharaUp[c + 1]);
			//そのレベルまでの技を覚えて装備
			int k = 0;
			// Every level skill of this character at or below its starting level is learned and
			// equipped, in table order, at positions 0, 1, 2...
			for(int j=0;j<LvSkill.Length;j++){
				if(LvSkill[j][0] == c + 1 && LvSkill[j][1] <= tChara[c][1]){
					tCharaSkill[c][k] = LvSkill[j][2];
					tCharaSkillEquip[c][k] = LvSkill[j][2];
					k++;
				}
			}
		}
	}
	//パーティの各スロットをキャラの配列につなぐ
	void setParty(){
		// Links slot s to character PartyChara[s]; with PartyChara [3,1] and PartyNum 2, Chara[0]
		// is the same array as tChara[2], so writes through a slot change that character.
		for(int s=0;s<PartyCharaMax;s++){
			int c = PartyChara[s] - 1;
			if(s < PartyNum){
				// Arrays are shared, not copied, which is why a member who leaves keeps what
				// changed.
				Chara[s] = tChara[c];
				CharaS[s] = tCharaS[c];
				CharaItem[s] = tCharaItem[c];
				CharaItemLv[s] = tCharaItemLv[c];
				CharaItemSpecial[s] = tCharaItemSpecial[c];
				CharaEquipLv[s] = tCharaEquipLv[c];
				CharaEquipSp[s] = tCharaEquipSp[c];
				CharaSkill[s] = tCharaSkill[c];
				CharaSkillEquip[s] = tCharaSkillEquip[c];
				CharaSpecial[s] = tCharaSpecial[c];
				charaItemNumUpload(s);
				CharaSkillNum[s] = 0;
				for(int i=0;i<CharaSkillMax;i++){
					if(CharaSkill[s][i] > 0) CharaSkillNum[s]++;
				}
				upEquipPara(s);
			}else{
				// Slots past PartyNum get fresh zeroed arrays tied to no character, and their id
				// is cleared.
				PartyChara[s] = 0;
				Chara[s] = new int[21];
				CharaS[s] = new string[]{""};
				CharaItem[s] = new int[CharaItemMax];
				CharaItemLv[s] = new int[CharaItemMax];
				CharaItemSpecial[s] = Etc.newInt(CharaItemMax, CharaItemSpMax);
				CharaEquipLv[s] = new int[4];
				CharaEquipSp[s] = Etc.newInt(4, CharaItemSpMax);
				CharaSkill[s] = new int[CharaSkillMax];
				CharaSkillEquip[s] = new int[CharaSkillEquipMax];
				CharaSpecial[s] = new int[20];
				CharaItemNum[s] = 0;
				CharaSkillNum[s] = 0;
			}
		}
		//歩くキャラ画像
		mD.load_chara(PartyChara, PartyNum);
	}

	//はじめから
	public void newGame(int n){
		// Rebuilds all characters first; the party is then emptied and character 1 added, which
		// runs setParty on the new arrays.
		newChara();
		//eD は MapDraw も持っているので中身だけ新しく
		eD.eventAlive = new int[EventData.eventAliveNum];
		eD.eventvariable = new int[EventData.eventNum];
		eD.shop_up_G = 1;
		eD.shop_comp_G = 1;
		PartyNum = 0;
		chaAdd(1);
		recover();
		//最初の持ち物
		addItem(1);
		gold = 0;
		score = 0;
		scoreP = 0;
		// Play time starts over from this moment.
		playStart = System.DateTime.Now.Ticks;
		playTime();
		resetFlags();
		dassyutu = new int[4];
		waap = new int[waap.Length];
		angoya = new AngoYaData();
		minitalk = new int[minitalk.Length];
		minitalkNum = 0;
		bonus = new int[bonus.Length];
		pic = new int[4];
		eventBgm = -1;
		sysbgmStop = false;
		bD.escapeOK = true;
		//始まりの町 (5,5) 下向き、入った時の自動イベントが動く
		mD.load(1);
		mD.startPos(5, 5);
		// Column 2 of the lead walking character is set to 0; the comment above calls this facing
		// down.
		mD.chara[0][2] = 0;
		// Tells the map scene to enter the newly loaded map.
		changeMap = true;
	}
	//進行中のイベントと戦闘のフラグを消す(ニューゲームとロード)
	void resetFlags(){
		// Clears event, battle, escape and warp state; newGame calls it, and the comment above
		// says loading does too.
		eventOn = false;
		eventID = 0;
		eventPos = 0;
		putEventID = -1;
		titleOn = false;
		buttleOn = false;
		buttleResult = 0;
		buttleToEventOn = false;
		buttle_bgmID = -1;
		buttle_loseOK = false;
		dassyutuOn = false;
		waapOff = false;
		waapOn = new int[4];
		saveOff = false;
	}

	//プレイ時間
	public void playTime(){
		// Ticks are 100 ns, so dividing by 10,000,000 gives seconds; 3725 s gives 1 hour and 2
		// minutes, and hours stop at 99.
		long t = (System.DateTime.Now.Ticks - playStart) / 10000000;
		time_hour = (int)(t / 3600);
		if(time_hour > 99) time_hour = 99;
		time_minute = (int)(t / 60 % 60);
	}

	/// <summary>
	/// Negative sums may be passed; gold never goes below 0.
	/// </summary>
	public void addGold(int n){
		gold += n;
		if(gold < 0) gold = 0;
	}
	/// <summary>
	/// Score is also kept at 0 or more.
	/// </summary>
	public void addScore(int n, RankingSendData.ScoreType type){
		score += n;
		if(score < 0) score = 0;
	}

	//仲間
	public void chaAdd(int id){
		// Ignores a character already in the party or a full party.
		if(ifChara(id) || PartyNum >= PartyCharaMax) return;
		PartyChara[PartyNum] = id;
		PartyNum++;
		setParty();
	}
	public void chaDel(int id){
		// Shifts later ids left; [1,3,2] minus 3 gives [1,2] with PartyNum 2, and setParty empties
		// the third slot.
		for(int i=0;i<PartyNum;i++){
			if(PartyChara[i] == id){
				for(int j=i;j<PartyNum-1;j++){
					PartyChara[j] = PartyChara[j + 1];
				}
				PartyNum--;
				setParty();
				return;
			}
		}
	}
	public bool ifChara(int id){
		for(int i=0;i<PartyNum;i++){
			if(PartyChara[i] == id) return true;
		}
		return false;
	}
	/// <summary>
	/// Swaps two slot ids; setParty re-links the arrays, so only the order changes.
	/// </summary>
	public void partyChange(int a, int b){
		int c = PartyChara[a];
		PartyChara[a] = PartyChara[b];
		PartyChara[b] = c;
		setParty();
	}
	//全員HP・SP全回復
	public void recover(){
		// Maximums include the equipment bonus columns 10 and 11.
		for(int i=0;i<PartyNum;i++){
			Chara[i][2] = Chara[i][3] + Chara[i][10];
			Chara[i][4] = Chara[i][5] + Chara[i][11];
		}
	}

	//アイテム
	public int getItemIndex(int id){
		// Returns the table row for an id, or -1 for an id of 0 or less or one not in the table.
		for(int i=0;i<item.Length;i++){
			if(id > 0 && item[i][0] == id) return i;
		}
		return -1;
	}
	//空いている最初の仲間の袋へ
	public void addItem(int id){
		// Counts are recounted first; the item goes to the first member with a free bag slot, and
		// if every bag is full nothing is added.
		for(int c=0;c<PartyNum;c++){
			charaItemNumUpload(c);
			if(CharaItemNum[c] < CharaItemMax){
				addItem(id, c);
				return;
			}
		}
	}
	public void addItem(int id, int c){
		for(int i=0;i<CharaItemMax;i++){
			if(CharaItem[c][i] < 1){
				int n = getItemIndex(id);
				CharaItem[c][i] = id;
				CharaItemLv[c][i] = 0;
				CharaItemSpecial[c][i] = new int[CharaItemSpMax];
				//装備品は売られている強化値と付いている特殊効果のまま
				if(item[n][5] == 1){
					// Equipment comes with the level in itemOp column 13 and the specials in
					// columns 8 to 10.
					CharaItemLv[c][i] = itemOp[n][13];
					for(int j=0;j<3;j++){
						CharaItemSpecial[c][i][j] = itemOp[n][8 + j];
					}
				}
				CharaItemNum[c]++;
				return;
			}
		}
	}
	//パーティから1つ捨てる
	public void itemDelete(int id){
		// Removes only the first match, searching members in slot order and bag slots in order.
		for(int c=0;c<PartyNum;c++){
			for(int i=0;i<CharaItemMax;i++){
				if(CharaItem[c][i] == id){
					itemDelete2(i, c);
					return;
				}
			}
		}
	}
	/// <summary>
	/// Empties bag slot i of party slot c; the caller must pass a slot that holds an item, since
	/// the count is lowered regardless.
	/// </summary>
	public void itemDelete2(int i, int c){
		CharaItem[c][i] = 0;
		CharaItemLv[c][i] = 0;
		CharaItemSpecial[c][i] = new int[CharaItemSpMax];
		CharaItemNum[c]--;
	}
	//キャラ(ID-1)の袋から消す
	public void tItemDelete(int c, int i){
		// Works on the character's own arrays by id - 1, which a party slot may share;
		// CharaItemNum is not changed here.
		tCharaItem[c][i] = 0;
		tCharaItemLv[c][i] = 0;
		tCharaItemSpecial[c][i] = new int[CharaItemSpMax];
	}
	/// <summary>
	/// Recounts the non-empty bag slots from scratch.
	/// </summary>
	public void charaItemNumUpload(int c){
		CharaItemNum[c] = 0;
		for(int i=0;i<CharaItemMax;i++){
			if(CharaItem[c][i] > 0) CharaItemNum[c]++;
		}
	}
	//誰かの袋に空きがあるか
	public bool ifPartyItem(){
		for(int c=0;c<PartyNum;c++){
			charaItemNumUpload(c);
			if(CharaItemNum[c] < CharaItemMax) return true;
		}
		return false;
	}
	//誰かがそのアイテムを持っているか
	public bool ifItemParty(int id){
		for(int c=0;c<PartyNum;c++){
			for(int i=0;i<CharaItemMax;i++){
				if(CharaItem[c][i] == id) return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Also false for an id not in the item table.
	/// </summary>
	public bool ifItemGroup(int id, int kind){
		int n = getItemIndex(id);
		return n > -1 && item[n][5] == kind;
	}

	//装備
	public void equipChange(int c, int e, int i){
		// Swaps equipment slot e with bag slot i: the old item, its level and specials go into
		// that bag slot, or the slot is cleared when nothing was worn.
		int old = Chara[c][17 + e];
		int oldLv = CharaEquipLv[c][e];
		int[] oldSp = CharaEquipSp[c][e];
		// The old item's skill is forgotten before the new one is worn, so a skill taught by both
		// items is learned again below.
		removeEquipSkill(c, old);
		Chara[c][17 + e] = CharaItem[c][i];
		CharaEquipLv[c][e] = CharaItemLv[c][i];
		CharaEquipSp[c][e] = CharaItemSpecial[c][i];
		if(old > 0){
			CharaItem[c][i] = old;
			CharaItemLv[c][i] = oldLv;
			CharaItemSpecial[c][i] = oldSp;
		}else{
			itemDelete2(i, c);
		}
		// Column 7 of the new item is a skill it teaches, learned only if not already known.
		int s = itemOp[getItemIndex(Chara[c][17 + e])][7];
		if(s > 0 && ifCharaSkill(c, s)){
			addNewSkill(c, s);
		}
		upEquipPara(c);
	}
	//外して袋へ(袋がいっぱいなら外さない)
	public void equipRemove(int c, int e){
		// Nothing happens for an empty equipment slot or when the bag has no free slot.
		if(Chara[c][17 + e] < 1) return;
		for(int i=0;i<CharaItemMax;i++){
			if(CharaItem[c][i] < 1){
				CharaItem[c][i] = Chara[c][17 + e];
				CharaItemLv[c][i] = CharaEquipLv[c][e];
				CharaItemSpecial[c][i] = CharaEquipSp[c][e];
				CharaItemNum[c]++;
				removeEquipSkill(c, Chara[c][17 + e]);
				Chara[c][17 + e] = 0;
				CharaEquipLv[c][e] = 0;
				CharaEquipSp[c][e] = new int[CharaItemSpMax];
				upEquipPara(c);
				return;
			}
		}
	}
	//装備品で覚えた技を忘れる
	void removeEquipSkill(int c, int id){
		// Removes every copy of the skill the item teaches from both the learned and the equipped
		// lists.
		int n = getItemIndex(id);
		if(n < 0 || itemOp[n][7] < 1) return;
		for(int i=0;i<CharaSkillMax;i++){
			if(CharaSkill[c][i] == itemOp[n][7]){
				CharaSkill[c][i] = 0;
				CharaSkillNum[c]--;
			}
		}
		for(int i=0;i<CharaSkillEquipMax;i++){
			if(CharaSkillEquip[c][i] == itemOp[n][7]) CharaSkillEquip[c][i] = 0;
		}
	}
	//装備の能力 列10～15 = 装備品の能力(専用キャラは2倍) + 強化値*2
	public void upEquipPara(int c){
		// Each of the six bonus columns gets item column 1+k, doubled when column 12 equals this
		// character's id, plus 2 per item level; a strength of 5 on its own character at level 2
		// gives 5*2 + 4 = 14.
		for(int k=0;k<6;k++){
			Chara[c][10 + k] = 0;
		}
		for(int e=0;e<4;e++){
			int n = getItemIndex(Chara[c][17 + e]);
			if(n < 0) continue;
			int times = 1;
			if(itemOp[n][12] == Chara[c][0]) times = 2;
			for(int k=0;k<6;k++){
				Chara[c][10 + k] += itemOp[n][1 + k] * times + 2 * CharaEquipLv[c][e];
			}
		}
		// HP and SP are lowered if the new maximum is below them.
		if(Chara[c][2] > Chara[c][3] + Chara[c][10]) Chara[c][2] = Chara[c][3] + Chara[c][10];
		if(Chara[c][4] > Chara[c][5] + Chara[c][11]) Chara[c][4] = Chara[c][5] + Chara[c][11];
	}
	//装備品に特殊効果を足す
	public void addEqSp(int c, int e, int id){
		// Fills the first free special slot; does nothing when all are used.
		for(int i=0;i<CharaItemSpMax;i++){
			if(CharaEquipSp[c][e][i] < 1){
				CharaEquipSp[c][e][i] = id;
				return;
			}
		}
	}
	//空きがあるか
	public bool ifEqSp(int c, int e){
		for(int i=0;i<CharaItemSpMax;i++){
			if(CharaEquipSp[c][e][i] < 1) return true;
		}
		return false;
	}
	//もう付いているか
	public bool ifEqSp(int c, int e, int id){
		for(int i=0;i<CharaItemSpMax;i++){
			if(CharaEquipSp[c][e][i] == id) return true;
		}
		return false;
	}
	//ループプレイ: 全キャラの装備から大事なもの(item列3が1)を外して消す
	public void reset_removeEquipReaItem(){
		// Works on every character's own rows, not only party slots; matching equipment is
		// dropped, not moved to the bag.
		for(int c=0;c<charaMax;c++){
			for(int e=0;e<4;e++){
				int n = getItemIndex(tChara[c][17 + e]);
				if(n > -1 && item[n][3] == 1){
					tChara[c][17 + e] = 0;
					tCharaEquipLv[c][e] = 0;
					tCharaEquipSp[c][e] = new int[CharaItemSpMax];
				}
			}
		}
	}

	//技
	public int getSkillIndex(int id){
		// Returns the table row for a skill id, or -1 for an id of 0 or less or an unknown id.
		for(int i=0;i<skill.Length;i++){
			if(id > 0 && skill[i][0] == id) return i;
		}
		return -1;
	}
	//まだ覚えていなければ true
	public bool ifCharaSkill(int c, int id){
		// Returns true when the skill is not yet known, false when it is.
		for(int i=0;i<CharaSkillMax;i++){
			if(CharaSkill[c][i] == id) return false;
		}
		return true;
	}
	//そのキャラの個人技をまだもらっていなければ true (セーブ枠ごとの印)
	public bool ifCharaSkill(int id){
		// With no save slot selected (saveindexnow below 0) this always returns true.
		return My.GameData.saveindexnow < 0 || !sd().isCharaSkillFlag(My.GameData.saveindexnow, id);
	}
	SaveData sd(){
		// Looks up the host object on each call.
		return GameObject.Find("GameData").GetComponent<My.GameData>().sd;
	}
	public void addNewSkill(int c, int id){
		// Takes the first empty learned slot; when all are full the skill is not added.
		for(int i=0;i<CharaSkillMax;i++){
			if(CharaSkill[c][i] < 1){
				CharaSkill[c][i] = id;
				CharaSkillNum[c]++;
				return;
			}
		}
	}
	//イベントで キャラID に技
	public void addNewSkillE(int id, int s){
		// Only party members with that character id are taught, and only if they don't know it
		// yet.
		for(int c=0;c<PartyNum;c++){
			if(PartyChara[c] == id && ifCharaSkill(c, s)){
				addNewSkill(c, s);
			}
		}
		// The per-slot flag is set even when the character is not in the party.
		if(My.GameData.saveindexnow > -1){
			sd().setCharaSkillFlag(My.GameData.saveindexnow, id);
		}
	}
	//技装備 (一覧の番号から)
	public bool equipSkill(int c, int e, int i, int[][] list){
		// Takes the skill id at row c, entry i of the list; an empty entry returns false.
		int id = list[c][i];
		if(id < 1) return false;
		// Removes the skill from any other equip slot first, so each skill is equipped at most
		// once.
		for(int j=0;j<CharaSkillEquipMax;j++){
			if(CharaSkillEquip[c][j] == id) CharaSkillEquip[c][j] = 0;
		}
		CharaSkillEquip[c][e] = id;
		return true;
	}
	public void deleteEquipSkill(int c, int e){
		CharaSkillEquip[c][e] = 0;
	}

	//特殊効果
	public int getSpecialIndex(int id){
		for(int i=0;i<special.Length;i++){
			if(id > 0 && special[i][0] == id) return i;
		}
		return -1;
	}
	//パーティが持つ その種類の特殊効果ID (本人と装備品)
	public int[] getPartySp(int kind){
		// Gathers special ids of the given kind from each member's own specials (e = -1) and then
		// from the four equipment slots; duplicates are kept.
		int[] r = new int[0];
		for(int c=0;c<PartyNum;c++){
			for(int e=-1;e<4;e++){
				int[] sp = e < 0 ? CharaSpecial[c] : CharaEquipSp[c][e];
				for(int i=0;i<sp.Length;i++){
					int n = getSpecialIndex(sp[i]);
					if(n > -1 && special[n][1] == kind){
						// The result grows by one element per match, copying the previous entries
						// across.
						int[] grown = new int[r.Length + 1];
						tCw.arraycopy(r, 0, grown, 0, r.Length);
						grown[r.Length] = sp[i];
						r = grown;
					}
				}
			}
		}
		return r;
	}

}
