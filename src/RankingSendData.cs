using UnityEngine;

/// <summary>
/// The score record sent to the net ranking; kept in My.GameData's SaveData so that a send cut
/// off by the network can be picked up again.
/// </summary>
[System.Serializable]
public class RankingSendData
{
	//スコアの入り方
	public enum ScoreType
	{
		EVENT,
		OVERCLEAR,
		BUTTLE
	}

	public int op_score;
	//プレイ時間(分)
	public int op_time;
	public int op_maxlv;
	//周回数
	public int op_replaynum;
	//ゲームオーバー回数
	public int over;
	public int version;

	public static RankingSendData getRankingSendData()
	{
		return GameObject.Find("GameData").GetComponent<My.GameData>().sd.rankSendData;
	}
}
