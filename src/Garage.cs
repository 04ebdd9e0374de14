/// <summary>
/// 倉庫: what a reward hands over. A password (AngoYaLib) or a ranking reward (Home.RankingWindow)
/// gives an ItemData: an item by its id, or gold by its sum in item_para.
/// </summary>
public class Garage {
	public class ItemData {
		public enum ItemType { ITEM, GOLD }

		public ItemType type;
		public int itemID;
		public int item_para;
		// 暗号の番号 (GameData.angoya の取得済み)
		public int data_index;
	}
}
