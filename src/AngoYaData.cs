/// <summary>
/// 暗号屋の取得済み (GameData.angoya): which password rewards were taken, by their data_index, so
/// each is given once. Saved and loaded with the slot.
/// </summary>
public class AngoYaData {
	public bool[] getFlag = new bool[32];

	public bool isGot(int index) {
		return getFlag[index];
	}

	public void got(int index) {
		getFlag[index] = true;
	}
}
