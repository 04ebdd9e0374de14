using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The save slots as the program joins them, through the keys: map SOFT2 opens them to save,
/// title entry 2 to continue, key 3 then SELECT deletes. Then the rule under them: a game saved
/// into a slot comes back whole in another GameData (as after a restart). Each test has a data
/// folder of its own.
/// </summary>
public class SaveTests {
	LF2b_Canvas cv;
	GameData gD;

	// the program started, or again on the same data folder; gD is the state its scenes share
	void start (bool again = false) {
		cv = (again ? Host.restart () : Host.start ("save")).canvas;
		Host.frames (29);
		gD = ((Map)typeof (LF2b_Canvas).GetField ("map", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (cv)).gD;
	}
	// title entry 1, and the start map's welcome read to its end
	void newGame () {
		start ();
		press (KeyCode.Return);
		Host.frames (60);
		press (KeyCode.Return);
	}
	void press (KeyCode k) {
		Host.key (k, 1, 30);
	}
	string[] screen () {
		return cv.g.screenText ();
	}

	[Fact]
	public void mapSoft2SavesIntoAnEmptySlotAndAsksBeforeSavingOverAUsedOne () {
		newGame ();
		gD.saveOff = true;
		press (KeyCode.F2);
		Assert.Equal (cv.sn.MAP, cv.sn.nextSene);
		gD.saveOff = false;
		gD.gold = 1234;
		press (KeyCode.F2);
		Assert.Equal (cv.sn.LOAD, cv.sn.nextSene);
		press (KeyCode.Return);
		Assert.Equal (cv.sn.MAP, cv.sn.nextSene);
		press (KeyCode.F2);
		Assert.Contains ("はじまりの村", screen ());
		Assert.Contains ("1234", screen ());
		gD.gold = 99;
		press (KeyCode.Return);
		Assert.Contains ("前の旅の記録は消えてしまいます！", screen ());
		gD.loadSmallAll ();
		Assert.Equal (1234, gD.saveE_gold[0]);
		press (KeyCode.Return);
		Assert.Equal (cv.sn.MAP, cv.sn.nextSene);
		press (KeyCode.F2);
		Assert.Contains ("99", screen ());
	}

	[Fact]
	public void titleEntry2ContinuesAUsedSlotOnItsMapAndRefusesAnEmptyOne () {
		start ();
		gD.newGame (0);
		gD.gold = 1234;
		gD.mD.load (2);
		gD.save (1);
		start (again: true);
		// with a save, the title's cursor starts on つづきから; the slots' on the last used, 0
		press (KeyCode.Return);
		Assert.Equal (cv.sn.LOAD, cv.sn.nextSene);
		press (KeyCode.Return);
		Assert.Equal (cv.sn.LOAD, cv.sn.nextSene);
		press (KeyCode.DownArrow);
		press (KeyCode.Return);
		Assert.Equal (cv.sn.MAP, cv.sn.nextSene);
		Assert.Equal (2, gD.mD.mapID);
		Assert.Contains (gD.mD.mapName, screen ());
		Assert.Equal (1234, gD.gold);
		Assert.Equal (1, gD.getSaveSelect ());
	}

	[Fact]
	public void key3ThenSelectDeletesTheSlotAfterAsking () {
		newGame ();
		gD.save (0);
		press (KeyCode.F2);
		press (KeyCode.Alpha3);
		Assert.Contains ("削除してもよろしいですか？", screen ());
		Assert.True (gD.isSave ());
		press (KeyCode.Return);
		Assert.False (gD.isSave ());
		Assert.DoesNotContain ("はじまりの村", screen ());
	}

	[Fact]
	public void saveThenLoadGivesTheGameBack () {
		start ();
		GameData a = new GameData (commonCanvas.so);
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
		a.save (1);
		GameData b = new GameData (commonCanvas.so);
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
}
