using Xunit;

/// <summary>
/// The save slots: a game saved into a slot comes back whole in another GameData (as after a
/// restart), the summaries are what was saved, and a cleared slot is gone. Each test has a data
/// folder of its own.
/// </summary>
public class SaveTests {
	Sound so;

	void start () {
		so = new Sound (Host.start ("save").canvas.data);
	}
	GameData played () {
		GameData a = new GameData (so);
		a.newGame (0);
		a.chaAdd (2);
		a.addItem (a.item[1][0], 1);
		a.gold = 1234;
		a.score = 560;
		a.eD.eventvariable[12] = 7;
		a.eD.eventAlive[3] = 1;
		a.mD.load (2);
		a.mD.startPos (6, 8);
		a.mD.chara[0][2] = 3;
		return a;
	}

	[Fact]
	public void saveThenLoadGivesTheGameBack () {
		start ();
		GameData a = played ();
		a.save (1);
		GameData b = new GameData (so);
		b.loadGame (1);
		Assert.Equal (2, b.PartyNum);
		Assert.Equal (2, b.PartyChara[1]);
		Assert.Equal (a.item[1][0], b.CharaItem[1][0]);
		Assert.Equal (1, b.CharaItemNum[1]);
		Assert.Equal (1234, b.gold);
		Assert.Equal (7, b.eD.eventvariable[12]);
		Assert.Equal (1, b.eD.eventAlive[3]);
		Assert.Equal (a.mD.mapID, b.mD.mapID);
		Assert.Equal (a.mD.mapName, b.mD.mapName);
		Assert.Equal (new int[]{6, 8, 3}, new int[]{b.mD.chara[0][0], b.mD.chara[0][1], b.mD.chara[0][2]});
		Assert.True (b.changeMap);
	}

	[Fact]
	public void summariesAreWhatWasSavedAndAClearedSlotIsGone () {
		start ();
		GameData a = played ();
		Assert.False (a.isSave ());
		a.save (2);
		a.saveSelect (2);
		GameData b = new GameData (so);
		b.loadSmallAll ();
		Assert.Equal (new int[]{0, 0, 1}, b.saveAlive);
		Assert.Equal (a.mD.mapName, b.saveE_mapName[2]);
		Assert.Equal (1234, b.saveE_gold[2]);
		Assert.Equal (560, b.saveE_score[2]);
		Assert.Equal (new int[]{1, 2, 0, 0}, b.saveE_chara[2]);
		Assert.True (b.isSave ());
		Assert.Equal (2, b.getSaveSelect ());
		b.saveSmallClear (2);
		b.loadSmallAll ();
		Assert.Equal (0, b.saveAlive[2]);
		Assert.False (b.isSave ());
	}
}
