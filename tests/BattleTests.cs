/*
 * Runs battles through the started game rather than by calling the battle code alone. start
 * launches the program with its own data folder, reads the canvas's non-public map field to reach
 * the GameData the scenes share, begins a new game and forces the map scene. enter raises the
 * battle flags and waits for the battle scene; fight then keeps pressing Return until the next
 * scene is no longer the battle. cv and gD are set only by start, so every test calls it first.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Battles run as the program joins the scenes: the map starts the battle, Buttle fights it,
/// Over follows a loss. Each test starts the game with a data folder of its own.
/// </summary>
public class BattleTests {
	LF2b_Canvas cv;
	GameData gD;

	void start () {
		cv = Host.start ("battle").canvas;
		Host.frames (2);
		// GetField finds the private field by its exact name; if the field were renamed it would
		// return null and this line would throw.
		Map map = (Map)typeof (LF2b_Canvas).GetField ("map", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (cv);
		gD = map.gD;
		gD.newGame (0);
		gD.changeMap = false;
		// Setting nextSene only requests the change; the three frames that follow let the scene
		// switch to the map.
		cv.sn.nextSene = cv.sn.MAP;
		Host.frames (3);
	}
	// an event-style battle against a group, then SELECT until the scene is no longer the battle
	void enter (int group) {
		gD.buttle_enemyID = group;
		gD.buttleOn = true;
		// The wait is capped at 100 frames so a battle that never starts fails the assertion below
		// instead of hanging the run.
		for (int i = 0; i < 100 && cv.sn.scene != cv.sn.BUTTLE; i++) {
			Host.frames (1);
		}
		Assert.Equal (cv.sn.BUTTLE, cv.sn.scene);
	}
	void fight (int group) {
		enter (group);
		// The loop stops as soon as nextSene leaves BUTTLE, so callers can assert which scene the
		// battle handed over to (MAP, OVER and so on).
		for (int i = 0; i < 300 && cv.sn.nextSene == cv.sn.BUTTLE; i++) {
			Host.key (KeyCode.Return);
		}
	}

	[Fact]
	public void walkingInTheFieldMeetsAGroupOfItsArea () {
		start ();
		gD.mD.load (2);
		gD.mD.startPos (3, 10);
		for (int i = 0; i < 60 && cv.sn.scene != cv.sn.BUTTLE; i++) {
			// i / 3 % 2 gives Down for i 0 to 2, Up for 3 to 5, and so on, so the party paces back
			// and forth on the field until an encounter, with 60 presses at most.
			Host.key ((i / 3) % 2 == 0 ? KeyCode.DownArrow : KeyCode.UpArrow, 8, 1);
		}
		Assert.Equal (cv.sn.BUTTLE, cv.sn.scene);
		// the field's area 0 groups (0 and 1) both lead with enemy 1
		Assert.Equal (1, gD.bD.enemy[gD.bD.e[0][0]][0]);
	}

	[Fact]
	public void lostBattleShowsGameOverCountsItAndGoesToTheTitle () {
		start ();
		// The count is read first because RankingSendData holds state for the whole process; the
		// test checks that it rose by one, not its absolute value.
		int over = RankingSendData.getRankingSendData ().over;
		gD.Chara[0][2] = 1;
		fight (3);
		Assert.Equal (cv.sn.OVER, cv.sn.nextSene);
		Host.frames (2);
		Assert.Equal (over + 1, RankingSendData.getRankingSendData ().over);
		for (int i = 0; i < 50 && cv.sn.nextSene == cv.sn.OVER; i++) {
			Host.key (KeyCode.Return);
		}
		Assert.Equal (cv.sn.TITLE, cv.sn.nextSene);
	}

	[Fact]
	public void winGivesExperienceGoldScoreAndResultZero () {
		start ();
		gD.Chara[0][6] = 200;
		int gold = gD.gold;
		int score = gD.score;
		// A nonzero value is preset so that the later check for 0 shows the win wrote the result.
		gD.buttleResult = 5;
		fight (0);
		Assert.Equal (cv.sn.MAP, cv.sn.nextSene);
		Assert.Equal (0, gD.buttleResult);
		Assert.Equal (gold + 3, gD.gold);
		Assert.True (gD.score > score);
		Assert.Equal (4, gD.Chara[0][16]);
	}

	[Fact]
	public void allowedLossGoesBackToTheMapWithResultNotZero () {
		start ();
		gD.Chara[0][2] = 1;
		// Both flags are set against their defaults so the asserts can show the battle put them
		// back after the allowed loss.
		gD.buttle_loseOK = true;
		gD.bD.escapeOK = false;
		fight (3);
		Assert.Equal (cv.sn.MAP, cv.sn.nextSene);
		Assert.NotEqual (0, gD.buttleResult);
		Assert.False (gD.buttle_loseOK);
		Assert.True (gD.bD.escapeOK);
	}

	[Fact]
	public void escapeIsRefusedWhenBarredAndTakenOtherwise () {
		start ();
		gD.bD.escapeOK = false;
		enter (0);
		for (int i = 0; i < 100 && Array.IndexOf (cv.g.screenText (), "にげる") < 0; i++) {
			Host.key (KeyCode.Return);
		}
		// Once にげる is on screen, Up then Return chooses it; with escapeOK false the refusal text
		// is expected.
		Host.key (KeyCode.UpArrow);
		Host.key (KeyCode.Return);
		Host.frames (20);
		Assert.Contains ("にげられない！", cv.g.screenText ());
		gD.bD.escapeOK = true;
		for (int i = 0; i < 20 && cv.sn.nextSene == cv.sn.BUTTLE; i++) {
			Host.key (KeyCode.Return);
		}
		Assert.Equal (cv.sn.MAP, cv.sn.nextSene);
		Assert.Equal (2, gD.buttleResult);
	}

	[Fact]
	public void theHighlightedSkillsExplanationFollowsTheCursor () {
		start ();
		string ex0 = gD.skillS[gD.getSkillIndex (gD.CharaSkillEquip[0][0])][1];
		string ex1 = gD.skillS[gD.getSkillIndex (gD.CharaSkillEquip[0][1])][1];
		enter (0);
		for (int i = 0; i < 100 && Array.IndexOf (cv.g.screenText (), "スキル") < 0; i++) {
			Host.key (KeyCode.Return);
		}
		Host.key (KeyCode.DownArrow);
		Host.key (KeyCode.Return);
		Assert.Contains (ex0, cv.g.screenText ());
		Host.key (KeyCode.DownArrow);
		Assert.Contains (ex1, cv.g.screenText ());
		Assert.DoesNotContain (ex0, cv.g.screenText ());
	}

	[Fact]
	public void aHealItemOnAFallenMemberIsRefusedAndKept () {
		start ();
		gD.chaAdd (2);
		gD.Chara[1][2] = 0;
		enter (0);
		for (int i = 0; i < 100 && Array.IndexOf (cv.g.screenText (), "アイテム") < 0; i++) {
			Host.key (KeyCode.Return);
		}
		Host.key (KeyCode.UpArrow);
		Host.key (KeyCode.UpArrow);
		Host.key (KeyCode.Return);
		Host.key (KeyCode.Return);
		Host.key (KeyCode.DownArrow);
		for (int i = 0; i < 20; i++) {
			Host.key (KeyCode.Return);
		}
		Assert.Equal (1, gD.CharaItem[0][0]);
	}

	[Fact]
	public void damageHasAFloorOfOne () {
		start ();
		// Worked numbers: 20 against 10 gives 15, and 3 against 40 would fall below one but is
		// expected to give 1.
		Assert.Equal (15, gD.bD.damage (20, 10));
		Assert.Equal (1, gD.bD.damage (3, 40));
	}

	[Fact]
	public void skillIsRefusedWithoutItsHpOrSp () {
		start ();
		int n = gD.getSkillIndex (gD.CharaSkillEquip[0][0]);
		// Column 9 of the skill row is compared with the member's value 4 and column 8 with value
		// 2; the test checks that exactly equal passes and one short fails.
		gD.Chara[0][4] = gD.skill[n][9];
		Assert.True (gD.bD.skillOK (0, n));
		gD.Chara[0][4] = gD.skill[n][9] - 1;
		Assert.False (gD.bD.skillOK (0, n));
		gD.Chara[0][4] = gD.skill[n][9];
		gD.Chara[0][2] = gD.skill[n][8] - 1;
		Assert.False (gD.bD.skillOK (0, n));
	}

	[Fact]
	public void experienceReachingTheSumOfTheTableRaisesTheLevel () {
		start ();
		int lv = gD.Chara[0][1];
		int need = 0;
		// need is the sum of Lv[0] through Lv[lv - 1]. For example, with lv 1, Lv[0] 10 and 4
		// experience held, addExp adds 5 and returns 0, then adding 1 more reaches 10 and returns
		// 1.
		for (int i = 0; i < lv; i++) {
			need += gD.Lv[i];
		}
		int atk = gD.Chara[0][6];
		Assert.Equal (0, gD.bD.addExp (0, need - 1 - gD.Chara[0][16]));
		Assert.Equal (1, gD.bD.addExp (0, 1));
		Assert.Equal (lv + 1, gD.Chara[0][1]);
		Assert.Equal (atk + gD.CharaUp[gD.Chara[0][0]][2], gD.Chara[0][6]);
	}
}
