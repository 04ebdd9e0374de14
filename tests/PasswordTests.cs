using System;
using Xunit;

/// <summary>
/// The password gate: EventDraw.shop_pass as Map runs it each frame while the PASS event holds it
/// open, typed with the cursor keys and SELECT. Passwords from src/Resources/Data/angoya.txt.
/// </summary>
public class PasswordTests {
	// the gate's letters row by row; OK is at the end of the bottom row (9, 5)
	static string[] grid = {"ｱｲｳｴｵﾏﾐﾑﾒﾓ", "ｶｷｸｹｺﾔﾕﾖﾞﾟ", "ｻｼｽｾｿﾗﾘﾙﾚﾛ", "ﾀﾁﾂﾃﾄﾜｦﾝｰ", "ﾅﾆﾇﾈﾉｧｨｩｪｫ", "ﾊﾋﾌﾍﾎｬｭｮ"};
	GameData gD;
	Keys k = new Keys ();
	EventDraw ed;
	Graphics g = new Graphics ();

	void open (string platform) {
		My.GameData gd = Host.start ("pass");
		Environment.SetEnvironmentVariable ("LF2B_PLATFORM", platform);
		gD = new GameData (commonCanvas.so);
		gD.newGame (0);
		ed = new EventDraw (gD, k, gd.canvas.data, commonCanvas.so);
		ed.shop_pass (g);
	}
	void key (int code) {
		k.input (code);
		ed.shop_pass (g);
	}
	void moveTo (int x, int y) {
		for (int i = 0; i < 9; i++) key (Display.KEY_LEFT);
		for (int i = 0; i < 5; i++) key (Display.KEY_UP);
		for (int i = 0; i < x; i++) key (Display.KEY_RIGHT);
		for (int i = 0; i < y; i++) key (Display.KEY_DOWN);
	}
	// Types the password, chooses OK and gives the strings of the next frame (the notice).
	string enter (string pass) {
		for (int i = 0; i < pass.Length; i++) {
			int y = 0;
			while (grid[y].IndexOf (pass[i]) < 0) y++;
			moveTo (grid[y].IndexOf (pass[i]), y);
			key (Display.KEY_SELECT);
		}
		moveTo (9, 5);
		key (Display.KEY_SELECT);
		k.reset ();
		ed.shop_pass (g);
		g.unlock ();
		string s = string.Join ("\n", g.screenText ());
		key (Display.KEY_SELECT);
		return s;
	}

	[Fact]
	public void rightPasswordGivesItsItemOrGoldOnce () {
		open (null);
		Assert.Contains (gD.itemS[gD.getItemIndex (14)][0] + "を入手！！", enter ("ﾀｶﾗﾊﾞｺ"));
		Assert.True (gD.ifItemParty (14));
		Assert.True (gD.angoya.isGot (0));
		Assert.Contains ("すでに入手している！", enter ("ﾀｶﾗﾊﾞｺ"));
		key (Display.KEY_1);
		ed.shop_pass (g);
		int gold = gD.gold;
		Assert.Contains ("金貨500枚を入手！！", enter ("ｷﾝｶﾉﾔﾏ"));
		Assert.Equal (gold + 500, gD.gold);
	}

	[Fact]
	public void wrongPasswordSaysSo () {
		open (null);
		Assert.Contains ("暗号が違います！！", enter ("ﾀｶﾗﾊﾞ"));
	}

	[Fact]
	public void fullBagSaysSoAndLeavesTheRewardUntaken () {
		open (null);
		while (gD.ifPartyItem ()) gD.addItem (1);
		Assert.Contains ("これ以上アイテムを持てない！", enter ("ﾀｶﾗﾊﾞｺ"));
		Assert.False (gD.angoya.isGot (0));
	}

	[Fact]
	public void phonePlayerIsRefusedBeforeChecking () {
		open ("Android");
		Assert.Contains ("スマホ版は暗号が使えません！", enter ("ﾀｶﾗﾊﾞｺ"));
		Assert.False (gD.angoya.isGot (0));
	}
}
