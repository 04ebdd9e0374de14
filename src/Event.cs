/*
 * Runs a line-based event script whose lines read "COMMAND:parameters". load fills data with the
 * script for ActiveID, and pos indexes the next line to read. load_cmd reads that line into cmd
 * and para, stepping past SELECT_n and IF_0 blocks that are not taken, and main then carries out
 * cmd. Quick commands change game state at once, while timed ones raise an on_ flag, often
 * together with roop and wait. The per-frame methods draw through eDr, and mes, mes2, win, win2
 * and select clear their flags once drawing returns false. load must come before the first
 * load_cmd, and each main acts on the cmd left by the latest load_cmd.
 */
using UnityEngine;
using System;

public class Event {
	
	public GameData gD;
	
	public EventData eD;
	
	public EventDraw eDr;
	
	private Graphics g;
	
	/// <summary>
	/// Number of the script to load, so load reads ev&lt;ActiveID&gt;.txt; BUTTLE stores it in
	/// gD.eventID together with the cursor so the same script can be resumed.
	/// </summary>
	public int ActiveID;
	
	/// <summary>
	/// Script lines, one command each; EVENT2 replaces it with a longer array that has another
	/// script spliced in at pos.
	/// </summary>
	public string[] data;
	
	/// <summary>
	/// Index of the next line to read; load_cmd advances it by one for every line it consumes,
	/// skipped lines included.
	/// </summary>
	public int pos;
	
	/// <summary>
	/// Text before the first ':' of the current line, while para holds the text after it; main
	/// dispatches on cmd.
	/// </summary>
	public string cmd;
	public string para;
	
	//SELECT
	public int select_select;
	/// <summary>
	/// Number that ties a SELECT line to its SELECT_n branches and SELECTEND markers; the scans
	/// stop only on markers whose parameter equals it.
	/// </summary>
	public int select_ID;
	/// <summary>
	/// Set by SELECT so that the next load_cmd jumps to the SELECT_n branch for the chosen index
	/// instead of reading the following line.
	/// </summary>
	public bool select_skip;
	
	/// <summary>
	/// Raised by commands whose effect lasts over several frames; mes, mes2 and select lower it
	/// again when their drawing finishes.
	/// </summary>
	public bool roop;
	
	/// <summary>
	/// Raised by END, TITLE, EVENT and BUTTLE to stop this script.
	/// </summary>
	public bool end;
	
	/// <summary>
	/// Frame count set by timed commands; main rescales it by Etc.getFrameIncrement before
	/// returning.
	/// </summary>
	public int wait;
	
	//イベントスキップ
	public bool eventskip_on;
	
	public bool on_mes;
	public bool on_mes2;
	public bool on_mesWin;
	public bool on_mesWin2;
	public bool on_face;
	/// <summary>
	/// Number of face calls since FACE_ON; while it is zero, face loads the face data before
	/// drawing.
	/// </summary>
	public int on_faceCount;
	public bool on_select;
	
	public bool on_cameraMove;
	public int cameraMuki;
	
	public bool on_cameraReset;
	
	public bool on_cameraReset2;
	public bool on_cameraReset2start;
	
	public bool on_pChaMove;
	public int pChaMuki;
	
	public bool on_ChaMove;
	public int ChaMuki;
	public int ChaID;
	
	public bool on_pChaJump;
	public int pChaJumpID;
	
	public bool on_ChaJump;
	public int ChaJumpID;
	
	public bool on_hukidashi;
	public int HukidashiIndex;
	public int HukidashiChaID;
	
	public bool on_hukidashiE;
	public int HukidashiEIndex;
	public int HukidashiEChaID;
	
	public bool on_blink;
	public int blinkChaID;
	
	public bool on_blinkE;
	public int blinkEChaID;
	
	public int mapID;
	public bool on_mapChange;
	public int mapPosX;
	public int mapPosY;
	
	public bool on_feedIn;
	public bool on_feedOut;
	
	public bool on_WIPE_FADE;
	
	//eventskip
	public bool on_black;
	public bool on_black2;
	
	//SHOP
	public bool on_shop;
	public bool on_shop_up;
	public bool on_shop_comp;
	public bool on_shop_hotel;
	public bool on_shop_pass;
	public bool on_shop_score;
	//キー入力
	public bool keyGet;
	
	//文字列処理
	private tips_CLDC1_work tCw = new tips_CLDC1_work();
	
	//ロード
	private tips_txt_load ttl = new tips_txt_load();
	
	//画像描画
	private tips_Doja3_draw tDd = new tips_Doja3_draw();
	
	public Event(Graphics gr, GameData gd, Keys k, Data dt, Sound so){
		gD = gd;
		eD = gD.eD;
		g = gr;
		eDr = new EventDraw(gD, k, dt, so);
	}
	
	public string getEventData(int id)
	{
		// The folder is set on every call before the file name is built from the id, so id 12
		// reads ev12.txt.
		CreateFileSetCtr.init(Etc.getRootPath() + "Event/Events");
		return CreateFileSetCtr.getText("ev"+id+".txt");
	}
	/// <summary>
	/// Splits the script text into lines and places the cursor. A positive gD.eventPos, saved by
	/// BUTTLE, becomes the start line and is then reset to 0 so it applies to one load only. BUTTLE
	/// saves a cursor that is already past its own line, so that value is at least 1 and is never
	/// mistaken for no resume.
	/// </summary>
	public void load(){
		string s = getEventData(ActiveID);
		
		data = tCw.StringLineAll(s);
		
		//リジューム
		if(gD.eventPos > 0){
			
			pos = gD.eventPos;
			gD.eventPos = 0;
			
		}else{
			
			pos = 0;
			
		}
		
		//エラー回避
		if(s.Length == 0){
			
			// Empty script text becomes a script whose first line is END:, so the first command
			// read ends the event.
			data = new string[2];
			
			data[0] = "END:";
			
		}
		
	}
	
	/// <summary>
	/// Reads the line at pos into cmd and para, then keeps reading while the result is a branch
	/// that must be skipped. Lines read inside the scans are not trimmed, so markers must have no
	/// space before the colon. Each scan stops only on its marker, so that marker must exist
	/// further down in data.
	/// </summary>
	public void load_cmd(){
		
		if(select_skip){
			
			//選択肢
			select_skip = false;
			//選択情報
			select_select = eDr.tED.select_select;
			
			//読み込むまで行進
			while(true){
				
				// Trace SELECT:3,Yes,No followed by SELECT_0:3, its lines, SELECTEND:3,
				// SELECT_1:3, its lines and SELECTEND:3. Picking index 1 makes this loop pass
				// lines until SELECT_1:3 and then read the branch's first line as the command.
				cmd = ExtentionMethod.substring(data[pos],0,data[pos].IndexOf(':'));
				para = ExtentionMethod.substring(data[pos],data[pos].IndexOf(':')+1);
				pos++;
				
				// Both the index and the SELECT id must match, so branches of other SELECT blocks
				// that use the same index are passed over.
				if(cmd.Equals("SELECT_" + select_select) && Integer.parseInt(para) == select_ID){
					
					cmd = ExtentionMethod.substring(data[pos],0,data[pos].IndexOf(':'));
					para = ExtentionMethod.substring(data[pos],data[pos].IndexOf(':')+1);
					pos++;
					
					break;
				}
				
			}
			
		}else{
			
			cmd = ExtentionMethod.substring(data[pos],0,data[pos].IndexOf(':'));
			cmd = cmd.Trim();
			para = ExtentionMethod.substring(data[pos],data[pos].IndexOf(':')+1);
			pos++;
		}
		
		// Reaching a SELECT_ line by plain reading means the chosen branch has ended, so the
		// remaining branches are skipped. In the trace above, after branch 0 finishes, SELECTEND:3
		// runs as a no-op command. The next read then hits SELECT_1:3, and this loop passes on to
		// its SELECTEND:3 and returns the line after it.
		if(cmd.Length >= 7 && ExtentionMethod.substring(cmd,0,7).Equals("SELECT_")){
			
			select_ID = Integer.parseInt(para);
			
			//読み込むまで行進
			while(true){
				
				cmd = ExtentionMethod.substring(data[pos],0,data[pos].IndexOf(':'));
				para = ExtentionMethod.substring(data[pos],data[pos].IndexOf(':')+1);
				pos++;
				
				if(cmd.Equals("SELECTEND") && Integer.parseInt(para) == select_ID){
					
					cmd = ExtentionMethod.substring(data[pos],0,data[pos].IndexOf(':'));
					para = ExtentionMethod.substring(data[pos],data[pos].IndexOf(':')+1);
					pos++;
					
					// A SELECT_ line right after SELECTEND is another branch that was not chosen,
					// so its id is taken and skipping continues.
					if(cmd.Length >= 7 && ExtentionMethod.substring(cmd,0,7).Equals("SELECT_")){
						
						select_ID = Integer.parseInt(para);
						
					}else{
						break;
					}
				}
			}
		}
		
		// An IF_0 line reached by plain reading ends the part that ran because the IF condition
		// held, so everything up to the matching IF_END is skipped. For IF:lab,… followed by
		// then-lines, IF_0:lab, else-lines and IF_END:lab, a true condition runs the then-lines
		// and lands here. A false condition makes main jump past IF_0:lab, and the IF_END:lab line
		// then runs as a no-op.
		if(cmd.Equals("IF_0")){
			
			string label = para;
			
			while(true){
				
				cmd = ExtentionMethod.substring(data[pos],0,data[pos].IndexOf(':'));
				para = ExtentionMethod.substring(data[pos],data[pos].IndexOf(':')+1);
				pos++;
				
				if(cmd.Equals("IF_END") && label.Equals(para)){
					
					cmd = ExtentionMethod.substring(data[pos],0,data[pos].IndexOf(':'));
					para = ExtentionMethod.substring(data[pos],data[pos].IndexOf(':')+1);
					pos++;
					
					// An IF_0 right after IF_END chains another block under its own label, and
					// that block's lines are skipped as well.
					if(cmd.Equals("IF_0")){
						label = para;
					}else{
						break;
					}
				}
			}
		}
		
	}
	
	/// <summary>
	/// Carries out the command last read by load_cmd. Commands not listed here, such as SELECTEND
	/// and IF_END, fall through as no-ops. Every path that does not return early ends with the wait
	/// rescaling at the bottom.
	/// </summary>
	public void main(){
		
		if(eventskip_on){
			// While skipping, message commands return before the wait rescaling and set no flag,
			// so their text is never handed to eDr.
			if(cmd.Equals("MES")
			|| cmd.Equals("MES2")){
				return;
			}
		}
		
		//────────────────────
		
		//メッセージ開始
		if(cmd.Equals("MES")){
			
			//テキスト取得
			string[] mesdata = tCw.outKanmaAll(para);
			
			//メッセージ開始
			eDr.mesSet(mesdata);
			on_mes = true;
			
			//即座に表示
			roop = true;
			
			//ウィンドウ変化時間
			eDr.tED.mesInit();
			
		//ウィンドウを表示する
		}else if(cmd.Equals("WIN_ON")){
			
			// WIN_ON and WIN2_ON each clear the other's flag, so only one of on_mesWin and
			// on_mesWin2 is set after either command.
			on_mesWin2 = false;
			
			on_mesWin = true;
			
			//即座に表示
			roop = true;
			
			//依拠五時間を取る
			wait = 15;
			
			//ウィンドウ変化時間
			eDr.tED.winInit();
			
		//2
		}else if(cmd.Equals("MES2")){
			
			//テキスト取得
			string[] mesdata = tCw.outKanmaAll(para);
			
			//メッセージ開始
			eDr.mesSet(mesdata);
			on_mes2 = true;
			
			//即座に表示
			roop = true;
			
			//ウィンドウ変化時間
			eDr.tED.mesInit();
			
		//ウィンドウを表示する
		}else if(cmd.Equals("WIN2_ON")){
			
			on_mesWin = false;
			
			on_mesWin2 = true;
			
			//即座に表示
			roop = true;
			
			//依拠五時間を取る
			wait = 15;
			
			//ウィンドウ変化時間
			eDr.tED.winInit();
			
		//立ち絵
		}else if(cmd.Equals("WIN2_SET")){
			
			// Needs at least four parts: the first three are parsed as numbers and the fourth is
			// passed to win2_set as text.
			string[] s = tCw.outKanmaAll(para);
			int[] n = new int[3];
			for(int i=0;i<n.Length;i++){
				n[i] = Integer.parseInt(s[i]);
			}
			
			//描画データセット
			eDr.win2_set(n[0],n[1],n[2],s[3]);
			
		//立ち絵のリズム
		}else if(cmd.Equals("FACE_ON")){
			
			//カウント
			on_face = true;
			// A zero count makes the next face call load its data first.
			on_faceCount = 0;
		
		//ウィンドウを閉じる
		}else if(cmd.Equals("WIN_OFF")){
			
			//ウィンドウ変化
			eDr.winOff();
			
			// Lowers the on_face flag that FACE_ON raised.
			on_face = false;
			
			//即座に終了
			roop = true;
			
			//ウィンドウ変化時間
			wait = 10;
			
		//選択肢
		}else if(cmd.Equals("SELECT")){
			
			// The parameter layout is id,text,text,…; for 3,Yes,No, select_ID becomes 3 and the
			// choices are Yes and No.
			string[] s = tCw.outKanmaAll(para);
			
			//選択用id
			select_ID = Integer.parseInt(s[0]);
			
			// Empty choice texts are dropped; choices keeps only the first textNum entries, so
			// empty entries are assumed to come last.
			string[] texts = new string[s.Length-1];
			int textNum = 0;
			for(int i=0;i<s.Length-1;i++){
				//空で無い
				if(s[i+1].Length > 0){
					texts[i] = s[i+1];
					textNum++;
				}
			}
			string[] choices = new string[textNum];
			for(int i=0;i<choices.Length;i++){
				choices[i] = texts[i];
			}
			
			// Makes the next load_cmd take the choice from eDr.tED.select_select, whose cursor is
			// reset to 0 below.
			select_skip = true;
			
			//選択肢
			eDr.select_set(choices);
			
			//カーソル初期化
			eDr.tED.select_select = 0;
			
			on_select = true;
			
			//即座に終了
			roop = true;
			
		//カメラ移動
		}else if(cmd.Equals("CAMERA_MOVE")){
			
			on_cameraMove = true;
			cameraMuki = Integer.parseInt(para);
			
			//即座に終了
			roop = true;
			
		//カメラリセット
		}else if(cmd.Equals("CAMERA_RESET")){
			
			// Unlike CAMERA_RESET2, this command sets no roop.
			on_cameraReset = true;
			
		//カメラリセット2
		}else if(cmd.Equals("CAMERA_RESET2")){
			
			on_cameraReset2 = true;
			on_cameraReset2start = true;
			
			//即座に終了
			roop = true;
			
		//主人公起動スイッチオン
		}else if(cmd.Equals("PCHA_ON")){
			
			//マップ移動データセット
			gD.mD.chara_visible = true;
			gD.mD.chara_workHit = true;
			
		//主人公起動スイッチオン
		}else if(cmd.Equals("PCHA_OFF")){
			
			//マップ移動データセット
			gD.mD.chara_visible = false;
			gD.mD.chara_workHit = false;
			
		//主人公向き変更
		}else if(cmd.Equals("PCHA_MUKI")){
			
			gD.mD.chara[0][2] = Integer.parseInt(para);
			
		//主人公移動
		}else if(cmd.Equals("PCHA_MOVE")){
			
			on_pChaMove = true;
			pChaMuki = Integer.parseInt(para);
			
			//即座に終了
			roop = true;
			
		//主人公ジャンプ
		}else if(cmd.Equals("PCHA_JUMP")){
			
			on_pChaJump = true;
			pChaJumpID = Integer.parseInt(para);
			
			//即座に終了
			roop = true;
			
			//ジャンプ時間を取る
			wait = 10;
			
		//レンタルパーティの向き変更
		}else if(cmd.Equals("CHA_MUKI")){
			
			// The parameter is id,value; the first row of gD.mD.eventdata whose column 7 equals id
			// receives the value in column 2.
			string[] s = tCw.outKanmaAll(para);
			
			int id = Integer.parseInt(s[0]);	//イベントID
			int muki = Integer.parseInt(s[1]);	//向き
			
			// This local pos hides the field, so the script cursor is untouched; if no row
			// matches, it stays 0 and row 0 is written.
			int pos = 0;
			
			for(int i=0;i<gD.mD.eventNum;i++){
				
				if(gD.mD.eventdata[i][7] == id){	//マップイベントデータに含まれるか
					pos = i;
					break;
				}
			}
			
			gD.mD.eventdata[pos][2] = muki;
			
		//NPCの向き変更
		}else if(cmd.Equals("CHA_MUKI2")){
			
			// Uses the same search as CHA_MUKI, but the id comes from gD.putEventID and the
			// parameter holds only the value.
			int id = gD.putEventID;	//イベントID
			
			int muki = Integer.parseInt(para);	//向き
			
			int pos = 0;
			
			for(int i=0;i<gD.mD.eventNum;i++){
				
				if(gD.mD.eventdata[i][7] == id){	//マップイベントデータに含まれるか
					pos = i;
					break;
				}
			}
			
			gD.mD.eventdata[pos][2] = muki;
			
		//レンタルパーティのジャンプ
		}else if(cmd.Equals("CHA_JUMP")){
			
			on_ChaJump = true;
			ChaJumpID = Integer.parseInt(para);
			
			//即座に終了
			roop = true;
			
			//ジャンプ時間を取る
			wait = 10;
		
		//レンタル移動
		}else if(cmd.Equals("CHA_MOVE")){
			
			string[] s = tCw.outKanmaAll(para);
			
			on_ChaMove = true;
			
			// The parameter is id,value, stored in ChaID and ChaMuki.
			ChaID = Integer.parseInt(s[0]);	//ID
			ChaMuki = Integer.parseInt(s[1]);	//向き
			
			//即座に終了
			roop = true;
			
			//ジャンプ時間を取る
			wait = 10;
			
		//キャラの吹き出し
		}else if(cmd.Equals("HUKIDASHI")){
			
			// Unlike BLINK, the balloon commands set neither roop nor wait.
			string[] s = tCw.outKanmaAll(para);
			HukidashiIndex = Integer.parseInt(s[0]);
			HukidashiChaID = Integer.parseInt(s[1]);
			
			on_hukidashi = true;
			
		//主人公の吹き出し
		}else if(cmd.Equals("HUKIDASHIE")){
			
			string[] s = tCw.outKanmaAll(para);
			HukidashiEIndex = Integer.parseInt(s[0]);
			HukidashiEChaID = Integer.parseInt(s[1]);
			
			on_hukidashiE = true;
			
		//キャラの瞬き
		}else if(cmd.Equals("BLINK")){
			
			blinkChaID = Integer.parseInt(para);
			
			on_blink = true;
			
			//即座に終了
			roop = true;
			
			//吹き出し切り替え時間を取る
			wait = 10;
			
		//主人公の瞬き
		}else if(cmd.Equals("BLINKE")){
			
			blinkEChaID = Integer.parseInt(para);
			
			on_blinkE = true;
			
			//即座に終了
			roop = true;
			
			//吹き出し切り替え時間を取る
			wait = 10;
			
		//条件分岐
		}else if(cmd.Equals("IF")){
			
			// The parameter is label,kind followed by numbers that depend on the kind. jump starts
			// true and is cleared only when the condition holds. An unknown kind or comparison
			// code therefore counts as false and skips to IF_0 for the label.
			string[] s = tCw.outKanmaAll(para);
			
			//ラベル
			string label = s[0];
			
			//種類
			int kind = Integer.parseInt(s[1]);
			
			//今いるところから飛ぶか
			bool jump = true;
			
			//分岐処理
			switch(kind){
				
				//イベント変数 == ***
				case 0:
					
					//データ取得
					int[] n = new int[3];
					// For example, lab,0,0,5,1 gives n = {0,5,1}, so the test is eventvariable[5]
					// == 1; lab,0,1,5,1 would test eventvariable[5] < 1.
					for(int i=0;i<n.Length;i++){
						n[i] = Integer.parseInt(s[2+i]);
					}
					
					//等しい
					if(n[0] == 0){
						
						if(eD.eventvariable[n[1]] == n[2]){
							jump = false;
						}
						
					//より小さい
					}else if(n[0] == 1){
						
						if(eD.eventvariable[n[1]] < n[2]){
							jump = false;
						}
						
					//より大きい
					}else if(n[0] == 2){
						
						if(eD.eventvariable[n[1]] > n[2]){
							jump = false;
						}
						
					//違う
					}else if(n[0] == 3){
						
						if(eD.eventvariable[n[1]] != n[2]){
							jump = false;
						}
					
					}
					
					break;
				
				//イベント変数 == イベント変数
				case 1:
					
					//データ取得
					int[] m = new int[3];
					// Both numbers after the comparison code are variable indexes, so lab,1,2,3,4
					// holds when eventvariable[3] > eventvariable[4].
					for(int i=0;i<m.Length;i++){
						m[i] = Integer.parseInt(s[2+i]);
					}
					
					//等しい
					if(m[0] == 0){
						
						if(eD.eventvariable[m[1]] == eD.eventvariable[m[2]]){
							jump = false;
						}
						
					//より小さい
					}else if(m[0] == 1){
						
						if(eD.eventvariable[m[1]] < eD.eventvariable[m[2]]){
							jump = false;
						}
						
					//より大きい
					}else if(m[0] == 2){
						
						if(eD.eventvariable[m[1]] > eD.eventvariable[m[2]]){
							jump = false;
						}
						
					//違う
					}else if(m[0] == 3){
						
						if(eD.eventvariable[m[1]] != eD.eventvariable[m[2]]){
							jump = false;
						}
						
					}
					
					break;
					
				//全員アイテム所持
				case 2:
					
					if(gD.ifPartyItem()){
						jump = false;
					}
					break;
					
				//アイテム特定所持
				case 3:
					
					//データ取得
					int itemID = Integer.parseInt(s[2]);
					
					if(gD.ifItemParty(itemID)){
						jump = false;
					}
					
					break;
					
				//お金 == ***
				case 4:
			
					//データ取得
					int[] goldIf = new int[2];
					// For example, lab,4,1,100 holds while gD.gold is below 100.
					for(int i=0;i<goldIf.Length;i++){
						goldIf[i] = Integer.parseInt(s[2+i]);
					}
					
					//等しい
					if(goldIf[0] == 0){
						
						if(gD.gold == goldIf[1]){
							jump = false;
						}
						
					//より小さい
					}else if(goldIf[0] == 1){
						
						if(gD.gold < goldIf[1]){
							jump = false;
						}
						
					//より大きい
					}else if(goldIf[0] == 2){
						
						if(gD.gold > goldIf[1]){
							jump = false;
						}
						
					//違う
					}else if(goldIf[0] == 3){
						
						if(gD.gold != goldIf[1]){
							jump = false;
						}
					
					}
					
					break;
					
				//キャラ所持
				case 5:
					
					//データ取得
					int[] charaIf = new int[2];
					for(int i=0;i<charaIf.Length;i++){
						charaIf[i] = Integer.parseInt(s[2+i]);
					}
					
					//いる
					if(charaIf[0] == 0){
						
						if(gD.ifChara(charaIf[1])){
							jump = false;
						}
						
					//いない
					}else if(charaIf[0] == 1){
						
						if(! gD.ifChara(charaIf[1])){
							jump = false;
						}
					}
					
					break;
					
				//パーティ人数
				case 6:
			
					//データ取得
					int[] partyIf = new int[2];
					for(int i=0;i<partyIf.Length;i++){
						partyIf[i] = Integer.parseInt(s[2+i]);
					}
					
					//等しい
					if(partyIf[0] == 0){
						
						if(gD.PartyNum == partyIf[1]){
							jump = false;
						}
						
					//より小さい
					}else if(partyIf[0] == 1){
						
						if(gD.PartyNum < partyIf[1]){
							jump = false;
						}
						
					//より大きい
					}else if(partyIf[0] == 2){
						
						if(gD.PartyNum > partyIf[1]){
							jump = false;
						}
						
					//違う
					}else if(partyIf[0] == 3){
						
						if(gD.PartyNum != partyIf[1]){
							jump = false;
						}
					
					}
					
					break;
					
				//スコア
				case 7:
			
					//データ取得
					int[] scoreIf = new int[2];
					for(int i=0;i<scoreIf.Length;i++){
						scoreIf[i] = Integer.parseInt(s[2+i]);
					}
					
					//等しい
					if(scoreIf[0] == 0){
						
						if(gD.score == scoreIf[1]){
							jump = false;
						}
						
					//より小さい
					}else if(scoreIf[0] == 1){
						
						if(gD.score < scoreIf[1]){
							jump = false;
						}
						
					//より大きい
					}else if(scoreIf[0] == 2){
						
						if(gD.score > scoreIf[1]){
							jump = false;
						}
						
					//違う
					}else if(scoreIf[0] == 3){
						
						if(gD.score != scoreIf[1]){
							jump = false;
						}
					
					}
					
					break;
					
				//バトルに勝つ
				case 8:
			
					// Holds only when gD.buttleResult is 0.
					if(gD.buttleResult == 0){
						jump = false;
					}
					
					break;
				
				//個人技習得判定
				case 9://IF:	label	9	ID
					
					//データ取得
					int iLabel2 = Integer.parseInt(s[2]);

					// Kind 9 passes one number to gD.ifCharaSkill, while kind 10 passes a
					// character id and a skill id.
					if(gD.ifCharaSkill(iLabel2)){
						jump = false;
					}
					
					break;

				//個人技習得判定
				case 10://IF:	label	10	charaID	skillID
					
					//データ取得
					int charaID = Integer.parseInt(s[2]);
					int skillID = Integer.parseInt(s[3]);
					
					if(gD.ifCharaSkill(charaID,skillID)){
						jump = false;
					}
					
					break;
					
				default:

					break;
				}
				
				//飛ぶ
				if(jump){
					
					// The cursor ends just after IF_0:label, so the next load_cmd starts on the
					// else-lines. cmd is left as IF_0, but this call has already dispatched.
					while(true){
						
						cmd = ExtentionMethod.substring(data[pos],0,data[pos].IndexOf(':'));
						para = ExtentionMethod.substring(data[pos],data[pos].IndexOf(':')+1);
						pos++;
						
						if(cmd.Equals("IF_0")){
							if(label.Equals(para)){
								break;
							}
						}
					}
				}
				
		//マップ移動
		}else if(cmd.Equals("MOVE")){
			
			string[] s = tCw.outKanmaAll(para);
			// The parameter is map,x,y; this only stores the target and raises on_mapChange.
			mapID = Integer.parseInt(s[0]);
			mapPosX = Integer.parseInt(s[1]);
			mapPosY = Integer.parseInt(s[2]);
			
			//マップ移動データセット
			on_mapChange = true;
			
		//マップ移動イン
		}else if(cmd.Equals("IN0")){
			
			on_feedIn = true;
			
			//即座に終了
			roop = true;
		
		//マップ移動アウト
		}else if(cmd.Equals("OUT0")){
			
			on_feedOut = true;
			
			//即座に終了
			roop = true;
			
		//画面ワイプ
		}else if(cmd.Equals("WIPE_FADE")){
			
			string[] s =  tCw.outKanmaAll(para);
			eDr.wipe_fade_set(s);
			
			on_WIPE_FADE = true;
			
			//即座に終了
			roop = true;
			
		//画面シェイク
		}else if(cmd.Equals("SHAKE")){
			
			string[] s = tCw.outKanmaAll(para);
			eDr.shake_set(s);
			
		//画面シェイクのリリース
		}else if(cmd.Equals("SHAKEOFF")){
			
			eDr.shake_end();
			
		//イベント変数操作
		}else if(cmd.Equals("HENSU")){
			
			string[] s = tCw.outKanmaAll(para);
			
			// The parameter is index,op,value. Adding caps only at 999 and subtracting only at
			// -99, while assigning clamps to both. If eventvariable[7] is 995, then 7,0,10 gives
			// 1005, which is stored as 999. Op codes other than 0, 1 and 2 change nothing.
			int id = Integer.parseInt(s[1]);
			
			//足す
			if(id == 0){
				
				eD.eventvariable[Integer.parseInt(s[0])] += Integer.parseInt(s[2]);
				
				if(eD.eventvariable[Integer.parseInt(s[0])] > 999){
					eD.eventvariable[Integer.parseInt(s[0])] = 999;
				}
				
			//引く
			}else if(id == 1){
				
				eD.eventvariable[Integer.parseInt(s[0])] -= Integer.parseInt(s[2]);
				
				if(eD.eventvariable[Integer.parseInt(s[0])] < -99){
					eD.eventvariable[Integer.parseInt(s[0])] = -99;
				}
				
			//代入
			}else if(id == 2){
				
				eD.eventvariable[Integer.parseInt(s[0])] = Integer.parseInt(s[2]);
				
				if(eD.eventvariable[Integer.parseInt(s[0])] > 999){
					eD.eventvariable[Integer.parseInt(s[0])] = 999;
				}
				
				if(eD.eventvariable[Integer.parseInt(s[0])] < -99){
					eD.eventvariable[Integer.parseInt(s[0])] = -99;
				}
				
			}
			
		//イベント変数操作2
		}else if(cmd.Equals("HENSU2")){
			
			string[] s = tCw.outKanmaAll(para);
			
			// Uses the same layout as HENSU, but the third part is the index of another variable
			// whose value is used, and every op clamps to the range -99 through 999.
			int id = Integer.parseInt(s[1]);
			
			//足す
			if(id == 0){
				
				eD.eventvariable[Integer.parseInt(s[0])] += eD.eventvariable[Integer.parseInt(s[2])];
				
				if(eD.eventvariable[Integer.parseInt(s[0])] > 999){
					eD.eventvariable[Integer.parseInt(s[0])] = 999;
				}
				
				if(eD.eventvariable[Integer.parseInt(s[0])] < -99){
					eD.eventvariable[Integer.parseInt(s[0])] = -99;
				}
				
			//引く
			}else if(id == 1){
				
				eD.eventvariable[Integer.parseInt(s[0])] -= eD.eventvariable[Integer.parseInt(s[2])];
				
				if(eD.eventvariable[Integer.parseInt(s[0])] > 999){
					eD.eventvariable[Integer.parseInt(s[0])] = 999;
				}
				
				if(eD.eventvariable[Integer.parseInt(s[0])] < -99){
					eD.eventvariable[Integer.parseInt(s[0])] = -99;
				}
				
			//代入
			}else if(id == 2){
				
				eD.eventvariable[Integer.parseInt(s[0])] = eD.eventvariable[Integer.parseInt(s[2])];
				
				if(eD.eventvariable[Integer.parseInt(s[0])] > 999){
					eD.eventvariable[Integer.parseInt(s[0])] = 999;
				}
				
				if(eD.eventvariable[Integer.parseInt(s[0])] < -99){
					eD.eventvariable[Integer.parseInt(s[0])] = -99;
				}
				
			}
			
		//別イベントへ
		}else if(cmd.Equals("EVENT")){

			// Ends this script and hands the new id over through gD.eventOn and gD.eventID instead
			// of loading it here.
			end = true;
			gD.eventOn = true;
			gD.eventID = Integer.parseInt(para);
		//別イベントへ
		}else if(cmd.Equals("EVENT2")){
			
			// Splices the named script into data at pos, so its lines run next and the rest of the
			// current script follows. Trace: data A,B,C with pos 2 and an inserted script X,END:
			// gives A,B,X,C. Lines that start with END: are dropped so the inserted script does
			// not end the event.
			string curData = getEventData(int.Parse(para));
			string[] curEvents = tCw.StringLineAll(curData);
			
			string[] datas = new string[data.Length];
			for(int i=0;i<datas.Length;i++){
				datas[i] = data[i];
			}
			
			// Sized for every line of both scripts; each dropped END: line leaves one unfilled
			// slot at the end, because dataPos does not advance for it.
			data = new string[datas.Length+curEvents.Length];
			
			//読み込み結果
			int dataPos = 0;
			string result = string.Empty;
			
			for(int i=0;i<data.Length;i++){
				
				//読み込み前
				if(i < pos){
					
					result = datas[i];
				
				//読み込み追加
				}else if(i < pos+curEvents.Length){
					
					result = curEvents[i-pos];
					
					// IndexOf returning 0 means the line starts with END:.
					if(result.IndexOf("END:") == 0){
						continue;
					}
					
				//読み込み後
				}else{

					// Lines after the insertion point shift down by the number of inserted lines.
					result = datas[i-curEvents.Length];
				}
				
				data[dataPos] = result;
				dataPos++;
				
			}
			
		//地図イベントから削除
		}else if(cmd.Equals("DELETE")){
			
			//マップイベント取得
			eD.eventAlive[gD.putEventID] = 1;
			// The index is used before putEventID is cleared to -1; DELETE and DELETE2 write 1 to
			// eventAlive, and ALIVE writes 0.
			gD.putEventID = -1;
			
		//地図イベントから削除
		}else if(cmd.Equals("DELETE2")){
			
			//マップイベント取得
			eD.eventAlive[Integer.parseInt(para)] = 1;
			
		//地図イベントに登場させる
		}else if(cmd.Equals("ALIVE")){
			
			//マップイベント取得
			eD.eventAlive[Integer.parseInt(para)] = 0;
			
		//BGM鳴らす
		}else if(cmd.Equals("BGM")){
			
			gD.so.BGM(Integer.parseInt(para));
			// The event's track is recorded in gD.eventBgm and sysbgmStop is raised. SYSBGMON
			// lowers it again, restarts gD.mD.bgm and resets eventBgm to -1.
			gD.eventBgm = Integer.parseInt(para);
			gD.sysbgmStop = true;
			
		//BGMストップ
		}else if(cmd.Equals("BGMSTOP")){
			
			gD.so.BGMstop();
			gD.eventBgm = -1;
			gD.sysbgmStop = true;
			
		//マップ音楽自動再生停止ON
		}else if(cmd.Equals("SYSBGMSTOP")){
			
			gD.sysbgmStop = true;
			
		//マップ音楽自動再生停止OFF
		}else if(cmd.Equals("SYSBGMON")){
			
			gD.sysbgmStop = false;
			
			gD.so.BGM(gD.mD.bgm);
			gD.eventBgm = -1;
			
		//アイテム入手
		}else if(cmd.Equals("ITEMADD")){
			
			gD.addItem(Integer.parseInt(para));
			
		//アイテム削除
		}else if(cmd.Equals("ITEMDEL")){
			
			gD.itemDelete(Integer.parseInt(para));
			
		//お金入手
		}else if(cmd.Equals("GOLD")){
			
			gD.addGold(Integer.parseInt(para));
			
		//スコア追加
		}else if(cmd.Equals("SCORE")){
			
			gD.addScore(Integer.parseInt(para), RankingSendData.ScoreType.EVENT);
			
		//キャラ入手
		}else if(cmd.Equals("CHAADD")){
			
			gD.chaAdd(Integer.parseInt(para));
			
		//キャラ削除
		}else if(cmd.Equals("CHADEL")){
			
			gD.chaDel(Integer.parseInt(para));
			
		//WAIT
		}else if(cmd.Equals("WAIT")){
			
			roop = true;
			// WAIT:10 with a frame increment of 2 ends as 5. WAIT:1 becomes 2 here, is halved to 1
			// below and is then raised to 2 again.
			wait = Integer.parseInt(para);
			if(wait == 1){
				wait = 2;
			}
			
		//WAAPON
		}else if(cmd.Equals("WAAP")){
			
			gD.waap[Integer.parseInt(para)] = 1;
			
		//WAAPOFF
		}else if(cmd.Equals("WAAPOFF")){
			
			gD.waapOff = true;
			
			
		//WAAPON解除
		}else if(cmd.Equals("WAAPOK")){
			
			gD.waapOff = false;
			
		//戦闘離脱
		}else if(cmd.Equals("ESCAPE")){
			
			string[] s = tCw.outKanmaAll(para);
			
			// The parameter is three numbers, stored in slots 1 to 3 of gD.dassyutu; slot 0 is the
			// switch that ESCAPEOFF clears.
			gD.dassyutu[0] = 1;
			gD.dassyutu[1] = Integer.parseInt(s[0]);
			gD.dassyutu[2] = Integer.parseInt(s[1]);
			gD.dassyutu[3] = Integer.parseInt(s[2]);
			
		//戦闘離脱解除
		}else if(cmd.Equals("ESCAPEOFF")){
			
			gD.dassyutu[0] = 0;
			
		//ミニトーク追加
		}else if(cmd.Equals("TALK")){
			
			minitalkAdd(Integer.parseInt(para));
			
		//ミニトーク削除
		}else if(cmd.Equals("TALKOFF")){
			
			minitalkDel(Integer.parseInt(para));
			
		//ボーナス開放
		}else if(cmd.Equals("BONUS")){
			
			gD.bonus[Integer.parseInt(para)] = 1;
			
		//主人公のHPとKPをすべて回復
		}else if(cmd.Equals("RECOVER")){
			
			gD.recover();
			
		//スキル入手
		}else if(cmd.Equals("SKILL")){
			
			string[] s = tCw.outKanmaAll(para);
			
			gD.addNewSkillE(Integer.parseInt(s[0]),Integer.parseInt(s[1]));
			
		//イベントスキップ画面切替Black
		}else if(cmd.Equals("BLACK")){
			
			on_black2 = true;
			
		//イベントスキップ画面切替Black Off
		}else if(cmd.Equals("BLACKOFF")){
			
			on_black2 = false;
			
		//イベントCG生成
		}else if(cmd.Equals("PIC")){
			
			string[] s = tCw.outKanmaAll(para);
			
			// Slots 1 to 3 take the three parameters, and slot 1 also names the file, so PIC:4,…
			// loads Image/event/pic4.gif. Slot 0 records whether an image is held.
			gD.pic[1] = Integer.parseInt(s[0]);
			gD.pic[2] = Integer.parseInt(s[1]);
			gD.pic[3] = Integer.parseInt(s[2]);
			
			// a picture still shown is released before the next replaces it
			if(gD.pic[0] == 1){
				gD.img_pic.dispose();
			}
			gD.img_pic = tDd.load_image("Image/event/pic"+gD.pic[1]+".gif");
			
			gD.pic[0] = 1;
			
		//イベントCG消去
		}else if(cmd.Equals("PICOFF")){
			
			gD.pic[0] = 0;
			
			gD.img_pic.dispose();
			
		//ランダムエンカウントモードへ移行
		}else if(cmd.Equals("BUTTLE")){
			
			string[] s = tCw.outKanmaAll(para);
			
			// The parameter is enemy,bgm,flag,flag. A third part of 1 turns off gD.bD.escapeOK and
			// a fourth part of 1 turns on gD.buttle_loseOK; other values leave both settings as
			// they were.
			gD.buttle_enemyID = Integer.parseInt(s[0]);
			gD.buttle_bgmID = Integer.parseInt(s[1]);
			
			if(Integer.parseInt(s[2]) == 1){
				gD.bD.escapeOK = false;
			}
			if(Integer.parseInt(s[3]) == 1){
				gD.buttle_loseOK = true;
			}
			
			gD.buttleOn = true;
			// pos already points past this line, so the later load resumes on the line after
			// BUTTLE.
			gD.eventPos = pos;
			gD.eventID = ActiveID;
			
			//バトルからイベントに戻るスイッチON
			gD.buttleToEventOn = true;
			
			//終了
			end = true;
			
		//セーブOFF
		}else if(cmd.Equals("SAVEOFF")){
			
			gD.saveOff = true;
			
		//セーブON
		}else if(cmd.Equals("SAVEON")){
			
			gD.saveOff = false;
			
		//ショップ
		}else if(cmd.Equals("SHOP")){
			
			//データ
			string[] s = tCw.outKanmaAll(para);
			
			// Every part is parsed as a number and handed to shop_item_set.
			int[] n = new int[s.Length];
			
			for(int i=0;i<n.Length;i++){
				
				n[i] = Integer.parseInt(s[i]);
				
			}
			
			//データをセット
			eDr.shop_item_set(n);
			
			//ショップスイッチON
			on_shop = true;
			
			//即座に終了
			roop = true;
			
			//キー入力開始
			keyGet = true;
			
		//レベルアップショップ
		}else if(cmd.Equals("SHOP_P")){
			
			//データ
			string[] s = tCw.outKanmaAll(para);
			
			//吸い取り速度
			gD.eD.shop_up_G = Integer.parseInt(s[0]);
			
			//レベルアップショップスイッチON
			on_shop_up = true;
			
			//即座に終了
			roop = true;
			
			//キー入力開始
			keyGet = true;
			
		//作戦ショップ
		}else if(cmd.Equals("SHOP_C")){
			
			//データ
			string[] s = tCw.outKanmaAll(para);
			
			//吸い取り速度
			gD.eD.shop_comp_G = Integer.parseInt(s[0]);
			
			//作戦ショップスイッチON
			on_shop_comp = true;
			
			//即座に終了
			roop = true;
			
			//キー入力開始
			keyGet = true;
			
		//ホテル
		}else if(cmd.Equals("HOTEL")){
			
			//データ
			string[] s = tCw.outKanmaAll(para);
			
			//料金
			eDr.shop_hotel_coin = Integer.parseInt(s[0]);
			
			//ホテルスイッチON
			on_shop_hotel = true;
			
			//即座に終了
			roop = true;
			
			//キー入力開始
			keyGet = true;
			
		//関所越え
		}else if(cmd.Equals("PASS")){
			
			//関所越えスイッチON
			on_shop_pass = true;
			
			//即座に終了
			roop = true;
			
			//キー入力開始
			keyGet = true;
			
		//ハイスコアボード
		}else if(cmd.Equals("HISCORE")){
			
			//ハイスコアボードスイッチON
			on_shop_score = true;
			
			//即座に終了
			roop = true;
			
			//キー入力開始
			keyGet = true;
			
		//周回しますかと初期化
		}else if(cmd.Equals("RESET")){
			
			reset_loopPlay();
			
			
		//以下イベント終了
			
		//入力無し
		}else if(cmd.Equals("")){
			
		//入力無し
		}else if(cmd.Equals("")){
			
		//タイトルへ戻る
		}else if(cmd.Equals("TITLE")){
			
			end = true;
			
			gD.putEventID = -1;
			
			gD.titleOn = true;
			
		}else if(cmd.Equals("KUMO")){
			
			gD.mD.loadImage_kumo(Integer.parseInt(para));
			
		//入力無し
		}else if(cmd.Equals("MEMO")){
			
		//イベント終了
		}else if(cmd.Equals("END")){
			
			end = true;
			
			gD.putEventID = -1;
		}
		
		if(wait > 0){
			// Integer division by the frame increment: 10 with an increment of 3 gives 3, and 2
			// with an increment of 3 gives 0. A result of exactly 1 is raised to 2 below.
			wait /= Etc.getFrameIncrement();
		}
		
		if(wait == 1){
			wait = 2;
		}
		
	}
	
	//会話側処理
	public void mes(){
		
		//会話終了
		if(! eDr.mes(g) || eventskip_on){
			// eDr.mes runs first, so it still draws once per call even while skipping, and then
			// both flags drop.
			roop = false;
			on_mes = false;
		}
		
	}
	
	//会話終了待ち
	public void mes2(){
		
		//会話終了
		if(! eDr.mes2(g) || eventskip_on){
			roop = false;
			on_mes2 = false;
		}
		
	}
	
	//ウィンドウ表示
	public void win(){
		
		//ウィンドウ変化終了
		if(! eDr.win(g)){
			// Unlike mes and select, finishing the window leaves roop unchanged.
			on_mesWin = false;
		}
		
	}
	
	//ウィンドウ表示２
	public void win2(){
		
		//ウィンドウ変化終了
		if(! eDr.win2(g)){
			on_mesWin2 = false;
		}
		
	}
	
	//会話終了待ち
	public void face(){
		
		//初回読み込み
		if(on_faceCount == 0){
			eDr.win2_face_set();
		}
		
		//立ち絵描画
		eDr.win2_face(g);
		
		//立ち絵名前描画
		eDr.win2_name(g);
		
		//カウント
		on_faceCount++;
		
	}
	
	//選択肢
	public void select(){
		
		//選択終了
		if(! eDr.select(g)){
			roop = false;
			on_select = false;
		}
		
	}
	
	public void minitalkAdd(int id){
		// Stores id in the first of the 20 gD.minitalk slots that holds 0 and counts it; when no
		// slot is free, nothing changes.
		for(int i=0;i<20;i++){
			if(gD.minitalk[i] == 0){
				gD.minitalk[i] = id;
				gD.minitalkNum++;
				break;
			}
		}
	}
	public void minitalkDel(int id){
		// Clears the first slot equal to id, lowers the count and compacts the list; an id that is
		// not present changes nothing.
		for(int i=0;i<20;i++){
			if(gD.minitalk[i] == id){
				gD.minitalk[i] = 0;
				gD.minitalkNum--;
				minitalkSort();
				break;
			}
		}
	}
	public void minitalkSort(){
		// Makes one pass that carries a hole rightward: [4,0,7,9,0] becomes [4,7,0,9,0] at a=1 and
		// [4,7,9,0,0] at a=2. One pass closes the single hole that each minitalkDel call makes.
		for(int a=0;a<19;a++){
			if(gD.minitalk[a] == 0){
				gD.minitalk[a] = gD.minitalk[a+1];
				gD.minitalk[a+1] = 0;
			}
		}
	}
	//ループプレイ1周回リセット
	public void reset_loopPlay(){
		//周回数加算
		eD.eventvariable[501]++;
		// The count in entry 501 is raised before the reset and survives it, capped at 999.
		if(eD.eventvariable[501] > 999){
			eD.eventvariable[501] = 999;
		}
		//変数リセット501以外
		for(int i=0;i<eD.eventvariable.Length;i++){
			// Entries 501 through 530 are kept; with eventNum at 530, the last index that exists
			// is 529.
			if(i >= 501 && i <= 530){
				continue;
			}
			eD.eventvariable[i] = 0;
		}
		//EventAliveリセット
		eD.eventAlive = new int[eD.eventAlive.Length];
		//waapリセット
		gD.waap = new int[gD.waap.Length];
		//bonusリセット
		gD.bonus = new int[gD.bonus.Length];
		//score
		gD.score = 0;
		//パーティキャラ
		while(gD.PartyNum > 0){
			// Always removes the first party member, so the loop ends only if each chaDel call
			// lowers gD.PartyNum.
			gD.chaDel(gD.PartyChara[0]);
		}
		//主人公装備リセット
		gD.reset_removeEquipReaItem();
		//特殊キー
		for(int i=0;i<GameData.charaMax;i++){
			for(int n=0;n<gD.tCharaItem[i].Length;n++){
				// In every character's item list, items whose gD.item row has 1 in column 3 are
				// removed; an index of -1 from getItemIndex skips the entry.
				int id = gD.getItemIndex(gD.tCharaItem[i][n]);
				if(id > -1 && gD.item[id][3] == 1){
					gD.tItemDelete(i,n);
				}
			}
		}
	}
	
}
