/*
 * Exercises game state without the scene loop. Each test builds its own Data, Graphics, Keys,
 * Sound and a fresh GameData on a new game, then drives Menu, the EventDraw shops and Event
 * commands directly. The started host is kept for its process-wide save data, which the score test
 * reads back. Input goes through press: a key is queued on the shared Keys and then the screen's
 * step function runs four times, so each key list in a test is a path through the menus. Every
 * assertion then reads GameData fields or the text the Graphics object drew.
 */
using System;
using Xunit;

/// <summary>
/// The game state through Menu, EventDraw and Event, on a new game.
/// </summary>
public class GameStateTests {
	Data data = new Data (new Frame ());
	Graphics g = new Graphics ();
	Keys keys = new Keys ();
	Sound so;
	GameData gD;
	My.GameData go;

	// the program is started for its music player and SaveData; the state under test is our own
	public GameStateTests () {
		go = Host.start ("state");
		// Sound is built from data on the next line, so the setting is switched off before it is
		// read.
		data.D_S.seOn = false;
		so = new Sound (data);
		gD = new GameData (so);
		gD.newGame (0);
	}
	/// <summary>
	/// The first step takes the queued key and the three after it let the screen move on; the key
	/// lists assume each press moves one choice.
	/// </summary>
	void press (int k, Func<bool> step) {
		keys.input (k);
		step ();
		for (int i = 0; i < 3; i++) {
			step ();
		}
	}
	/// <summary>
	/// The 60 exe calls before any key let the menu's opening run its course, so the first pressed
	/// key is taken by the menu itself.
	/// </summary>
	Menu menu () {
		Menu m = new Menu (new Sene (), data, g, keys, new commonVolumeDraw2 (g, data), gD);
		m.init ();
		for (int i = 0; i < 60; i++) {
			m.exe ();
		}
		return m;
	}
	void menuKeys (Menu m, params int[] k) {
		foreach (int x in k) {
			press (x, () => { m.exe (); return true; });
		}
	}

	[Fact]
	public void newGameStartsWithTheFirstMemberOnTheStartMap () {
		Assert.Equal (1, gD.PartyNum);
		Assert.Equal (1, gD.PartyChara[0]);
		Assert.Equal (1, gD.mD.mapID);
		Assert.Equal (5, gD.mD.chara[0][0]);
		Assert.True (gD.changeMap);
		Assert.Equal (1, gD.CharaItem[0][0]);
		Assert.Single (gD.mD.chara_img);
	}

	[Fact]
	public void menuUsesAnItemOnAHurtMember () {
		gD.Chara[0][2] = 1;
		Menu m = menu ();
		menuKeys (m, Display.KEY_SELECT, Display.KEY_SELECT, Display.KEY_SELECT, Display.KEY_SELECT, Display.KEY_SELECT);
		// The first member's value 2 is set to 1 beforehand; five SELECTs use the first bag item
		// on that member, which is expected to raise it to 31 and leave the bag empty.
		Assert.Equal (31, gD.Chara[0][2]);
		Assert.Equal (0, gD.CharaItemNum[0]);
	}

	[Fact]
	public void menuEscapeSkillPaysItsCostOnlyWhereEscapeIsOpen () {
		// Skill 6 is placed in the first slot; the first attempt, with dassyutu[0] unset, must
		// leave dassyutuOn false and charge nothing.
		gD.CharaSkill[0][0] = 6;
		Menu m = menu ();
		menuKeys (m, Display.KEY_RIGHT, Display.KEY_SELECT, Display.KEY_SELECT, Display.KEY_SELECT);
		Assert.False (gD.dassyutuOn);
		gD.dassyutu[0] = 1;
		menuKeys (m, Display.KEY_SELECT);
		Assert.True (gD.dassyutuOn);
		Assert.Equal (6, gD.Chara[0][4]);
	}

	[Fact]
	public void itemShopBuysWithinTheBagLimitAndSells () {
		EventDraw ed = new EventDraw (gD, keys, data, so);
		Func<bool> step = () => ed.shop_item (g);
		// The shop stocks items 1 and 13; buying one of item 1 lowers gold from 1000 to 990 and
		// brings the bag to 2.
		ed.shop_item_set (new int[] { 1, 13 });
		gD.gold = 1000;
		step ();
		press (Display.KEY_SELECT, step);
		press (Display.KEY_RIGHT, step);
		press (Display.KEY_SELECT, step);
		press (Display.KEY_SELECT, step);
		Assert.Equal (990, gD.gold);
		Assert.Equal (2, gD.CharaItemNum[0]);
		// i runs from 2 to 49, adding 48 items to the 2 already held, so the bag holds 50 and the
		// next purchase is expected to be refused with no gold taken.
		for (int i = 2; i < 50; i++) {
			gD.addItem (1, 0);
		}
		press (Display.KEY_RIGHT, step);
		press (Display.KEY_SELECT, step);
		press (Display.KEY_SELECT, step);
		Assert.Equal (990, gD.gold);
		Assert.Equal (50, gD.CharaItemNum[0]);
		// equipment sells for (sell value + level*10)
		gD.itemDelete2 (0, 0);
		gD.addItem (13, 0);
		press (Display.KEY_SELECT, step);
		press (Display.KEY_1, step);
		press (Display.KEY_1, step);
		press (Display.KEY_DOWN, step);
		press (Display.KEY_SELECT, step);
		press (Display.KEY_SELECT, step);
		press (Display.KEY_SELECT, step);
		// Item 13 is expected to sell for 160, taking gold from 990 to 1150.
		Assert.Equal (990 + 160, gD.gold);
	}

	[Fact]
	public void aWornDiscountSpecialLowersTheBuyPrice () {
		gD.addItem (13, 0);
		gD.equipChange (0, 0, 1);
		EventDraw ed = new EventDraw (gD, keys, data, so);
		Func<bool> step = () => ed.shop_item (g);
		ed.shop_item_set (new int[] { 2 });
		gD.gold = 100;
		step ();
		press (Display.KEY_SELECT, step);
		press (Display.KEY_RIGHT, step);
		press (Display.KEY_SELECT, step);
		press (Display.KEY_SELECT, step);
		// Wearing item 13 takes the price of item 2 down to 36, from 100 gold to 64.
		Assert.Equal (64, gD.gold);
	}

	[Fact]
	public void equipmentStatsFollowTheWornItems () {
		// New-game values 12 and 10 are 10 and 5; wearing item 13 makes them 14 and 7 and puts
		// item 11 in bag slot 1, and removing the equipment sets value 12 to 0.
		Assert.Equal (10, gD.Chara[0][12]);
		Assert.Equal (5, gD.Chara[0][10]);
		gD.addItem (13, 0);
		gD.equipChange (0, 0, 1);
		Assert.Equal (14, gD.Chara[0][12]);
		Assert.Equal (7, gD.Chara[0][10]);
		Assert.Equal (11, gD.CharaItem[0][1]);
		gD.equipRemove (0, 0);
		Assert.Equal (0, gD.Chara[0][12]);
	}

	// the merchant's script (ev3) run to the shop of the given choice
	Event merchant (int choice) {
		// The loop has no cap: it runs the merchant's commands until one of the three shop flags
		// is raised, and every SELECT command is answered with choice.
		Event e = new Event (g, gD, keys, data, so);
		e.ActiveID = 3;
		e.load ();
		while (!e.on_shop && !e.on_shop_up && !e.on_shop_comp) {
			e.load_cmd ();
			e.main ();
			if (e.cmd.Equals ("SELECT")) {
				e.eDr.tED.select_select = choice;
			}
		}
		return e;
	}
	bool shown (string s) {
		// The screen is unlocked before its text is read, so the check sees what the last step
		// drew.
		g.unlock ();
		return Array.IndexOf (g.screenText (), s) >= 0;
	}

	[Fact]
	public void levelUpShopRaisesAWornItemForItsPriceOnly () {
		gD.addItem (13, 0);
		gD.equipChange (0, 0, 1);
		// One gold pays for exactly one raise: the first raise must take it to 0 and lift
		// equipment level and value 12, and the second must show the shortage text and leave the
		// level at 2.
		gD.gold = 1;
		// the merchant's SHOP_P opens the shop at its price, and the map then runs it each frame
		EventDraw ed = merchant (1).eDr;
		Func<bool> step = () => ed.shop_up (g);
		step ();
		press (Display.KEY_SELECT, step);
		press (Display.KEY_SELECT, step);
		Assert.Equal (2, gD.CharaEquipLv[0][0]);
		Assert.Equal (16, gD.Chara[0][12]);
		Assert.Equal (0, gD.gold);
		press (Display.KEY_SELECT, step);
		press (Display.KEY_SELECT, step);
		Assert.True (shown ("金貨がたりない！"));
		Assert.Equal (2, gD.CharaEquipLv[0][0]);
	}

	[Fact]
	public void aSkillIsPaidByTheMemberWhoseSkillsAreShown () {
		gD.chaAdd (2);
		gD.Chara[0][2] = 1;
		Menu m = menu ();
		// アレン's skills, 9 to ミナ's, her ヒール on アレン
		menuKeys (m, Display.KEY_RIGHT, Display.KEY_SELECT, Display.KEY_SELECT, Display.KEY_9, Display.KEY_SELECT, Display.KEY_SELECT);
		// The skill's cost comes from the second member's value 4, not from the first member whose
		// value 2 is healed.
		Assert.Equal (10, gD.Chara[0][4]);
		Assert.Equal (17, gD.Chara[1][4]);
		Assert.True (gD.Chara[0][2] > 1);
		// what she cannot pay is refused
		gD.Chara[0][2] = 1;
		gD.Chara[1][4] = 2;
		menuKeys (m, Display.KEY_1, Display.KEY_SELECT, Display.KEY_SELECT);
		Assert.Equal (1, gD.Chara[0][2]);
		Assert.Equal (2, gD.Chara[1][4]);
	}

	[Fact]
	public void theSkillListFollowsAChangeOfOrder () {
		gD.chaAdd (2);
		Menu m = menu ();
		menuKeys (m, Display.KEY_DOWN, Display.KEY_SELECT, Display.KEY_RIGHT, Display.KEY_SELECT, Display.KEY_UP, Display.KEY_RIGHT, Display.KEY_SELECT, Display.KEY_SELECT);
		string[] s = g.screenText ();
		Assert.Contains ("ミナ", s);
		Assert.Contains ("　ヒール", s);
		Assert.DoesNotContain ("　斬撃", s);
	}

	[Fact]
	public void enchantShopPutsTheBoughtMaterialsSpecialOnTheWornItem () {
		// The purchase takes gold from 200 to 40, and the enchantment costs 1 more, leaving 39.
		gD.gold = 200;
		// two of the material (the fourth of the merchant's stock) bought into アレン's bag
		EventDraw ed = merchant (0).eDr;
		Func<bool> step = () => ed.shop_item (g);
		step ();
		foreach (int k in new int[] { Display.KEY_SELECT, Display.KEY_DOWN, Display.KEY_DOWN, Display.KEY_DOWN, Display.KEY_RIGHT, Display.KEY_RIGHT, Display.KEY_SELECT, Display.KEY_SELECT }) {
			press (k, step);
		}
		Assert.Equal (40, gD.gold);
		Assert.Equal (10, gD.CharaItem[0][1]);
		ed = merchant (2).eDr;
		step = () => ed.shop_comp (g);
		step ();
		// アレン, his sword, his bag, the material below the herb
		foreach (int k in new int[] { Display.KEY_SELECT, Display.KEY_SELECT, Display.KEY_SELECT, Display.KEY_DOWN, Display.KEY_SELECT }) {
			press (k, step);
		}
		Assert.True (gD.ifEqSp (0, 0, 3));
		Assert.Equal (39, gD.gold);
		Assert.True (shown ("商売上手が付加された！"));
		// the other stone, two places down (a used slot stays empty)
		press (Display.KEY_SELECT, step);
		press (Display.KEY_SELECT, step);
		press (Display.KEY_SELECT, step);
		press (Display.KEY_DOWN, step);
		press (Display.KEY_SELECT, step);
		// Choosing a material already joined to the item shows the refusal text and charges
		// nothing.
		Assert.True (shown ("すでに合成されている！"));
		Assert.Equal (39, gD.gold);
		press (Display.KEY_SELECT, step);
		press (Display.KEY_1, step);
		press (Display.KEY_1, step);
		// key 3 lists the sword's specials; 1 goes back to the equipment
		press (Display.KEY_3, step);
		Assert.True (shown ("商売上手"));
		press (Display.KEY_1, step);
		press (Display.KEY_1, step);
		Assert.True (shown ("だれの"));
		// With no gold the enchantment is refused with the shortage text; gold is then set to 1
		// for the last part.
		gD.gold = 0;
		press (Display.KEY_SELECT, step);
		press (Display.KEY_SELECT, step);
		Assert.True (shown ("金貨が足りない！"));
		// key 3 on a piece of equipment among the materials lists its specials; 1 goes back
		gD.gold = 1;
		gD.addItem (14, 0);
		foreach (int k in new int[] { Display.KEY_SELECT, Display.KEY_SELECT, Display.KEY_SELECT, Display.KEY_SELECT, Display.KEY_DOWN, Display.KEY_3 }) {
			press (k, step);
		}
		Assert.True (shown ("しのび足"));
		press (Display.KEY_1, step);
		g.unlock ();
		step ();
		Assert.True (shown ("まよけの指輪"));
		Assert.DoesNotContain ("しのび足", g.screenText ());
	}

	[Fact]
	public void equipmentScreenShowsTheSpecialsOfTheBagItem () {
		gD.addItem (14, 0);
		Menu m = menu ();
		// 装備, アレン, the accessory slot, the ring in his bag, 特能
		menuKeys (m, Display.KEY_RIGHT, Display.KEY_RIGHT, Display.KEY_RIGHT, Display.KEY_SELECT, Display.KEY_SELECT, Display.KEY_DOWN, Display.KEY_DOWN, Display.KEY_SELECT, Display.KEY_DOWN, Display.KEY_SELECT, Display.KEY_DOWN, Display.KEY_SELECT);
		Assert.Contains ("しのび足", g.screenText ());
	}

	[Fact]
	public void hotelRecoversForItsPriceOnly () {
		EventDraw ed = new EventDraw (gD, keys, data, so);
		Func<bool> step = () => ed.shop_hotel (g);
		// Gold 10 is below the price of 20, so the first SELECT changes nothing; with 30 gold,
		// eight rounds of a press and 60 steps each are expected to charge 20 only once and
		// restore the value to 35.
		ed.shop_hotel_coin = 20;
		gD.Chara[0][2] = 1;
		gD.gold = 10;
		step ();
		press (Display.KEY_SELECT, step);
		Assert.Equal (10, gD.gold);
		gD.gold = 30;
		for (int i = 0; i < 8; i++) {
			press (Display.KEY_SELECT, step);
			for (int j = 0; j < 60; j++) step ();
		}
		Assert.Equal (10, gD.gold);
		Assert.Equal (35, gD.Chara[0][2]);
	}

	[Fact]
	public void highScoreBoardAddsBonusesAndKeepsTheRecord () {
		// bonus[1] set to 1 is expected to add 1000 to the score, and the same figure has to reach
		// the host's rankSendData and the saved high score.
		gD.bonus[1] = 1;
		EventDraw ed = new EventDraw (gD, keys, data, so);
		Func<bool> step = () => ed.shop_score (g);
		step ();
		press (Display.KEY_SELECT, step);
		press (Display.KEY_SELECT, step);
		Assert.Equal (1000, gD.score);
		Assert.Equal (1000, go.sd.rankSendData.op_score);
		Assert.Equal (1000, data.D_SP.hiscore);
	}

	[Fact]
	public void eventCommandsChangeTheState () {
		Event e = new Event (g, gD, keys, data, so);
		// Command and parameter pairs are run straight through main with no script loaded; the
		// first member's value 2 is set to 1 so RECOVER can be seen raising it to 35.
		string[] c = { "GOLD", "100", "SCORE", "50", "CHAADD", "2", "ITEMADD", "9", "SKILL", "2,3", "RECOVER", "" };
		gD.Chara[0][2] = 1;
		for (int i = 0; i < c.Length; i += 2) {
			e.cmd = c[i];
			e.para = c[i + 1];
			e.main ();
		}
		Assert.Equal (100, gD.gold);
		Assert.Equal (50, gD.score);
		Assert.Equal (2, gD.PartyChara[1]);
		Assert.Equal (2, gD.mD.chara_img.Length);
		Assert.True (gD.ifItemParty (9));
		Assert.False (gD.ifCharaSkill (1, 3));
		Assert.Equal (35, gD.Chara[0][2]);
	}

	[Fact]
	public void aMemberWhoLeavesKeepsBagAndOrderChanges () {
		gD.chaAdd (2);
		gD.addItem (7, 1);
		// Member 2 gets item 7 before leaving; the bag row at party index 1 is empty afterwards,
		// yet once member 2 is back at the front, item 7 is expected in its first slot.
		gD.chaDel (2);
		Assert.Equal (1, gD.PartyNum);
		Assert.Equal (0, gD.CharaItem[1][0]);
		gD.chaAdd (3);
		gD.chaAdd (2);
		// Party 1, 3, 2 with places 0 and 2 swapped becomes 2, 3, 1, and the names in CharaS
		// follow the swap.
		gD.partyChange (0, 2);
		Assert.Equal (new int[] { 2, 3, 1 }, new int[] { gD.PartyChara[0], gD.PartyChara[1], gD.PartyChara[2] });
		Assert.Equal (7, gD.CharaItem[0][0]);
		Assert.Equal ("ミナ", gD.CharaS[0][0]);
	}

	[Fact]
	public void loopPlayResetKeepsOnlyTheLoopCounterAndOrdinaryItems () {
		Event e = new Event (g, gD, keys, data, so);
		gD.eD.eventvariable[3] = 5;
		gD.waap[0] = 1;
		gD.score = 100;
		gD.addItem (16, 0);
		gD.addItem (16, 0);
		gD.equipChange (0, 2, 2);
		// Before the reset, event variable 3, waap, score and two worn copies of item 16 are set;
		// afterwards only variable 501 is expected at 1, and the t-prefixed rows keep item 1 in
		// bag slot 0 with the other slots and the worn value at 0.
		e.reset_loopPlay ();
		Assert.Equal (1, gD.eD.eventvariable[501]);
		Assert.Equal (0, gD.eD.eventvariable[3]);
		Assert.Equal (0, gD.waap[0] + gD.score + gD.PartyNum);
		Assert.Equal (0, gD.tChara[0][19]);
		Assert.Equal (new int[] { 1, 0, 0 }, new int[] { gD.tCharaItem[0][0], gD.tCharaItem[0][1], gD.tCharaItem[0][2] });
	}
}
