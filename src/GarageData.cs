using UnityEngine;

/// <summary>
/// 倉庫のデータ: add keeps a reward (an item, or gold) in SaveData.garage and saves.
/// </summary>
public class GarageData
{
	public void add(Garage.ItemData item)
	{
		My.GameData gd = GameObject.Find("GameData").GetComponent<My.GameData>();
		Garage.ItemData[] g = new Garage.ItemData[gd.sd.garage.Length + 1];
		System.Array.Copy(gd.sd.garage, g, gd.sd.garage.Length);
		g[g.Length - 1] = item;
		gd.sd.garage = g;
		gd.save();
	}
}
