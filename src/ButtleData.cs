/*
 * Holds the battle tables and the battle in progress. The constructor reads the enemy and
 * enemy-group files once, loadEnemyGroup copies a group's enemies and their starting HP into e,
 * setBack picks the background, and set fixes the party size and loads the images. The damage,
 * stat, skill-cost and experience rules that Buttle uses live here and read or write the party
 * rows in GameData.
 */
using UnityEngine;

public class ButtleData
{
	GameData gD;
	tips_Doja5_draw tDd = new tips_Doja5_draw();
	tips_CLDC1_work tCw = new tips_CLDC1_work();
	tips_txt_load ttl = new tips_txt_load();

	//敵データ 0:ID 1:HP 2:力 3:守 4:早 5:経験値 6:ゴールド 7:スコア
	public int[][] enemy;
	public string[] enemyS;
	//敵グループ 0:ID 1～:敵ID
	public int[][] group;

	//戦闘中の敵 [i][0]:敵データの行 [i][1]:HP
	public int enemyNum;
	public int[][] e = Etc.newInt(8, 2);
	public Image[] img_enemy = new Image[8];
	public int back;
	public Image img_back;

	//戦闘に出るメンバー数（パーティの先頭4人）
	public int memberNum;

	//イベントが次の戦闘だけ逃走を禁止する
	public bool escapeOK = true;

	//コンストラクタ
	public ButtleData(GameData g)
	{
		gD = g;
		// enemy.txt columns are ID, name, then seven numbers; column j+1 becomes enemy[i][j], so
		// the name column is skipped.
		string[][] a = tCw.outKanmaAll(tCw.StringLineAll(ttl.load_txt("Data/enemy.txt")));
		enemy = Etc.newInt(a.Length, 8);
		enemyS = new string[a.Length];
		for (int i = 0; i < a.Length; i++)
		{
			enemyS[i] = a[i][1];
			enemy[i][0] = Integer.parseInt(a[i][0]);
			for (int j = 1; j < 8; j++)
			{
				enemy[i][j] = Integer.parseInt(a[i][j + 1]);
			}
		}
		// Group rows may have any length, so each row is sized from its own column count.
		a = tCw.outKanmaAll(tCw.StringLineAll(ttl.load_txt("Data/enemyGroup.txt")));
		group = new int[a.Length][];
		for (int i = 0; i < a.Length; i++)
		{
			group[i] = new int[a[i].Length];
			for (int j = 0; j < a[i].Length; j++)
			{
				group[i][j] = Integer.parseInt(a[i][j]);
			}
		}
	}

	//敵グループ読み込み
	public void loadEnemyGroup(int id)
	{
		// Every group row with this id is used, and every enemy row whose ID matches is appended,
		// so duplicates in either table add more enemies.
		enemyNum = 0;
		for (int i = 0; i < group.Length; i++)
		{
			if (group[i][0] == id)
			{
				for (int j = 1; j < group[i].Length; j++)
				{
					for (int k = 0; k < enemy.Length; k++)
					{
						if (enemy[k][0] == group[i][j])
						{
							e[enemyNum][0] = k;
							// HP is copied from the table, so battle damage never changes the
							// table.
							e[enemyNum][1] = enemy[k][1];
							enemyNum++;
						}
					}
				}
			}
		}
	}

	//背景（マップの地形）
	public void setBack(int b)
	{
		back = b;
		// 地形なし(-1)は背景0
		if (back < 0)
		{
			back = 0;
		}
	}

	//戦闘開始の準備 パーティの先頭4人が戦う
	public void set()
	{
		// Only the first four party slots fight; Buttle reads this count for all its party loops.
		memberNum = gD.PartyNum;
		if (memberNum > 4)
		{
			memberNum = 4;
		}
		img_back = tDd.load_image("Image/buttle/back" + back + ".png");
		for (int i = 0; i < enemyNum; i++)
		{
			img_enemy[i] = tDd.load_image("Image/buttle/enemy" + enemy[e[i][0]][0] + ".png");
		}
	}

	//ダメージ 攻撃力－守備力の半分、最低1
	public int damage(int atk, int def)
	{
		// Integer division halves defence: atk 10 and def 7 give 10 - 3 = 7; def 30 would give -5,
		// raised to 1.
		int d = atk - def / 2;
		if (d < 1)
		{
			d = 1;
		}
		return d;
	}

	//メンバーの能力（素質＋装備とその強化） 2:力 3:守 4:早 5:魔
	public int para(int c, int n)
	{
		// Reads the Chara columns 4+n (base) and 10+n (equipment bonus); n 2 gives strength from
		// columns 6 and 12.
		return gD.Chara[c][4 + n] + gD.Chara[c][10 + n];
	}

	//スキルのHP・SPが足りるか（メニューと同じ判定）
	public bool skillOK(int c, int n)
	{
		return gD.Chara[c][2] >= gD.skill[n][8] && gD.Chara[c][4] >= gD.skill[n][9];
	}

	//経験値を加え、上がったレベル数を返す
	public int addExp(int c, int exp)
	{
		// Experience in column 16 is cumulative; the loop repeats so one battle can give several
		// levels, up to 99.
		int up = 0;
		gD.Chara[c][16] += exp;
		while (gD.Chara[c][1] < 99)
		{
			int need = 0;
			// Needed total is the sum of Lv[0] to Lv[level-1]; with Lv starting 10, 20 a level 2
			// member needs 30.
			for (int i = 0; i < gD.Chara[c][1]; i++)
			{
				need += gD.Lv[i];
			}
			if (gD.Chara[c][16] < need)
			{
				break;
			}
			gD.Chara[c][1]++;
			up++;
			// 上昇値 0:最大HP 1:最大SP 2:力 3:守 4:早 5:魔
			int[] u = gD.CharaUp[gD.Chara[c][0]];
			gD.Chara[c][3] += u[0];
			for (int i = 1; i < 6; i++)
			{
				gD.Chara[c][4 + i] += u[i];
			}
			for (int i = 0; i < gD.LvSkill.Length; i++)
			{
				// 覚えた技は空いている装備枠へ（加入時と同じ）
				if (gD.LvSkill[i][0] == gD.Chara[c][0] && gD.LvSkill[i][1] == gD.Chara[c][1] && gD.ifCharaSkill(c, gD.LvSkill[i][2]))
				{
					gD.addNewSkill(c, gD.LvSkill[i][2]);
					for (int j = 0; j < GameData.CharaSkillEquipMax; j++)
					{
						// A learned skill goes into the first empty equip slot; if none is empty
						// it is learned but left unequipped.
						if (gD.CharaSkillEquip[c][j] < 1)
						{
							gD.CharaSkillEquip[c][j] = gD.LvSkill[i][2];
							break;
						}
					}
				}
			}
		}
		return up;
	}
}
