/*
 * Runs one turn-based battle as a scene that is driven by repeated calls to exe. Whenever no
 * battle message is pending, exe advances the state held in sene: appearance messages, then
 * command input member by member, then one actor per call in speed order, until a win, an escape
 * or a defeat hands control to end(). Commands gathered in cmd during input are carried out later
 * by act, which changes HP in the shared GameData party rows and the ButtleData enemy rows and
 * queues text into ButtleDraw through mes. Actors are numbered 0–3 for party slots and 10 upward
 * for enemy positions, and hp, name, speed and hit all decode that number. init0 must run before
 * exe, and the code relies on gD.bD already holding the enemy group and its images.
 */
using UnityEngine;

public class Buttle : commonMain
{
	GameData gD;
	ButtleData bD;
	ButtleDraw bDr;

	// 0:出現メッセージ 1:コマンド入力 2:行動 3:勝ち 4:逃げた 5:負け
	int sene;
	//コマンド入力中のメンバー
	int mem;
	// 0:コマンド 1:スキル 2:アイテム 3:敵を選ぶ 4:味方を選ぶ
	int menu;
	/// <summary>
	/// Cursor row in the current menu; in menu 3 it is an enemy position (0-based), in menu 4 a
	/// party slot.
	/// </summary>
	int carsol;
	//スキルの行／アイテムの場所
	int[] list = new int[GameData.CharaItemMax];
	/// <summary>
	/// How many entries of list are filled for the skill or item menu; it is the wrap size for
	/// cursor moves there.
	/// </summary>
	int listNum;
	//コマンド [メンバー] 0:種類(0たたかう 1スキル 2アイテム) 1:スキルの行／アイテムの場所 2:対象(-1は全体)
	int[][] cmd = Etc.newInt(4, 3);
	//行動順 0～3:メンバー 10～:敵
	int[] order = new int[12];
	/// <summary>
	/// Number of living actors placed in order for this round.
	/// </summary>
	int orderNum;
	/// <summary>
	/// Next entry of order to act; one actor acts per exe call.
	/// </summary>
	int orderPos;
	/// <summary>
	/// Command labels in the order of cmd[..][0]: 0 fight, 1 skill, 2 item, 3 escape.
	/// </summary>
	string[] com = { "たたかう", "スキル", "アイテム", "にげる" };

	/// <summary>
	/// Shares the ButtleData held by GameData, so the enemies and HP set up there are the ones this
	/// scene fights and changes.
	/// </summary>
	public Buttle(Sene s, Data d, Graphics gr, Keys k, commonVolumeDraw2 cv, GameData gd) : base(s, d, gr, k, cv)
	{
		gD = gd;
		bD = gD.bD;
		bDr = new ButtleDraw(bD, gr);
	}

	/// <summary>
	/// Queues one appearance message per enemy in the loaded group; with sene 0 the first exe call
	/// after the messages clear starts command input.
	/// </summary>
	public void init0()
	{
		tDw.setSoftLabel(data.mainFrame, "", "ﾓﾄﾞﾙ");
		for (int i = 0; i < bD.enemyNum; i++)
		{
			mes(bD.enemyS[bD.e[i][0]] + "が あらわれた！");
		}
		sene = 0;
	}

	public void exe()
	{
		// Unless mesOff() is true and mesOn() is false, the only input handled is SELECT, passed
		// to mes_key, so no battle step runs while text is being paged.
		if (!bDr.mesOff() || bDr.mesOn())
		{
			// メッセージ表示中はSELECTで送るだけ
			if (keys.SELECT())
			{
				bDr.mes_key();
			}
		}
		else if (sene == 0)
		{
			// nextMember increments mem before testing it, so -1 makes the first living party slot
			// the first to choose.
			mem = -1;
			nextMember();
		}
		else if (sene == 1)
		{
			// Wrap size per menu: 4 commands, the enemy count when aiming, the fighting party size
			// when choosing an ally, otherwise the list length.
			int max = listNum;
			if (menu == 0)
			{
				max = 4;
			}
			else if (menu == 3)
			{
				max = bD.enemyNum;
			}
			else if (menu == 4)
			{
				max = bD.memberNum;
			}
			// UP adds max-1, which modulo max steps back one; with max 4 and carsol 0, UP gives
			// (0+3)%4 = 3.
			int m = keys.UP() ? max - 1 : keys.DOWN() ? 1 : 0;
			if (m > 0)
			{
				// 倒れた敵はとばす
				so.SE(1);
				bDr.drawReset();
				// Keeps stepping in the same direction past enemies with 0 HP, e.g. enemies 0
				// dead, 1 alive, carsol 2, DOWN with max 3 lands on 0 (dead) and steps again to 1.
				do
				{
					carsol = (carsol + m) % max;
				} while (menu == 3 && bD.e[carsol][1] <= 0);
			}
			else if (keys.SOFT2() && menu > 0)
			{
				so.SE(2);
				bDr.drawReset();
				// Going back puts the cursor on the command this member had picked, since
				// cmd[mem][0] is set as soon as a command is chosen.
				carsol = cmd[mem][0];
				menu = 0;
			}
			else if (keys.SELECT())
			{
				bDr.drawReset();
				select();
			}
		}
		else if (sene == 2)
		{
			// Each call performs one action and checks the outcome at once, so the battle stops in
			// the middle of a round when a side is wiped out.
			if (orderPos < orderNum)
			{
				act(order[orderPos]);
				orderPos++;
				// A win is tested before a defeat; these are the only places sene becomes 3 or 5.
				if (alive(10) == 0)
				{
					win();
				}
				else if (alive(0) == 0)
				{
					mes("パーティは ぜんめつした…");
					sene = 5;
				}
			}
			else
			{
				// Round over: command input starts again from the first living member.
				mem = -1;
				nextMember();
			}
		}
		else
		{
			// Sene 3, 4 and 5 all reach end() once their messages have been paged.
			end();
			return;
		}
		// Drawing is skipped entirely on frames where PixelDraw.drawSkip() is true.
		if (!PixelDraw.drawSkip())
		{
			draw();
			cVD.draw();
			tDd.unlock(g);
			tCw.sleepWait(0);
		}
	}

	//メッセージを積む
	void mes(string s)
	{
		// Messages are only queued here; ButtleDraw shows them and exe waits until it reports them
		// done.
		bDr.mes_v.addElement(s);
	}

	//生きている数 0:メンバー 10:敵
	int alive(int a)
	{
		int n = 0;
		int max = a == 0 ? bD.memberNum : bD.enemyNum;
		for (int i = 0; i < max; i++)
		{
			if (hp(a + i) > 0)
			{
				n++;
			}
		}
		return n;
	}

	/// <summary>
	/// Actor ids 10 and up read the enemy HP in bD.e; lower ids read column 2 of the party slot's
	/// Chara row.
	/// </summary>
	int hp(int a)
	{
		if (a >= 10)
		{
			return bD.e[a - 10][1];
		}
		return gD.Chara[a][2];
	}

	/// <summary>
	/// Enemy names come from the enemy table row that the battle position points to.
	/// </summary>
	string name(int a)
	{
		if (a >= 10)
		{
			return bD.enemyS[bD.e[a - 10][0]];
		}
		return gD.CharaS[a][0];
	}

	//次に生きているメンバーのコマンドへ、全員決まれば行動順を決めて行動
	void nextMember()
	{
		// Resets the menu so every member starts on the command list with the cursor at fight.
		menu = 0;
		carsol = 0;
		sene = 1;
		bDr.drawReset2();
		do
		{
			mem++;
		} while (mem < bD.memberNum && gD.Chara[mem][2] <= 0);
		// Returns while a living member is still left to choose; otherwise every command is set
		// and the turn order is built.
		if (mem < bD.memberNum)
		{
			return;
		}
		// 早さの順（敵は表の早さ）
		orderNum = 0;
		// Walks party slots, then jumps to 10 and walks enemies; with 2 members and 3 enemies a
		// takes 0, 1, 10, 11, 12.
		for (int a = 0; a < 10 + bD.enemyNum; a++)
		{
			if (a == bD.memberNum)
			{
				a = 10;
			}
			if (a < 10 + bD.enemyNum && hp(a) > 0)
			{
				int j = orderNum;
				// Insertion by descending speed; an actor only moves ahead of strictly slower
				// ones, so ties keep members before enemies and each side's slot order.
				while (j > 0 && speed(order[j - 1]) < speed(a))
				{
					order[j] = order[j - 1];
					j--;
				}
				order[j] = a;
				orderNum++;
			}
		}
		orderPos = 0;
		sene = 2;
	}

	/// <summary>
	/// Enemies use column 4 of their table row; members use para(a, 4), base plus equipment.
	/// </summary>
	int speed(int a)
	{
		if (a >= 10)
		{
			return bD.enemy[bD.e[a - 10][0]][4];
		}
		return bD.para(a, 4);
	}

	/// <summary>
	/// Handles SELECT for the current menu; mem is the member choosing, and most branches end by
	/// either opening a target menu or moving on to the next member.
	/// </summary>
	void select()
	{
		int c = mem;
		if (menu == 0)
		{
			// Target -1 means the whole side; it stays so unless a target menu later stores a
			// choice.
			cmd[c][0] = carsol;
			cmd[c][2] = -1;
			// Escape needs bD.escapeOK; success sets sene 4, and end() then returns buttleResult
			// 2.
			if (carsol == 3)
			{
				if (!bD.escapeOK)
				{
					so.SE(2);
					mes("にげられない！");
					return;
				}
				so.SE(0);
				mes(gD.CharaS[0][0] + "たちは にげだした！");
				sene = 4;
				return;
			}
			// Skill lists hold skill table indexes from the equipped skill slots; item lists hold
			// bag slot numbers, so later code uses them differently.
			if (carsol > 0)
			{
				// 装備スキル（攻撃・回復）か、持ち物の回復・戦闘アイテム
				listNum = 0;
				for (int i = 0; i < GameData.CharaItemMax; i++)
				{
					int k = -1;
					if (carsol == 1 && i < GameData.CharaSkillEquipMax)
					{
						int n = gD.getSkillIndex(gD.CharaSkillEquip[c][i]);
						if (n > -1 && gD.skill[n][10] < 2)
						{
							k = n;
						}
					}
					else if (carsol == 2 && gD.CharaItem[c][i] > 0)
					{
						int n = gD.getItemIndex(gD.CharaItem[c][i]);
						if (gD.item[n][5] == 0 || gD.item[n][5] == 4)
						{
							k = i;
						}
					}
					if (k > -1)
					{
						list[listNum] = k;
						listNum++;
					}
				}
				// With nothing usable the menu does not open and the member stays on the command
				// list.
				if (listNum == 0)
				{
					so.SE(2);
					return;
				}
			}
			so.SE(0);
			// Fight goes straight to enemy choice (menu 3); skill and item open menus 1 and 2.
			menu = carsol == 0 ? 3 : carsol;
			// enemyTarget(0) - 10 puts the cursor on the first living enemy when aiming.
			carsol = menu == 3 ? enemyTarget(0) - 10 : 0;
			return;
		}
		if (menu == 1)
		{
			// A skill whose HP or SP cost can't be paid is refused here and checked again when it
			// is used.
			int n = list[carsol];
			if (!bD.skillOK(c, n))
			{
				so.SE(2);
				return;
			}
			cmd[c][1] = n;
			// Skill kind 0 aims at an enemy, others at an ally; kinds 1, 2 and 5 in column 6 skip
			// targeting and keep target -1 for the whole side.
			menu = gD.skill[n][10] == 0 ? 3 : 4;
			if (gD.skill[n][6] == 1 || gD.skill[n][6] == 2 || gD.skill[n][6] == 5)
			{
				menu = 0;
			}
		}
		else if (menu == 2)
		{
			cmd[c][1] = list[carsol];
			int n = gD.getItemIndex(gD.CharaItem[c][list[carsol]]);
			// Battle items (kind 4) aim at an enemy; recovery items aim at an ally unless itemOp
			// column 5 is 1, which applies them to the whole party.
			menu = gD.item[n][5] == 4 ? 3 : 4;
			if (gD.item[n][5] == 0 && gD.itemOp[n][5] == 1)
			{
				menu = 0;
			}
		}
		else if (menu == 4 && cmd[c][0] == 2 && gD.Chara[carsol][2] <= 0)
		{
			// メニューと同じく、なにも起きないアイテムは使わずに残す
			so.SE(2);
			return;
		}
		else
		{
			// Target chosen in menu 3 or 4; menu 0 then hands over to the next member.
			cmd[c][2] = carsol;
			menu = 0;
		}
		so.SE(0);
		if (menu == 0)
		{
			nextMember();
		}
		else
		{
			carsol = menu == 3 ? enemyTarget(0) - 10 : 0;
		}
	}

	//一人の行動
	void act(int a)
	{
		// An actor felled earlier in the round loses its turn.
		if (hp(a) <= 0)
		{
			return;
		}
		if (a >= 10)
		{
			// 生きているメンバーの誰かを攻撃
			int t = Random.Range(0, alive(0));
			// Turns the random rank t into a slot: with slots 0 and 2 alive and t = 1, slot 0
			// lowers t to 0 and slot 2 is picked.
			for (int i = 0; i < bD.memberNum; i++)
			{
				if (gD.Chara[i][2] > 0)
				{
					if (t == 0)
					{
						t = i;
						break;
					}
					t--;
				}
			}
			mes(name(a) + "の こうげき！");
			// Enemy strength (column 2) against the member's defence, para(t, 3).
			hit(t, bD.damage(bD.enemy[bD.e[a - 10][0]][2], bD.para(t, 3)));
			return;
		}
		int c = a;
		int n = cmd[c][1];
		int tg = cmd[c][2];
		if (cmd[c][0] == 0)
		{
			// If the chosen enemy has fallen since commands were given, the attack goes to the
			// first living enemy instead.
			tg = enemyTarget(tg);
			mes(name(c) + "の こうげき！");
			hit(tg, bD.damage(bD.para(c, 2), bD.enemy[bD.e[tg - 10][0]][3]));
		}
		else if (cmd[c][0] == 1)
		{
			// HP or SP may have dropped since the command was chosen, so the cost is checked again
			// before being paid.
			if (!bD.skillOK(c, n))
			{
				mes(name(c) + "は " + gD.skillS[n][0] + " を つかえない！");
				return;
			}
			gD.Chara[c][2] -= gD.skill[n][8];
			gD.Chara[c][4] -= gD.skill[n][9];
			mes(name(c) + "は " + gD.skillS[n][0] + " を つかった！");
			// Power is the skill's base plus the stat named by skillOp column 1 for attacks; heals
			// add that column's equipment bonus of the healed member instead.
			int p = gD.skillOp[n][0];
			if (gD.skill[n][10] == 0)
			{
				p += bD.para(c, gD.skillOp[n][1]);
				for (int i = 0; i < bD.enemyNum; i++)
				{
					// Whole-side skills hit every living enemy; a single target goes through
					// enemyTarget like a plain attack.
					if (tg == -1 && bD.e[i][1] > 0 || tg > -1 && i == enemyTarget(tg) - 10)
					{
						hit(10 + i, bD.damage(p, bD.enemy[bD.e[i][0]][3]));
					}
				}
			}
			else
			{
				for (int i = 0; i < bD.memberNum; i++)
				{
					if (tg == -1 || i == tg)
					{
						heal(i, p + gD.Chara[i][10 + gD.skillOp[n][1]], 0);
					}
				}
			}
		}
		else
		{
			int it = gD.getItemIndex(gD.CharaItem[c][n]);
			mes(name(c) + "は " + gD.itemS[it][0] + " を つかった！");
			if (gD.item[it][5] == 4)
			{
				hit(enemyTarget(tg), gD.itemOp[it][0]);
			}
			else
			{
				for (int i = 0; i < bD.memberNum; i++)
				{
					if (tg == -1 || i == tg)
					{
						// 回復はメニューと同じ（割合の列が優先）
						int h = gD.itemOp[it][0];
						int s = gD.itemOp[it][2];
						if (gD.itemOp[it][1] > 0)
						{
							// A percentage column overrides the fixed amount; with max HP 80,
							// equipment bonus 20 and 30 %, h = 100 * 30 / 100 = 30.
							h = (gD.Chara[i][3] + gD.Chara[i][10]) * gD.itemOp[it][1] / 100;
						}
						if (gD.itemOp[it][3] > 0)
						{
							s = (gD.Chara[i][5] + gD.Chara[i][11]) * gD.itemOp[it][3] / 100;
						}
						heal(i, h, s);
					}
				}
			}
			// Items with a nonzero column 4 are used up and their bag slot n is cleared.
			if (gD.item[it][4] != 0)
			{
				gD.itemDelete2(n, c);
			}
		}
	}

	//狙った敵が倒れていれば生きている敵へ
	int enemyTarget(int t)
	{
		// Returns the actor id 10 + t; if enemy t is down, the first living position is taken,
		// e.g. position 0 down and 1 alive gives 11.
		for (int i = 0; bD.e[t][1] <= 0 && i < bD.enemyNum; i++)
		{
			t = i;
		}
		return 10 + t;
	}

	/// <summary>
	/// Lowers HP by d without going below 0 and reports the fall only when HP reaches exactly 0.
	/// </summary>
	void hit(int t, int d)
	{
		if (t >= 10)
		{
			bD.e[t - 10][1] -= d;
			if (bD.e[t - 10][1] < 0)
			{
				bD.e[t - 10][1] = 0;
			}
		}
		else
		{
			gD.Chara[t][2] -= d;
			if (gD.Chara[t][2] < 0)
			{
				gD.Chara[t][2] = 0;
			}
		}
		mes(name(t) + "に " + d + " のダメージ！");
		if (hp(t) == 0)
		{
			mes(name(t) + "は たおれた！");
		}
	}

	/// <summary>
	/// Fallen members get nothing; HP and SP are capped at their maximum plus equipment bonus
	/// (columns 3+10 and 5+11).
	/// </summary>
	void heal(int c, int h, int s)
	{
		if (gD.Chara[c][2] <= 0)
		{
			return;
		}
		gD.Chara[c][2] += h;
		if (gD.Chara[c][2] > gD.Chara[c][3] + gD.Chara[c][10])
		{
			gD.Chara[c][2] = gD.Chara[c][3] + gD.Chara[c][10];
		}
		gD.Chara[c][4] += s;
		if (gD.Chara[c][4] > gD.Chara[c][5] + gD.Chara[c][11])
		{
			gD.Chara[c][4] = gD.Chara[c][5] + gD.Chara[c][11];
		}
		mes(name(c) + "は かいふくした！");
	}

	//勝ち 経験値・ゴールド・スコア
	void win()
	{
		// Rewards add up every enemy in the group, since all are down when this runs.
		int exp = 0;
		int gold = 0;
		int score = 0;
		for (int i = 0; i < bD.enemyNum; i++)
		{
			exp += bD.enemy[bD.e[i][0]][5];
			gold += bD.enemy[bD.e[i][0]][6];
			score += bD.enemy[bD.e[i][0]][7];
		}
		mes("まものたちを やっつけた！");
		mes(exp + " の けいけんちを えた！");
		mes(gold + " ゴールドを てにいれた！");
		for (int c = 0; c < bD.memberNum; c++)
		{
			if (gD.Chara[c][2] > 0)
			{
				int sk = gD.CharaSkillNum[c];
				// addExp returns the levels gained; a rise in CharaSkillNum shows that a level-up
				// taught a skill. Fallen members gain nothing.
				if (bD.addExp(c, exp) > 0)
				{
					mes(name(c) + "は レベル" + gD.Chara[c][1] + "に あがった！");
				}
				if (gD.CharaSkillNum[c] > sk)
				{
					mes(name(c) + "は あたらしい スキルを おぼえた！");
				}
			}
		}
		// Score goes in with the BUTTLE type; buttleResult 0 marks a win for the caller.
		gD.addGold(gold);
		gD.addScore(score, RankingSendData.ScoreType.BUTTLE);
		gD.buttleResult = 0;
		sene = 3;
	}

	//戦闘終了 負けてよい戦闘でなければゲームオーバー
	void end()
	{
		// Escape is re-enabled on every exit, so a ban set by an event covers a single battle.
		bD.escapeOK = true;
		if (sene == 5 && !gD.buttle_loseOK)
		{
			gD.buttleToEventOn = false;
			sn.nextSene = sn.OVER;
			return;
		}
		// Allowed defeat: result 1, and fallen members are raised to 1 HP so the party can
		// continue.
		if (sene == 5)
		{
			gD.buttleResult = 1;
			for (int c = 0; c < bD.memberNum; c++)
			{
				if (gD.Chara[c][2] <= 0)
				{
					gD.Chara[c][2] = 1;
				}
			}
		}
		else if (sene == 4)
		{
			gD.buttleResult = 2;
		}
		// The lose-OK permission is cleared after each battle.
		gD.buttle_loseOK = false;
		sn.nextSene = sn.MAP;
	}

	void draw()
	{
		tDd.setColor(g, 0, 0, 0);
		tDd.fillRect(g, 0, 0, 240, 240);
		tDd.drawImage(g, bD.img_back, 0, 0);
		for (int i = 0; i < bD.enemyNum; i++)
		{
			// Spreads enemies over 240 pixels at equal gaps and shifts them 24 left; for 2 enemies
			// x = 36 and 156.
			int x = 240 * (2 * i + 1) / (2 * bD.enemyNum) - 24;
			tDd.setColor(g, 255, 255, 255);
			if (bD.e[i][1] > 0)
			{
				tDd.drawImage(g, bD.img_enemy[i], x, 80);
				tDd.drawString(g, name(10 + i), x, 142);
			}
			if (sene == 1 && menu == 3 && carsol == i)
			{
				tDd.drawString(g, "▼", x + 18, 76);
			}
		}
		tDd.setColor(g, 0, 0, 0);
		tDd.fillRect(g, 0, 160, 240, 80);
		for (int c = 0; c < bD.memberNum; c++)
		{
			tDd.setColor(g, 255, 255, 255);
			if (gD.Chara[c][2] <= 0)
			{
				tDd.setColor(g, 128, 128, 128);
			}
			int y = 176 + c * 16;
			// The ▶ marks the member chosen in menu 4, or the member choosing in the other menus.
			if (sene == 1 && (menu == 4 && carsol == c || menu < 4 && mem == c))
			{
				tDd.drawString(g, "▶", 0, y);
			}
			tDd.drawString(g, name(c), 12, y);
			tDd.drawString(g, "HP" + gD.Chara[c][2] + " SP" + gD.Chara[c][4], 76, y);
		}
		if (sene == 1 && bDr.mesOff())
		{
			tDd.setColor(g, 0, 0, 64);
			if (menu == 1 || menu == 2)
			{
				// リスト（4行ずつ）
				tDd.fillRect(g, 0, 160, 240, 80);
				// Shows the page of four rows holding the cursor; carsol 5 shows rows 4 to 7 with
				// row 5 marked.
				for (int i = carsol / 4 * 4; i < listNum && i < carsol / 4 * 4 + 4; i++)
				{
					int y = 176 + i % 4 * 16;
					tDd.setColor(g, 255, 255, 255);
					if (i == carsol)
					{
						tDd.drawString(g, "▶", 0, y);
					}
					if (menu == 1)
					{
						tDd.drawString(g, gD.skillS[list[i]][0] + " HP" + gD.skill[list[i]][8] + " SP" + gD.skill[list[i]][9], 12, y);
					}
					else
					{
						tDd.drawString(g, gD.itemS[gD.getItemIndex(gD.CharaItem[mem][list[i]])][0], 12, y);
					}
				}
			}
			else if (menu == 0)
			{
				tDd.fillRect(g, 160, 160, 80, 80);
				for (int i = 0; i < 4; i++)
				{
					tDd.setColor(g, 255, 255, 255);
					// Escape is greyed out when escapeOK is false, but it can still be chosen and
					// then gets a refusal message.
					if (i == 3 && !bD.escapeOK)
					{
						tDd.setColor(g, 128, 128, 128);
					}
					if (i == carsol)
					{
						tDd.drawString(g, "▶", 162, 176 + i * 16);
					}
					tDd.drawString(g, com[i], 174, 176 + i * 16);
				}
			}
			if (menu == 1)
			{
				// 選んでいるスキルの名前と説明
				bDr.drawSkillName(g, gD.skillS[list[carsol]][0], 6, 30);
				bDr.drawSkillEx(g, gD.skillS[list[carsol]][1], 6, 43);
			}
			else
			{
				// 装備の特殊効果（1行に1つ、999で完成）
				int k = 0;
				// Collects the specials of the choosing member's four equipped items, one per row
				// index k.
				for (int e = 0; e < 4; e++)
				{
					for (int i = 0; i < GameData.CharaItemSpMax; i++)
					{
						int n = gD.getSpecialIndex(gD.CharaEquipSp[mem][e][i]);
						if (n > -1)
						{
							bDr.setdrawEquip(k, g, gD.specialS[n][0], 8, 0);
							k++;
						}
					}
				}
				// Index 999 ends the list before drawEquip draws it.
				bDr.setdrawEquip(999, g, "", 8, 0);
				bDr.drawEquip(g, 8, 0);
			}
		}
		// メッセージ（2行ずつ、SELECTで次へ）
		if (bDr.mesOff())
		{
			// With no message showing, mesAdd is called to take the next queued one.
			bDr.mesAdd();
		}
		if (!bDr.mesOff())
		{
			tDd.setColor(g, 0, 0, 0);
			tDd.fillRect(g, 0, 12, 240, 42);
			if (!bDr.mes())
			{
				bDr.mesAdd();
			}
		}
	}
}
