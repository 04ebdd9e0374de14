/*
 * Saves the game state to one of three slot files and loads it back. Each file holds a map name
 * line, a summary line, then comma-separated int lines written by the put overloads. loadGame
 * skips the first two lines and reads every value back through get in the exact order save wrote
 * them. So a field added to save must be added at the same place in loadGame. loadSmallAll reads
 * only the two summary lines of each slot, and a separate file keeps the last slot used.
 */
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// セーブ: three slots, each a text file save0..2.txt under Application.persistentDataPath. Line 1
/// is the map name and line 2 the rest of the summary the load screen draws (hours, minutes, gold,
/// score, the four faces); then the whole game state as comma separated ints, one line a table.
/// The last slot used is kept in saveselect.txt.
/// </summary>
public partial class GameData {

	//セーブ 0:なし 1:あり
	public int[] saveAlive = new int[3];
	public string[] saveE_mapName = new string[3];
	public int[] saveE_hour = new int[3];
	public int[] saveE_minute = new int[3];
	public int[] saveE_gold = new int[3];
	public int[] saveE_score = new int[3];
	public int[][] saveE_chara = Etc.newInt(3, 4);

	/// <summary>
	/// save and put share sw. loadGame and get share sr and srPos, where sr holds every number
	/// after the two summary lines and srPos points to the next one to read.
	/// </summary>
	StringBuilder sw;
	string[] sr;
	int srPos;

	string savePath(string name){
		return Application.persistentDataPath + "/" + name + ".txt";
	}
	public bool isSave(){
		for(int i=0;i<3;i++){
			if(File.Exists(savePath("save" + i))) return true;
		}
		return false;
	}

	public void save(int n){
		playTime();
		sw = new StringBuilder(mD.mapName + "\n");
		put(new int[]{time_hour, time_minute, gold, score, PartyChara[0], PartyChara[1], PartyChara[2], PartyChara[3]});
		// This stores the seconds played: Ticks count 100 ns, so dividing by 10,000,000 gives
		// seconds.
		put(new int[]{PartyNum, gold, score, (int)((System.DateTime.Now.Ticks - playStart) / 10000000)});
		put(PartyChara);
		put(tChara);
		put(tCharaItem);
		put(tCharaItemLv);
		put(tCharaItemSpecial);
		put(tCharaEquipLv);
		put(tCharaEquipSp);
		put(tCharaSkill);
		put(tCharaSkillEquip);
		put(tCharaSpecial);
		put(eD.eventAlive);
		put(eD.eventvariable);
		put(new int[]{eD.shop_up_G, eD.shop_comp_G, minitalkNum, eventBgm, sysbgmStop ? 1 : 0, bD.escapeOK ? 1 : 0});
		put(waap);
		put(bonus);
		put(dassyutu);
		put(minitalk);
		put(pic);
		int[] a = new int[angoya.getFlag.Length];
		for(int i=0;i<a.Length;i++){
			if(angoya.getFlag[i]) a[i] = 1;
		}
		put(a);
		put(new int[]{mD.mapID});
		put(mD.cameraPos);
		put(mD.focus);
		put(mD.chara);
		File.WriteAllText(savePath("save" + n), sw.ToString());
	}
	void put(int[] x){
		for(int i=0;i<x.Length;i++){
			// Every value, the last included, is followed by a comma, so a line of 1, 2, 3 reads
			// "1,2,3,", and loadGame drops the empty entries this leaves.
			sw.Append(x[i]).Append(',');
		}
		sw.Append('\n');
	}
	void put(int[][] x){
		for(int i=0;i<x.Length;i++){
			put(x[i]);
		}
	}
	void put(int[][][] x){
		for(int i=0;i<x.Length;i++){
			put(x[i]);
		}
	}

	//続きから: 状態とマップを戻す。マップに入った時の自動イベントも動く
	public void loadGame(int n){
		string[] l = File.ReadAllLines(savePath("save" + n));
		// The lines after the summary are joined with commas into one list, so line breaks don't
		// matter, only the order of values.
		sr = string.Join(",", l, 2, l.Length - 2).Split(',', System.StringSplitOptions.RemoveEmptyEntries);
		srPos = 0;
		PartyNum = get();
		gold = get();
		score = get();
		scoreP = score;
		// This turns the stored seconds back into a start time: 3600 gives now minus
		// 36,000,000,000 ticks, one hour earlier.
		playStart = System.DateTime.Now.Ticks - (long)get() * 10000000;
		playTime();
		get(PartyChara);
		get(tChara);
		get(tCharaItem);
		get(tCharaItemLv);
		get(tCharaItemSpecial);
		get(tCharaEquipLv);
		get(tCharaEquipSp);
		get(tCharaSkill);
		get(tCharaSkillEquip);
		get(tCharaSpecial);
		get(eD.eventAlive);
		get(eD.eventvariable);
		eD.shop_up_G = get();
		eD.shop_comp_G = get();
		minitalkNum = get();
		eventBgm = get();
		sysbgmStop = get() == 1;
		bD.escapeOK = get() == 1;
		get(waap);
		get(bonus);
		get(dassyutu);
		get(minitalk);
		get(pic);
		// Only ints are saved, so when pic[0] is 1 the picture numbered pic[1] is loaded again.
		if(pic[0] == 1){
			img_pic = tDd.load_image("Image/event/pic" + pic[1] + ".gif");
		}
		for(int i=0;i<angoya.getFlag.Length;i++){
			angoya.getFlag[i] = get() == 1;
		}
		resetFlags();
		setParty();
		// The map id sits between the flags and the camera, focus and chara tables, where save put
		// it.
		mD.load(get());
		get(mD.cameraPos);
		get(mD.focus);
		get(mD.chara);
		changeMap = true;
	}
	int get(){
		return Integer.parseInt(sr[srPos++]);
	}
	void get(int[] x){
		for(int i=0;i<x.Length;i++){
			x[i] = get();
		}
	}
	void get(int[][] x){
		for(int i=0;i<x.Length;i++){
			get(x[i]);
		}
	}
	void get(int[][][] x){
		for(int i=0;i<x.Length;i++){
			get(x[i]);
		}
	}

	//3つの枠の概要
	public void loadSmallAll(){
		for(int i=0;i<3;i++){
			saveAlive[i] = 0;
			if(!File.Exists(savePath("save" + i))) continue;
			string[] l = File.ReadAllLines(savePath("save" + i));
			// Indexes 0 to 7 hold hour, minute, gold, score and the four chara values.
			string[] s = l[1].Split(',');
			saveAlive[i] = 1;
			saveE_mapName[i] = l[0];
			saveE_hour[i] = Integer.parseInt(s[0]);
			saveE_minute[i] = Integer.parseInt(s[1]);
			saveE_gold[i] = Integer.parseInt(s[2]);
			saveE_score[i] = Integer.parseInt(s[3]);
			for(int j=0;j<4;j++){
				saveE_chara[i][j] = Integer.parseInt(s[4 + j]);
			}
		}
	}
	public void saveSmallClear(int n){
		File.Delete(savePath("save" + n));
	}
	public void saveSmallClearAll(){
		for(int i=0;i<3;i++){
			saveSmallClear(i);
		}
	}

	//最後に使った枠
	public void saveSelect(int n){
		File.WriteAllText(savePath("saveselect"), "" + n);
	}
	public int getSaveSelect(){
		// With no file yet, slot 0 is returned.
		if(!File.Exists(savePath("saveselect"))) return 0;
		return Integer.parseInt(File.ReadAllText(savePath("saveselect")));
	}
}
