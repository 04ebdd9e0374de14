using System;

/// <summary>
/// ランキングデータ (kept in SaveData.rankData): the player's name on the ranking server, the day
/// stamps of the rank reward, and what each ranking last answered.
/// </summary>
[Serializable]
public class SimpleRankingData
{
	public string userName = string.Empty;
	public DateTime limit_hour;
	public string limit_lastday = string.Empty;
	public bool networkBan;

	//ランキングごと (Title opens ranking 0)
	public RankingData[] rankData = new RankingData[]{ new RankingData() };

	[Serializable]
	public class RankingData
	{
		public int rank;
		public int lastRank;
		public int score;
		public int lastScore;
		public int entryNum;
		public bool error;
		//上位の表と自分の近くの表 (one line a place, tab-separated in RankingWindowLine.DataPara order)
		public string rankingdata = string.Empty;
		public string rankingdataMy = string.Empty;
		public string limit_lastday = string.Empty;
	}
}
