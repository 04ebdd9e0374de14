/*
 * Holds event state: a 1500-entry eventAlive array, a 530-entry eventvariable array, and two shop
 * rates that the constructor sets to 1.
 */
using UnityEngine;

public class EventData {
	
	//UI生存管理データ
	public int[] eventAlive = new int[eventAliveNum];
	
	//UC数値管理データ
	public int[] eventvariable = new int[eventNum];
	
	//商店
	public int shop_up_G;			//経験値の吸い取り
	public int shop_comp_G;			//攻撃力の吸い取り
	
	
	//UI生存管理データ
	public static int eventAliveNum = 1500;
	
	//UC数値管理データ
	public static int eventNum = 530;
	
	public EventData(){
		shop_up_G = 1;
		shop_comp_G = 1;
	}
	
}
