/*
 * Serializable container for player settings and progress: audio volumes, layout and rotation
 * options, virtual pad layouts, gamepad key bindings, ranking state and reward items. The ranking
 * window reads and writes its rankData and rankSendData. The static english and playerName values
 * belong to no instance, so they are shared and are not part of the serialized fields.
 */
using UnityEngine;


[System.Serializable]
public class SaveData  
{
	public bool liteMode;//ライトモードを使うかどうか

	public int gp;//ガチャ用ポイント
	public int medal;//メダル

	public int loginDays;//ログインしたことのある日数

	public float volumeBgm = 1;
	public float volumeSe = 1;

	public bool[] ango = new bool[5];

	public float attack_up_per = 1f;

	public bool networkBan;//通信禁止フラグ

	public int combo_num;
	public int meat;

	public bool customize_rotatelock;//インゲーム縦
	public bool customize_showclear;//クリア済みのステージをタッチしたら飛んでしまうのを防ぐ
	public int customize_textspeed;
	public DeviceOrientation customize_rotatelock_orientation = DeviceOrientation.Portrait;

	public bool nofirst;


	//プレイヤーのIDとプレイヤーのパス(サーバーのデータがリセットされた場合でも人物情報を維持するため)
	public string userID = string.Empty;
	public string userPass = string.Empty;
	//通信した日付
	public string limitTimeRankingNet = string.Empty;
	
	public int netBattleWinNum;


	//userReportListの保存
	public int bugreportListVer = -1;
	public int infoListVer = -1;

	public string loginBonusTime = string.Empty;

	public string infoLimitTime = string.Empty;
	public string bugReportLimitTime = string.Empty;
	public bool firstHelpSumi;
	public bool infoIcon_new;
	

	//バグ報告が不正で一生使えない
	public bool bugReport_reportBan;
	//バグ報告の同じ番号がひとり3回以上などはいけませんを実装しようとして
	//使っていないけど、残すことに
	public int bugReport_report_userReportID_count;

	public bool haveGamesaves;
	
	public bool[] charaskill = new bool[30];

	/// <summary>
	/// The current layouts and the *_default fields below are each initialized from their own call
	/// to getDefaultP or getDefaultL.
	/// </summary>
	public VirtualPadPositioning.PartsData[] portrait = VirtualPadPositioning.getDefaultP();
	public VirtualPadPositioning.PartsData[] landscape = VirtualPadPositioning.getDefaultL();


	
	

	public VirtualPadPositioning.PartsData[] portrait_default = VirtualPadPositioning.getDefaultP();
	public VirtualPadPositioning.PartsData[] landscape_default = VirtualPadPositioning.getDefaultL();



	
	//パスワード持っているか
	public bool[] passwordShop = new bool[200];

	//デバイスごとの操作の状態
	public int [] op = new int[7];


	
	
	//ランキング送信時にネットが切れたあとに拾いだすためのデータ
	public RankingSendData rankSendData = new RankingSendData();
	
	//ランキングデータ
	public SimpleRankingData rankData = new SimpleRankingData();

	//ランキングの報酬
	public Garage.ItemData[] garage = new Garage.ItemData[0];



	/// <summary>
	/// Being static, the language choice is shared by all code; the default false selects the
	/// Japanese text in RankingWindow.
	/// </summary>
	public static bool english = false;
	public static void setEnglish(bool b)
	{
		english = b;
	}
	public static bool isJapanese()
	{
		return !english;
	}




	public static string playerName = string.Empty;


	
	//最大を見て新キー配置は8にしとこw
	public static int GAMEPAD_NUM_MAX = 8;

	/// <summary>
	/// Eight default bindings, Joystick1Button0 through Joystick1Button7, the same number as
	/// GAMEPAD_NUM_MAX.
	/// </summary>
	public KeyCode [] gamepad_keys = new KeyCode[]{
		KeyCode.Joystick1Button0,
		KeyCode.Joystick1Button1,
		KeyCode.Joystick1Button2,
		KeyCode.Joystick1Button3,
		KeyCode.Joystick1Button4,
		KeyCode.Joystick1Button5,
		KeyCode.Joystick1Button6,
		KeyCode.Joystick1Button7

	};


	


	public void setCharaSkillFlag(int saveindex,int charaID)
	{
		// Flags are indexed by saveindex*10 + charaID. The 30 entries fit save indexes 0 to 2 with
		// character IDs 0 to 9, so (2, 4) uses entry 24.
		charaskill[saveindex*10 + charaID] = true;
	}
	public bool isCharaSkillFlag(int saveindex,int charaID)
	{
		return	charaskill[saveindex*10 + charaID];
	}
}
