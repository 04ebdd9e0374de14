/*
 * Runs a network score-ranking window as a frame-by-frame state machine. It takes a player name,
 * submits the pending score when it beats the stored one, fetches the top 30 ranks and the 21
 * ranks around the player, fills the row objects, and may grant a rank reward before it idles for
 * button input and fades out. Each state has an Init that runs once on entry and a Loop that runs
 * every frame; changeScene only records the next state, and Update applies it after the current
 * Loop. Requests go through a SimpleRanking instance and are polled with checkEnd until it stops
 * returning WAIT, and every result is kept in gd.sd.rankData.rankData[rankingIndex].
 * RankingWindowLine draws one tab-separated row and pops up that row's details when it is pressed.
 */
using UnityEngine;

using System;

using Home;

namespace Home
{
	public class RankingWindow : MonoBehaviour 
	{
		/// <summary>
		/// gd, w and canvas are filled lazily by initTool, which needs scene objects named
		/// "GameData" and "Canvas".
		/// </summary>
		private My.GameData gd;
		private MyWork w;

		private Canvas canvas;

		public UnityEngine.UI.Text text_stageName;
		public UnityEngine.UI.Text text_rankingName;
		public UnityEngine.UI.Text text_entryNum;
		public UnityEngine.UI.Text text_name;
		public UnityEngine.UI.Text text_score;
		public UnityEngine.UI.Image img_scoreIcon;
		public Sprite[] sprites_scoreIcon;
		public UnityEngine.UI.Text text_rank;

		/// <summary>
		/// setData writes up to 30 rows into line_top and up to 21 into line_my, so a full list
		/// needs that many entries in each array.
		/// </summary>
		public RankingWindowLine[] line_top;
		public RankingWindowLine[] line_my;

		public GOEffectFadeOutNormalToThin ef_out;

		public Font font;
		/// <summary>
		/// This is static, so the font of the window that started last is the one every reader of
		/// fontArial sees.
		/// </summary>
		public static Font fontArial;

		/// <summary>
		/// These hold the top-30 list and the list around the player; button_top and button_near
		/// show one and hide the other.
		/// </summary>
		public GameObject ob_top;
		public GameObject ob_near;

		/// <summary>
		/// States in the order they normally run: IN, ENTRY, ADDSCORE, the two send/receive pairs,
		/// SET, RESULT, then WAIT until the player cancels, then OUT and END. NONE is the state
		/// before Start and has no handler.
		/// </summary>
		private enum Scene
		{
			NONE,
			IN,

			ENTRY,
			ADDSCORE,

			SENDINIT,
			RECEIVEWAIT,

			SENDINIT2,
			RECEIVEWAIT2,

			SET,
			RESULT,

			MERIT_INFO,

			WAIT,
			OUT,
			END,
		}


		/// <summary>
		/// Request client for the score submission, both list fetches and the reward check; each
		/// request is polled through checkEnd before the next one is issued.
		/// </summary>
		private SimpleRanking rCGI;
		/// <summary>
		/// Index into gd.sd.rankData.rankData that every network and display step uses; Start sets
		/// it to 0 through init(0).
		/// </summary>
		private int rankingIndex = -1;

		GameObject ob_loading;



		/// <summary>
		/// scene is the state whose Loop runs each frame; nextScene is the pending state that
		/// sceneInit switches to.
		/// </summary>
		private Scene scene = Scene.NONE;	
		private Scene nextScene = Scene.NONE;
		/// <summary>
		/// This only records the request, so later code in the same Loop or Init still runs, and a
		/// later call in the same frame overrides an earlier one.
		/// </summary>
		private void changeScene(Scene scene)
		{
			nextScene = scene;
		}
		
		/// <summary>
		/// One-shot timer: setWait arms it, waitLoop adds frame time, and isWaitEnd turns true once
		/// the elapsed time reaches wait_time.
		/// </summary>
		float wait_time;
		float wait_c;
		bool wait_on;
		void setWait(float time)
		{
			wait_time = time;
			wait_c = 0;
			wait_on = true;
		}	
		bool isWaitEnd()
		{
			return !wait_on;
		}
		void waitLoop()
		{
			if(!wait_on) return;
			
			wait_c += Time.deltaTime;
			// waitLoop runs after sceneInit in Update, so the frame that arms the timer already
			// counts its own deltaTime toward the 0.2 second waits.
			if(wait_c >= wait_time)
			{
				wait_on = false;
			}
		}
		/// <summary>
		/// Selects ranking 0, blanks the header labels and requests IN. InputKey.allOff(true) here
		/// is paired with allOff(false) in endInit.
		/// </summary>
		void Start()
		{			
			initTool();

			InputKey.allOff(true);
			fontArial = this.font;
			init(0);
			setNoData();
			changeScene(Scene.IN);
		}
		/// <summary>
		/// The gd check makes this run only once, so the public methods can call it before Start
		/// without adding a second MyWork component.
		/// </summary>
		void initTool()
		{
			if(gd == null)
			{
				gd = GameObject.Find("GameData").GetComponent<My.GameData>();
				w = gameObject.AddComponent<MyWork>();
				canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
			}
		}		
		/// <summary>
		/// The order is Loop, then apply any requested transition and run its Init, then advance
		/// the timer. A state entered from a Loop runs its Init in the same frame and its first
		/// Loop on the next frame. A change requested inside an Init takes effect only on the next
		/// frame, after that state's Loop has run once.
		/// </summary>
		void Update () 
		{
			sceneLoop();
			sceneInit();
			
			waitLoop();
		}

		public void init(int rankingIndex)
		{
			initTool();
			this.rankingIndex = rankingIndex;
		}


		public bool isEnd()
		{
			if(scene == Scene.END ) return true;
			return false;
		}

		/// <summary>
		/// Blanks only the header labels; each RankingWindowLine blanks itself through its own
		/// initTool.
		/// </summary>
		public void setNoData()
		{
			initTool();
			text_stageName.text = "-----";
			text_rankingName.text = "-----";
			text_entryNum.text = "-----";
			text_name.text = "-----";
			text_score.text = "-----";
			text_rank.text = "-----";
		}
		/// <summary>
		/// Fills the header and both row lists. rankingdata and rankingdataMy are newline-separated
		/// rows whose tab-separated fields follow RankingWindowLine.DataPara order.
		/// </summary>
		public void setData(int entrynum,string myName, RankingWindowLine.ScoreType scoreType, int score,int rank,  string rankingdata,string rankingdataMy)
		{
			initTool();

			text_stageName.text = string.Empty;
			if(!SaveData.english)
			{
				text_rankingName.text = "スコアランキング";
			}
			else
			{
				text_rankingName.text = "Score Ranking";
			}


			// Concatenating with string.Empty turns the number into text, so 1234 becomes "1234".
			text_entryNum.text = string.Empty + entrynum;
			text_name.text = gd.sd.rankData.userName;

			text_score.text = string.Empty + score;

			//順位
			if(rank <= 0)
			{
				//万年圏外
				text_rank.text = "---";
			}
			else
			{
				text_rank.text = string.Empty + rank;
			}
			// The suffix or prefix is added to the dashes case too: rank 12 gives "12位" or
			// "Rank12", and rank 0 gives "---位" or "Rank---".
			if(!SaveData.english)
			{
				text_rank.text += "位";
			}
			else
			{
				text_rank.text = "Rank" + text_rank.text;
			}




			// In the top list, row i is shown as rank i+1, and at most 30 rows are written. A
			// trailing newline yields an empty last row, which RankingWindowLine.setData rejects.
			string [] top = rankingdata.Split('\n');
			for(int i=0;i<top.Length && i< 30; i++)
			{
				this.line_top[i].setData(i+1,top[i].Split('\t'));
			}

			string [] my = rankingdataMy.Split('\n');
			// Rows around the player are numbered from rank-10, raised to 1 if lower, and at most
			// 21 are written. Rank 25 numbers them 15 to 35; rank 4 numbers them 1 to 21.
			int start = rank - 10;
			if(start < 1) start = 1;
			for(int i=0;i<my.Length && i< 21; i++)
			{
				this.line_my[i].setData(start + i,my[i].Split('\t'));
			}


		}












		/// <summary>
		/// Applies a pending transition by setting scene and calling the new state's Init. It
		/// returns while scene equals nextScene, so each Init runs only on entry.
		/// </summary>
		private void sceneInit()
		{
			if(scene == nextScene) return;
			scene = nextScene;

			switch(scene)
			{
			case Scene.IN:
				inInit();	
				break;	

			case Scene.ENTRY:
				entryInit();
				break;	

			case Scene.ADDSCORE:
				addscoreInit();
				break;	

			case Scene.SENDINIT:
				sendinitInit();
				break;	
			case Scene.RECEIVEWAIT:
				receivewaitInit();
				break;	

			case Scene.SENDINIT2:
				sendinit2Init();
				break;	
			case Scene.RECEIVEWAIT2:
				receivewait2Init();
				break;	

			case Scene.SET:
				setInit();
				break;		

			case Scene.RESULT:
				resultInit();
				break;		

			case Scene.MERIT_INFO:
				merit_infoInit();
				break;		

			case Scene.WAIT:
				waitwaitInit();
				break;	

			case Scene.OUT:
				outInit();
				break;		
			case Scene.END:
				endInit();
				break;			
			}
		}
		/// <summary>
		/// Runs the Loop of the current state each frame; NONE has no case, so nothing runs until
		/// Start's IN request is applied.
		/// </summary>
		private void sceneLoop()
		{
			switch(scene)
			{
			case Scene.IN:
				inLoop();
				break;

			case Scene.ENTRY:
				entryLoop();
				break;

			case Scene.ADDSCORE:
				addscoreLoop();
				break;

			case Scene.SENDINIT:
				sendinitLoop();
				break;
			case Scene.RECEIVEWAIT:
				receivewaitLoop();
				break;

			case Scene.SENDINIT2:
				sendinit2Loop();
				break;
			case Scene.RECEIVEWAIT2:
				receivewait2Loop();
				break;


			case Scene.SET:
				setLoop();
				break;

			case Scene.RESULT:
				resultLoop();
				break;

			case Scene.MERIT_INFO:
				merit_infoLoop();
				break;

			case Scene.WAIT:
				waitwaitLoop();
				break;

			case Scene.OUT:
				outLoop();
				break;
			case Scene.END:
				endLoop();
				break;
			}
		}
		

	
		private void inInit()
		{
			// A 0.2 second pause before name entry begins.
			setWait(0.2f);
		}
		private void inLoop()
		{
			if(isWaitEnd()) changeScene(Scene.ENTRY);	
		}		




		private SimpleRanking ranking;

		private void entryInit()
		{
			// Name entry uses its own SimpleRanking attached to the scene canvas; nameinputLoop
			// advances it every frame.
			ranking = new SimpleRanking();
			ranking.init(gd,gd.sd.rankData,GameObject.Find("Canvas").GetComponent<Canvas>());
			ranking.firstStart();
		}
		private void entryLoop()
		{
			// Stays in ENTRY while nameinputLoop returns true. After a cancel, that true return
			// also keeps this line from overwriting the OUT request with ADDSCORE.
			if(nameinputLoop()) return;
			changeScene(Scene.ADDSCORE);
		}


		bool nameinput_ok = false;
		bool nameinputLoop()
		{
			// Returns true while name entry still needs frames or was cancelled, and false once it
			// is finished or when there is no ranking object. nameinput_ok latches the outcome, so
			// later calls return false at once.
			if(nameinput_ok) return false;
			if(ranking == null)
			{
				nameinput_ok = true;
				return false;
			}
			if(ranking.isFirstCancel())
			{
				//終了
				this.changeScene(Scene.OUT);
				nameinput_ok = true;
				// noPHP also requests OUT, so calling it here adds only its notice and the overlay
				// removal.
				if(ranking.isFirstNoPHP()) noPHP();
				return true;
			}
			// When the flow reports its end, the latch is set and the false return lets entryLoop
			// move on; until then firstLoop advances it one step per frame.
			if(ranking.isFirstEnd())
			{
				nameinput_ok = true;
				return false;
			}
			else
			{
				ranking.firstLoop();
			}
			return true;
		}

		/// <summary>
		/// The score submitted in this run, kept so the OK handler stores exactly what was sent; it
		/// stays 0 when nothing is sent.
		/// </summary>
		int score_hold = 0;
		//スコア登録のみ
		void addscoreInit()
		{
			// Shows the loading overlay, then either submits the pending score or goes straight to
			// fetching the lists.
			if(gd.sd.rankData.limit_hour == System.DateTime.MinValue)
			{
				//たまに最小値が入ってるぽ
				gd.sd.rankData.limit_hour = System.DateTime.Now;
				gd.save();
			}


			//ロード中-----------
			ob_loading = Instantiate(w.loadR("Prefabs/nowloading"));
			// The loading overlay is parented to the canvas at its origin with unit scale; it
			// stays until waitwaitInit or noPHP destroys it.
			ob_loading.transform.SetParent(canvas.transform);
			ob_loading.transform.localPosition = Vector3.zero;
			ob_loading.transform.localScale = Vector3.one;
			ob_loading.SetActive(true);

			// This is a second SimpleRanking, separate from the name-entry one and created without
			// a canvas; later states reuse it.
			rCGI = new SimpleRanking();
			rCGI.init(gd,gd.sd.rankData,null);


			gd.sd.rankSendData.version = My.GameData.APPVERSION;


			score_hold = 0;
			// A score is only sent when it beats the registered one; otherwise registration
			// is skipped and the lists are fetched directly.
			if(gd.sd.rankSendData.op_score > gd.sd.rankData.rankData[rankingIndex].score)
			{
				gd.sd.rankData.networkBan = false;
				score_hold = gd.sd.rankSendData.op_score;
				// Starts the submission, whose reply addscoreLoop polls. A pending 1500 against a
				// stored 1200 is sent; a pending 1200 is not.
				rCGI.rankingScoreAdd(rankingIndex,gd.sd.rankSendData.op_score,gd.sd);
			}
			else
			{
				changeScene(Scene.SENDINIT);
			}
		}
		void addscoreLoop()
		{

			// This guards the no-send path. addscoreInit may already have requested SENDINIT
			// without starting a request, and that change is applied only after this Loop has run
			// once on the next frame.
			if(nextScene != Scene.ADDSCORE) return;
			SimpleRanking.Result result = rCGI.checkEnd();
			if(result != SimpleRanking.Result.WAIT)
			{
				if(result == SimpleRanking.Result.OK)
				{
					// The reply carries rank and num, plus a "ddd" string whose fields must agree
					// with them before anything is stored.
					Json j = rCGI.getDownData();
					int rank = j.getInt("rank");
					int entryNum = j.getInt("num");

					SimpleRankingData.RankingData rd = gd.sd.rankData.rankData[rankingIndex];

					bool err = false;
					try{
						// The "ddd" string is passed through w.hukugo with getCakeK and getCakeF,
						// then split on tabs. Field 1 must equal rank and field 2 must equal num.
						// A MyWork.hash, keyed by getCakeS, over every non-blank field except the
						// last, each followed by a tab, must equal the last field after both go
						// through hashToString. Any exception, such as too few fields or a
						// non-numeric field, counts as a mismatch.
						string hukugo = j.getStr("ddd");
						hukugo = w.hukugo(hukugo,My.GameData.getCakeK(),My.GameData.getCakeF());

						string [] hs = hukugo.Split('\t');
						//順位
						if(rank != int.Parse(hs[1])) err = true;
						//人数
						if(entryNum != int.Parse(hs[2])) err = true;
						//ハッシュ
						string hdata = string.Empty;
						for(int i=0;i<hs.Length - 1 ;i++)
						{
							if(hs[i].Trim().Length < 1) continue;
							hdata += "" +hs[i] + "\t";
						} 
						hdata = MyWork.hash(hdata,My.GameData.getCakeS());
						string h1 = hdata.Trim();
						string h2 = hs[hs.Length-1].Trim();

						h1 = MyWork.hashToString(h1);
						h2 = MyWork.hashToString(h2);
						if(!h1.Equals(h2)) err = true;
					}catch(Exception){
						err = true;
					}

					// Only a verified reply updates the record: the old rank and score move to
					// lastRank and lastScore, score_hold becomes the score, and the save is
					// written.
					if(!err)
					{
						rd.lastRank = rd.rank;
						rd.rank = rank;
						rd.lastScore = rd.score;
						rd.score = score_hold;

						rd.entryNum = entryNum;

						rd.error = false;
						gd.save();
					}
					else
					{
						rd.error = true;
						Debug.Log("error");
					}
				}
				else
				{
					// noPHP requests OUT itself, so this return keeps the SENDINIT request below
					// from overriding it.
					if(result == SimpleRanking.Result.NOPHP)
					{
						noPHP();
						return;
					}

					SimpleRankingData.RankingData rd = gd.sd.rankData.rankData[rankingIndex];
					rd.error = true;
					Debug.Log("error");
				}

				// Every finished outcome except NOPHP moves on to the list fetch, so a failed
				// submission still shows lists, with the error flag set on the record.
				changeScene(Scene.SENDINIT);
			}		
		}


		void sendinitInit()
		{
			if(rCGI == null)
			{
				rCGI = new SimpleRanking();
				rCGI.init(gd,gd.sd.rankData,null);
			}
			// Asks for ranks 1 through 30, the same count as line_top.
			rCGI.rankingInfoGet(rankingIndex,1,30);
			changeScene(Scene.RECEIVEWAIT);
		}
		void sendinitLoop()
		{
		}
		void receivewaitInit()
		{
		}
		void receivewaitLoop()
		{
			// Polls until the fetch finishes. On OK, the "top" string becomes the cached top list
			// and "num" becomes the entrant count.
			SimpleRanking.Result result = rCGI.checkEnd();
			if(result != SimpleRanking.Result.WAIT)
			{
				if(result == SimpleRanking.Result.OK)
				{
					Json j = rCGI.getDownData();
					SimpleRankingData.RankingData rd = gd.sd.rankData.rankData[rankingIndex];
					rd.rankingdata = j.getStr("top");
					rd.entryNum = j.getInt("num");
					rd.error = false;
				}
				else
				{
					// This is the same early return as in addscoreLoop, so OUT is not overridden.
					if(result == SimpleRanking.Result.NOPHP)
					{
						noPHP();
						return;
					}

					// A failed fetch leaves the previously cached list in place and sets the error
					// flag.
					SimpleRankingData.RankingData rd = gd.sd.rankData.rankData[rankingIndex];
					rd.error = true;
				}

				changeScene(Scene.SENDINIT2);
			}
		}
		void sendinit2Init()
		{
			// Requests the 21 ranks from rank-10 to rank+10 around the stored rank, which
			// addscoreLoop may just have updated; rank 25 asks for 15 through 35.
			int start = gd.sd.rankData.rankData[rankingIndex].rank - 10;
			int end = gd.sd.rankData.rankData[rankingIndex].rank + 10;



			rCGI.rankingInfoGet(rankingIndex,start,end);
			changeScene(Scene.RECEIVEWAIT2);
		}
		void sendinit2Loop()
		{
		}
		void receivewait2Init()
		{
		}
		void receivewait2Loop()
		{
			SimpleRanking.Result result = rCGI.checkEnd();
			if(result != SimpleRanking.Result.WAIT)
			{
				if(result == SimpleRanking.Result.OK)
				{
					Json j = rCGI.getDownData();
					SimpleRankingData.RankingData rd = gd.sd.rankData.rankData[rankingIndex];
					// The second reply's "top" field holds the rows around the player and is
					// cached separately as rankingdataMy.
					rd.rankingdataMy = j.getStr("top");
					rd.error = false;
				}
				else
				{

					// The same early return again, so the SET request below does not replace OUT.
					if(result == SimpleRanking.Result.NOPHP)
					{
						noPHP();
						return;
					}
					
					SimpleRankingData.RankingData rd = gd.sd.rankData.rankData[rankingIndex];
					rd.error = true;
				}
				
				changeScene(Scene.SET);
			}
		}





		void setInit()
		{
			SimpleRankingData.RankingData rd = gd.sd.rankData.rankData[rankingIndex];
			// If either cached list has fewer than 10 characters, or there are no entrants, the
			// dashes stay and the flow jumps to WAIT, which also skips the reward. This guarantees
			// entryNum is at least 1 whenever makeRankResult divides by it.
			if(rd.rankingdata.Length < 10 || rd.rankingdataMy.Length < 10 || rd.entryNum < 1)
			{
				changeScene(Scene.WAIT);
				return;
			}


			RankingWindowLine.ScoreType scoreType = RankingWindowLine.ScoreType.NONE;
			// Score column type by ranking index: 0 and 1 are SCORE, 2 is TIME_HOUR, and from 3 on
			// odd indexes are SCORE and even ones TIME, so 5 is SCORE and 6 is TIME.
			if(rankingIndex < 2) scoreType = RankingWindowLine.ScoreType.SCORE;
			else if(rankingIndex == 2) scoreType = RankingWindowLine.ScoreType.TIME_HOUR;
			else
			{
				if(rankingIndex % 2 == 1)
				{
					scoreType = RankingWindowLine.ScoreType.SCORE;//奇数はスコア勝負
				}
				else
				{
					scoreType = RankingWindowLine.ScoreType.TIME;//偶数はクリアタイム勝負					
				}
			}

			// Shows the cached record, which may still hold lists from an earlier fetch when this
			// run's fetches failed.
			setData(rd.entryNum,gd.sd.rankData.userName,scoreType,rd.score,rd.rank,rd.rankingdata,rd.rankingdataMy);
			changeScene(Scene.RESULT);
			
		}

		void setLoop()
		{
		}

		void resultInit()
		{
			// The reward gate is checked in order: no registered score, then the error flag, then
			// the stored day string. Each refusal goes to WAIT without contacting the server.
			if(gd.sd.rankData.rankData[rankingIndex].score == 0)
			{
				if(!SaveData.english) InfoWindow.makeOK("ランキング未参加のため順位報酬を獲得できませんでした！",this.transform.parent);
				else InfoWindow.makeOK("You can not get Ranking reward because not entry network ranking!",this.transform.parent);
				changeScene(Scene.WAIT);
				return;
			}

			if(gd.sd.rankData.rankData[rankingIndex].error)
			{
				if(!SaveData.english) InfoWindow.makeOK("通信エラーなどのため順位報酬を獲得できませんでした！",this.transform.parent);
				else InfoWindow.makeOK("You can not get Ranking reward because network error!",this.transform.parent);
				changeScene(Scene.WAIT);
				return;
			}

			// Outside My.GameData.DEBUG, a ranking that already has a last-day string is refused
			// when w.isOverTimeDay returns false for gd.sd.rankData.limit_lastday. That string is
			// passed by ref, so the save that follows keeps whatever the call wrote.
			if(!My.GameData.DEBUG
				&& gd.sd.rankData.rankData[rankingIndex].limit_lastday.Length > 0
					&& !w.isOverTimeDay(ref gd.sd.rankData.limit_lastday))
			{
		   		gd.save();
				changeScene(Scene.WAIT);
				return;
			}
			// A ranking with an empty day string has it passed by ref to isOverTimeDay, and the
			// result is saved before the check request is sent.
			if(gd.sd.rankData.rankData[rankingIndex].limit_lastday.Length == 0)
			{
				w.isOverTimeDay(ref gd.sd.rankData.rankData[rankingIndex].limit_lastday);
				gd.save();
			}
			
			if(rCGI == null)
			{
				rCGI = new SimpleRanking();
				rCGI.init(gd,gd.sd.rankData,null);
			}
			// Asks the server whether the reward may be granted; resultLoop polls the reply.
			rCGI.rankingCheckResult();
		}
		void resultLoop()
		{
			// Guards the early-refusal paths in resultInit, whose WAIT request is applied only
			// after this Loop has run once.
			if(nextScene != Scene.RESULT) return;
			SimpleRanking.Result result = rCGI.checkEnd();
			if(result != SimpleRanking.Result.WAIT)
			{
				if(result == SimpleRanking.Result.OK)
				{
					Json j = rCGI.getDownData();
					int ok = j.getInt("rankresultok");

					// The reward is granted only when rankresultok is 0, or whenever
					// My.GameData.DEBUG is set. Any other value, and any failure other than NOPHP,
					// ends in WAIT without a reward.
					if(ok == 0 || My.GameData.DEBUG)
					{
						makeRankResult();
					}

				}//何らかのエラーならおしまい
				else
				{
					if(result == SimpleRanking.Result.NOPHP)
					{
						noPHP();
						return;
					}
				}
				changeScene(Scene.WAIT);
			}
		}

		private void makeRankResult()
		{
			// Builds the reward into a fresh GarageData, either gold or one or more items, scaled
			// so rank 1 gets the most and last place the least. entrynum is at least 1 here
			// because setInit skips the reward below that.
			SimpleRankingData.RankingData rd = gd.sd.rankData.rankData[rankingIndex];
			//順位報酬
			int entrynum = rd.entryNum;//順位を取るか、既存で貰うか
			int rank = rd.rank;
			int kin = 0;
			int kion = 0;
			GarageData gda = new GarageData();
			Garage.ItemData item = new Garage.ItemData();
			// A 40% chance of gold, otherwise items.
			if(w.kakuritu(40))
			{
				//金貨
				int maxkin = 500;
				// The gold ceiling depends on the entrant count and is then reduced by 10, with a
				// floor of 1. With 500 entrants it is (int)(500*0.5)=250, then 240. With 1500
				// entrants e is capped at 1000, giving 500, then 490. With 3000 it is
				// (int)(600*0.6)=360, then 350. From 10000 it is 1000, then 990. With 5 entrants
				// it is 2, then -8, raised to 1.
				if(entrynum < 2000)
				{
					int e = entrynum;
					if(entrynum >= 1000) e = 1000;
					maxkin = (int)(500f * (e * 1.0f / 1000));
				}
				else if(entrynum < 5000)
				{
					maxkin = (int)(600f * (entrynum * 1.0f / 5000));
				}
				else if(entrynum < 10000)
				{
					maxkin = (int)(700f * (entrynum * 1.0f / 10000));
				}
				else
				{
					maxkin = 1000;
				}
				maxkin -= 10;
				if(maxkin < 1)
				{
					//難易度ランキングで、クソほどやさしいのとか出来そうだから回避策
					maxkin = 1;
				}
				


				//十万人なら　１０００枚
				//万人なら７００枚とか

				//最大から減っていく

				kin = 10 + (int)(maxkin * ((entrynum - (rank-1)) * 1.0f / entrynum));


				// The amount is 10 plus maxkin scaled by (entrynum-(rank-1))/entrynum. With 3000
				// entrants (maxkin 350), rank 1 gets 360, rank 1501 gets 10+175=185, and rank 3000
				// gets 10+(int)(350/3000)=10.
				InfoWindow.makeOK("【順位報酬】\n金貨" + kin + "枚獲得！\n" + rank +"位！\n参加者" + entrynum + "人\n(一日一回:0時ﾘｾｯﾄ)",this.transform.parent);
				
				// The gold is stored as one GOLD entry whose item_para holds the amount.
				item.type = Garage.ItemData.ItemType.GOLD;
				item.item_para = kin;
				gda.add(item);
			}
			else
			{
				// The tier ceiling is 2 plus one per full 100 entrants up to 1000, and 12 above
				// that. With 450 entrants it is 6, which the scaling below turns into 6 for rank
				// 1, 4 for rank 226 and 2 for rank 450.
				int roty = 2;
				if(entrynum <= 1000)
				{
					roty += entrynum / 100;
				}
				else
				{
					roty = 12;
				}
				// Like the gold, the tier falls from the top rank's roty to 2 at the last place.
				roty = (int)((roty - 2) * ((entrynum - (rank-1)) * 1.0f / entrynum)) + 2;

				// Count tier by entrants: 1 below 2000, 2 from 2000 to 4999, 3 from 5000 to 9999,
				// and 4 from 10000.
				int itemNum = 1;
				if(entrynum >= 2000 && entrynum < 5000)
				{
					itemNum = 2;
				}
				else if(entrynum >= 5000 && entrynum < 10000)
				{
					itemNum = 3;
				}
				else if(entrynum >= 10000)
				{
					itemNum = 4;
				}

				// Gives 1 + w.random(itemNum) items, where itemNum grows from 1 to 4 with the entrant
				// count.
				itemNum = 1 + w.random(itemNum);

				RankRewardLib rrl = new RankRewardLib();
				string msg = "【順位報酬】\n";
				// Each item is drawn from RankRewardLib at the computed tier and added as a new
				// ItemData, so every entry in gda is a distinct object; its name is also added to
				// the message.
				for(int i=0 ;i<itemNum ;i++)
				{
					int itemid = rrl.getReward(roty);
					item = new Garage.ItemData();
					item.itemID = itemid;
					item.type = Garage.ItemData.ItemType.ITEM;
					gda.add(item);

					msg += "★" + rrl.getName(itemid) + "\n";
				}
				msg += "を獲得！\n" + rank +"位！\n参加者" + entrynum + "人\n(一日一回:0時ﾘｾｯﾄ)";
				InfoWindow.makeOK(msg,this.transform.parent);
			}
			
			

		}

		void merit_infoInit()
		{
		}
		void merit_infoLoop()
		{
		}

		void waitwaitInit()
		{
			// Entering the idle state removes the loading overlay, and only in this state do the
			// buttons act.
			if(ob_loading != null) Destroy(ob_loading);
		}
		void waitwaitLoop()
		{
		}
			
		void outInit()
		{
			// Enables the fade effect and waits 0.2 seconds before END.
			ef_out.enabled = true;
			setWait(0.2f);
		}		
		void outLoop()
		{
			if(isWaitEnd()) changeScene(Scene.END);	
		}
		void endInit()
		{	
			// Restores input and destroys the whole window object, which ends the state machine.
			InputKey.allOff(false);	
			Destroy(this.gameObject);
		}
		void endLoop()
		{
		}

		public void button_cancel()
		{
			// Each button acts only in WAIT, so presses during loading, fetching or the fade are
			// ignored.
			if(scene != Scene.WAIT) return;
			My.GameData.seCancel();
			changeScene(Scene.OUT);
		}		




		public void button_top()
		{
			if(scene != Scene.WAIT) return;
			My.GameData.seOK();
			
			// Shows the top-30 list and hides the list around the player; button_near does the
			// reverse.
			ob_top.SetActive(true);
			ob_near.SetActive(false);
		}
		public void button_near()
		{
			if(scene != Scene.WAIT) return;
			My.GameData.seOK();
			
			ob_top.SetActive(false);
			ob_near.SetActive(true);
		}


		//繰り返しが必要になる処理
		void noPHP()
		{
			// Reached from the four polling Loops on a NOPHP result and from a cancelled name
			// entry. It shows the maintenance notice, removes the overlay and requests OUT; each
			// caller returns right after, so nothing overrides OUT.
			InfoWindow.makeOK("ネットランキングを使うことが出来ません。\n現在メンテナンス中の可能性があります。\nAORYUの本ゲームのお知らせに詳細がある場合があります。",this.transform.parent);
			
			if(ob_loading != null) Destroy(this.ob_loading);
			
			changeScene(Scene.OUT);			
		}
	}








	/// <summary>
	/// One ranking row. It shows rank, name and score from a tab-separated record, marks the top
	/// three and the player's own row, and pops up the record's details when pressed.
	/// </summary>
	public class RankingWindowLine : MonoBehaviour 
	{
		private MyWork w;
		private My.GameData gd;
		private Canvas canvas;

		public UnityEngine.UI.Image img_back;

		public UnityEngine.UI.Text text_rank;
		public UnityEngine.UI.Image img_rankOkan;
		public Sprite [] sprites_okan;
		public UnityEngine.UI.Text text_name;
		public UnityEngine.UI.Text text_score;

		public GameObject ob_sub;
		public UnityEngine.UI.Text text_lv;
		public UnityEngine.UI.Text text_time;
		public UnityEngine.UI.Text text_replay;

		/// <summary>
		/// Fields of the shown row, or null when the row is blank; button() then shows no popup.
		/// </summary>
		private string [] data;

		/// <summary>
		/// Column order of a row's tab-separated fields: each member's value is its column index,
		/// so SCORE reads field 5 and LV reads field 8.
		/// </summary>
		public enum DataPara
		{
			NAME,
			USERID,
			UPDAY,
			UPNUM,
			BASESCORE,
			SCORE,
			TIME,
			REPLAY,
			LV,
		}

		public enum ScoreType
		{
			NONE,
			SCORE,
			TIME,
			TIME_HOUR,
		}

		// Use this for initialization
		void Start () 
		{
			initTool();
		}
		
		private bool setpublic_ok;
		void initTool()
		{
			// The canvas check makes setup run once. canvas is assigned before setNoData runs, so
			// setNoData's own initTool call returns at once instead of recursing.
			if(canvas != null) return;
			canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
			gd = GameObject.Find("GameData").GetComponent<My.GameData>();
			w = gameObject.AddComponent<MyWork>();	
			
			setPublic();
			setNoData();
		}		
		// Update is called once per frame
		void Update ()
		{
		}



		void setPublic()
		{
			// Looks up the children by fixed names and replaces any inspector-assigned references.
			// The object needs children back, Text_rank, back_rank/okan, Text_name, Text_score and
			// sub, with sub holding Text_lv, Text_time and Text_replay. A missing child makes
			// FindChild return null, so GetComponent then throws.
			if(setpublic_ok) return;
			setpublic_ok = true;
			
			//メインボタンの取得
			img_back = this.transform.FindChild("back").GetComponent<UnityEngine.UI.Image>();
			text_rank = this.transform.FindChild("Text_rank").GetComponent<UnityEngine.UI.Text>();
			img_rankOkan = this.transform.FindChild("back_rank").FindChild("okan").GetComponent<UnityEngine.UI.Image>();
			text_name = this.transform.FindChild("Text_name").GetComponent<UnityEngine.UI.Text>();
			text_score= this.transform.FindChild("Text_score").GetComponent<UnityEngine.UI.Text>();
			ob_sub= this.transform.FindChild("sub").gameObject;
			text_lv= ob_sub.transform.FindChild("Text_lv").GetComponent<UnityEngine.UI.Text>();
			text_time= ob_sub.transform.FindChild("Text_time").GetComponent<UnityEngine.UI.Text>();
			text_replay= ob_sub.transform.FindChild("Text_replay").GetComponent<UnityEngine.UI.Text>();
			
		}	


		public void setNoData()
		{
			initTool();
			
			//表示内容を設定する(空)-----------------------------------------------
			img_back.color = new Color(133f / 255f,133f / 255f,133f / 255f,174f / 255f);
			// Besides the grey translucent background set above, the row gets dashes, a hidden
			// crown and a hidden detail panel.
			text_rank.text = "-----";
			img_rankOkan.enabled = false;
			text_name.text = "-----";
			text_score.text = "-----";
			ob_sub.SetActive(false);
		}
		/// <summary>
		/// rank is the display number assigned by RankingWindow.setData, not a field of the row.
		/// </summary>
		public void setData(int rank,string [] data)
		{
			initTool();
			
			this.data = data;
			// A row with fewer than two fields or an empty user ID is treated as blank and its
			// labels stay as they were. An empty trailing line splits into one empty field and is
			// skipped this way.
			if(data.Length < 2 || data[(int)DataPara.USERID].Length < 1)
			{
				this.data = null;
				return;
			}

			img_back.color = new Color(1,1,1,174f / 255f);
			text_rank.text = string.Empty + rank;
			// Ranks 1 to 3 show sprites_okan[0] to [2]. A row whose NAME equals the player's user
			// name then switches to sprites_okan[3] with a blue background, even inside the top
			// three.
			if(rank <= 3)
			{
				img_rankOkan.sprite = sprites_okan[rank-1];
				img_rankOkan.enabled = true;
			}
			if(getDStr(data,DataPara.NAME).Equals(gd.sd.rankData.userName) ){
				img_rankOkan.sprite = sprites_okan[3];
				img_rankOkan.enabled = true;
				img_back.color = new Color(139f / 255f,207f / 255f,1,174f / 255f);
			}			
			text_name.text = getDStr(data,DataPara.NAME);
			text_score.text = string.Empty + getD(data,DataPara.SCORE);
			
			text_lv.text = getDStr(DataPara.LV);
			// TIME is in seconds and is shown as minutes and seconds, each passed to w.zero with
			// width 2, with minutes capped at 99. 7384 seconds gives 123 minutes, capped to 99,
			// and 4 seconds, because tsec is computed before the cap.
			int time = getD(DataPara.TIME);
			int tmin = time / 60;
			int tsec = time - tmin * 60;
			if(tmin > 99) tmin = 99;
			text_time.text = string.Empty + w.zero(tmin,2) +":"+w.zero(tsec,2);
			text_replay.text = string.Empty + getD(DataPara.REPLAY);
			ob_sub.SetActive(true);
		}

		//data取得
		public string getDStr(DataPara p)
		{
			// The one-argument overloads read the stored row, and the two-argument ones read the
			// array passed in. getD uses int.Parse, which throws on a non-numeric field.
			return data[(int)p];
		}
		public int getD(DataPara p)
		{
			return int.Parse(getDStr(data,p));
		}

		public string getDStr(string [] data,DataPara p)
		{
			return data[(int)p];
		}
		public int getD(string [] data,DataPara p)
		{
			return int.Parse(getDStr(data,p));
		}
		public void button()
		{
			My.GameData.seSelect();
			// The select sound plays even for a blank row. The popup repeats the labels' current
			// text, so it matches what the row shows.
			if(data == null) return;

			if(!SaveData.english)
			{
				InfoWindow.makeOK( 
			                  "名前：" + this.text_name.text + "\n" +
			                  "スコア：" + this.text_score.text + "\n" +
			                  "最大レベル：" + this.text_lv.text + "\n" +
			                  "プレイ時間：" + this.text_time.text + "\n" +
			                  "周回回数：" + this.text_replay.text + "\n" 				       ,
			                  canvas.transform
			)
				;
			}
			else
			{
				InfoWindow.makeOK( 
				                  "Name:" + this.text_name.text + "\n" +
				                  "Score:" + this.text_score.text + "\n" +
				                  "Max level:" + this.text_lv.text + "\n" +
				                  "Play time:" + this.text_time.text + "\n" +
				                  "Replay time:" + this.text_replay.text + "\n" 				       ,
				                  canvas.transform
				                  )
					;		
			}
		}
	}
}
