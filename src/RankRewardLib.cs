using UnityEngine;

/// <summary>
/// 順位報酬の品: picks a reward item of a tier from the game's item table (Data/item.txt, as
/// GameData reads it) and names it. A tier t gives any item on sale for at most t*100 gold that is
/// not a key item (RankingWindow asks tier 2, up to 12 for the top places of a big ranking).
/// </summary>
public class RankRewardLib
{
	//id,buy,sell,key,consume,kind,name,...
	private string[][] item;

	public RankRewardLib()
	{
		tips_CLDC1_work tCw = new tips_CLDC1_work();
		item = tCw.outKanmaAll(tCw.StringLineAll(new tips_txt_load().load_txt("Data/item.txt")));
	}

	public int getReward(int roty)
	{
		int[] c = new int[item.Length];
		int n = 0;
		for(int i=0;i<item.Length;i++)
		{
			int buy = int.Parse(item[i][1]);
			if(int.Parse(item[i][3]) == 0 && buy > 0 && buy <= roty * 100)
			{
				c[n] = int.Parse(item[i][0]);
				n++;
			}
		}
		return c[Random.Range(0, n)];
	}

	public string getName(int itemID)
	{
		for(int i=0;i<item.Length;i++)
		{
			if(int.Parse(item[i][0]) == itemID) return item[i][6];
		}
		return string.Empty;
	}
}
