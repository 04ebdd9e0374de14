/*
 * Plays the world from the title as the player does, through Host's keys and frames, and checks
 * the map, the position and the screen text. runScript instead drives an Event directly on a
 * numbered test script. It loads and runs commands until end, answering any SELECT with a fixed
 * choice, then returns the GameData whose event variables the script changed.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

// The world (maps, event scripts) run from the start as the player runs it, and the event
// interpreter's rules on the test scripts in Data/Event.
public class WorldTests {
	My.GameData gd;

	void start(){
		gd = Host.start("world");
		Host.frames(29);
	}
	void press(KeyCode k, int n){
		Host.key(k, n, 30);
	}
	Map map(){
		// The map field is private; reflection reads it on each call, so the test sees the
		// canvas's current Map.
		return (Map)typeof(LF2b_Canvas).GetField("map", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gd.canvas);
	}
	string screen(){
		return string.Join("\n", gd.canvas.g.screenText());
	}
	// Runs a test script (the build puts them where Event reads its scripts) to its END, taking
	// the given choice at a SELECT.
	GameData runScript(int id, int choice, int var1){
		start();
		GameData gD = map().gD;
		gD.eD.eventvariable[1] = var1;
		Event e = new Event(gd.canvas.g, gD, commonCanvas.keys, gd.canvas.data, commonCanvas.so);
		e.ActiveID = id;
		e.load();
		while(!e.end){
			e.load_cmd();
			e.main();
			// When the command just run is SELECT, its answer is set to choice, which picks the
			// branch the script then takes.
			if(e.cmd.Equals("SELECT")){
				e.eDr.tED.select_select = choice;
			}
		}
		return gD;
	}

	[Fact]
	public void newGameReachesTheStartMapAndRunsItsAutoEvent(){
		start();
		press(KeyCode.Return, 1);
		Assert.Equal(1, map().mD.mapID);
		Assert.Contains("はじまりの村へようこそ。", screen());
	}

	[Fact]
	public void walkingIntoABlockedTileDoesNotMoveTheParty(){
		start();
		press(KeyCode.Return, 1);
		Host.frames(60);
		press(KeyCode.Return, 1);
		MapData mD = map().mD;
		// Eight presses upward stop at (5, 5) facing direction 2, the blocked tile keeping the
		// party in place; two frames down then move it to row 6.
		press(KeyCode.UpArrow, 8);
		Assert.Equal(2, mD.chara[0][2]);
		Assert.Equal(5, mD.chara[0][0]);
		Assert.Equal(5, mD.chara[0][1]);
		press(KeyCode.DownArrow, 2);
		Assert.Equal(6, mD.chara[0][1]);
	}

	[Fact]
	public void selectInFrontOfAPersonRunsTheirScript(){
		start();
		press(KeyCode.Return, 1);
		Host.frames(60);
		press(KeyCode.Return, 1);
		press(KeyCode.RightArrow, 2);
		press(KeyCode.RightArrow, 2);
		press(KeyCode.Return, 1);
		Assert.Contains("商人「いらっしゃい。」", screen());
	}

	[Fact]
	public void key3PlaysTheQueuedShortTalk(){
		start();
		press(KeyCode.Return, 1);
		Host.frames(60);
		press(KeyCode.Return, 1);
		GameData gD = map().gD;
		Assert.Equal(1, gD.minitalkNum);
		press(KeyCode.Alpha3, 1);
		Host.frames(30);
		Assert.Contains("まずは村の人と話そう。", screen());
		Assert.Equal(0, gD.minitalkNum);
	}

	[Fact]
	public void ifJumpsToItsLabelWhenFalseAndSkipsToItsEndWhenTrue(){
		int[] v = runScript(901, 0, 0).eD.eventvariable;
		// With variable 1 at 0, only the jumped-to part sets v3; at 5, only v2 is set; v4, after
		// both, is set each time.
		Assert.Equal(new int[]{0, 1, 1}, new int[]{v[2], v[3], v[4]});
		v = runScript(901, 0, 5).eD.eventvariable;
		Assert.Equal(new int[]{1, 0, 1}, new int[]{v[2], v[3], v[4]});
	}

	[Fact]
	public void selectRunsTheChosenBranchOnly(){
		int[] v = runScript(902, 1, 0).eD.eventvariable;
		Assert.Equal(new int[]{0, 1, 1}, new int[]{v[2], v[3], v[4]});
		v = runScript(902, 0, 0).eD.eventvariable;
		Assert.Equal(new int[]{1, 0, 1}, new int[]{v[2], v[3], v[4]});
	}

	[Fact]
	public void event2SplicesTheOtherScriptWithoutItsEnd(){
		int[] v = runScript(904, 0, 0).eD.eventvariable;
		Assert.Equal(new int[]{1, 7, 1}, new int[]{v[2], v[3], v[4]});
	}

	[Fact]
	public void hensuClampsToMinus99And999(){
		int[] v = runScript(903, 0, 0).eD.eventvariable;
		// Values pushed past the range in either direction end at the bounds, 999 and -99.
		Assert.Equal(new int[]{999, -99, 999, -99}, new int[]{v[1], v[2], v[3], v[4]});
	}
}
