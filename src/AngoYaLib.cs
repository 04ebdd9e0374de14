/// <summary>
/// 暗号屋: the password table the PASS shop (EventDraw.shop_pass) checks a typed password
/// against. Data/angoya.txt holds one password a line: the password in half-width katakana as
/// the shop types it (voiced marks as their own characters), the kind (0 an item, 1 gold), the
/// item id or the sum of gold, and its number (data_index); lines starting with // are notes.
/// </summary>
public class AngoYaLib {
	tips_definitionFile tdF = new tips_definitionFile();

	string[][] data;

	public AngoYaLib() {
		data = tdF.load1("Data/angoya.txt");
	}

	// 暗号判定: the reward of a right password, null for a wrong one
	public Garage.ItemData checkAngo(string text) {
		for (int i = 0; i < data.Length; i++) {
			if (!data[i][0].Equals(text)) continue;
			Garage.ItemData item = new Garage.ItemData();
			if (Integer.parseInt(data[i][1]) == 0) {
				item.type = Garage.ItemData.ItemType.ITEM;
				item.itemID = Integer.parseInt(data[i][2]);
			} else {
				item.type = Garage.ItemData.ItemType.GOLD;
				item.item_para = Integer.parseInt(data[i][2]);
			}
			item.data_index = Integer.parseInt(data[i][3]);
			return item;
		}
		return null;
	}
}
