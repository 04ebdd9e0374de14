/// <summary>
/// Lists three save slots and either loads or saves the highlighted one, chosen by gD.LoadOrSave: 0
/// loads and backs out to the title, 1 saves and backs out to the map. Each exe call reads input
/// and moves the sene state first, then draws the slots, cursor and any confirmation box. After a
/// load or save the screen fades to black, and the following frame switches to the map. Number 3
/// asks to delete a slot, confirmed with SELECT.
/// </summary>
public class Load : commonMain
{
	private GameData gD;
	private Image windowFace;
	private Image window;
	private Image windowNo;
	/// <summary>
	/// Screen state: 0 choosing a slot, 10 waiting for a confirmation, 5 slot just loaded or saved,
	/// 1 fading out, 2 faded and leaving for the map.
	/// </summary>
	private int sene;
	private bool on_Out;
	private bool on_Black;
	private bool notice_saveDelete;
	private bool notice_save;
	/// <summary>
	/// Highlighted slot, 0 to 2; init leaves it unchanged.
	/// </summary>
	public int select;
	private tips_Doja4_effect_InOut tDef = new tips_Doja4_effect_InOut();

	public Load(Sene s, Data d, Graphics gr, Keys k, commonVolumeDraw2 cv, GameData gd) : base(s, d, gr, k, cv)
	{
		gD = gd;
	}

	public void init()
	{
		tDw.setSoftLabel(data.mainFrame, string.Empty, "戻る");
		windowFace = tDd.load_image("Image/title/saveFace.gif");
		window = tDd.load_image("Image/title/saveWindow.gif");
		windowNo = tDd.load_image("Image/title/saveWindowNo.gif");
		sene = 0;
		on_Out = false;
		on_Black = false;
		notice_saveDelete = false;
		notice_save = false;
		// Fills saveAlive and the saveE_ summary arrays for all three slots before the first draw.
		gD.loadSmallAll();
	}

	public void exe()
	{
		try
		{
			if (keys.SOFT2())
			{
				if (gD.LoadOrSave == 0)
				{
					sn.nextSene = sn.TITLE;
				}
				else if (gD.LoadOrSave == 1)
				{
					sn.nextSene = sn.MAP;
				}
				return;
			}
			if (keys.SELECT())
			{
				so.SE(0);
				if (gD.LoadOrSave == 0)
				{
					// Loading only acts on an occupied slot; on an empty slot SELECT just plays
					// the sound.
					if (sene == 0 && gD.saveAlive[select] == 1)
					{
						gD.loadGame(select);
						sene = 5;
						gD.saveSelect(select);
						My.GameData.saveindexnow = select;
					}
				}
				else if (gD.LoadOrSave == 1)
				{
					if (sene == 0)
					{
						// Overwriting an occupied slot first asks for confirmation; the second
						// SELECT, in the branch below, does the save.
						if (gD.saveAlive[select] == 1)
						{
							sene = 10;
							notice_save = true;
						}
						else
						{
							gD.save(select);
							sene = 5;
							gD.saveSelect(select);
							My.GameData.saveindexnow = select;
						}
					}
					else if (sene == 10 && !notice_saveDelete)
					{
						gD.save(select);
						sene = 5;
						notice_save = false;
						gD.saveSelect(select);
						My.GameData.saveindexnow = select;
					}
				}
				// A pending delete confirmation is handled here in either mode, because the
				// branches above skip sene 10 while notice_saveDelete is set; it clears the slot
				// and rereads all summaries.
				if (sene == 10 && notice_saveDelete)
				{
					gD.saveSmallClear(select);
					gD.loadSmallAll();
					sene = 0;
					notice_saveDelete = false;
				}
			}
			if (keys.num1())
			{
				so.SE(2);
				// Number 1 cancels an open confirmation; only from the slot list does it leave the
				// screen.
				if (sene == 10)
				{
					sene = 0;
					notice_save = false;
					notice_saveDelete = false;
				}
				else
				{
					if (sene == 0)
					{
						if (gD.LoadOrSave == 0)
						{
							sn.nextSene = sn.TITLE;
						}
						else if (gD.LoadOrSave == 1)
						{
							sn.nextSene = sn.MAP;
						}
						return;
					}
				}
			}
			if (keys.num3())
			{
				so.SE(0);
				if (sene == 0)
				{
					notice_saveDelete = true;
					sene = 10;
				}
			}
			if (keys.UP())
			{
				so.SE(1);
				if (sene == 0)
				{
					select--;
					if (select < 0)
					{
						select = 2;
					}
				}
			}
			if (keys.DOWN())
			{
				so.SE(1);
				if (sene == 0)
				{
					select++;
					if (select > 2)
					{
						select = 0;
					}
				}
			}
			// The one-frame state 5 starts the fade-out, which moves to state 2 once feedOut
			// returns false.
			if (sene == 5)
			{
				sene = 1;
				on_Out = true;
			}
			if (sene == 2)
			{
				sn.nextSene = sn.MAP;
				return;
			}
			if (PixelDraw.drawSkip())
			{
				return;
			}
			tDd.setColor(g, 0, 0, 0);
			tDd.fillRect(g, 0, 0, 240, 240);
			for (int i = 0; i < 3; i++)
			{
				if (gD.saveAlive[i] == 1)
				{
					tDd.drawImage(g, window, 0, 30 + i * 59);
					// Each slot panel sits 59 pixels below the previous one, starting at y 30, so
					// slot 2 starts at y 148.
					tDd.drawStringHuti(g, string.Empty + (i + 1), 60, 47 + i * 59);
					tDd.drawStringHuti(g, gD.saveE_mapName[i], 24, 64 + i * 59);
					tDd.drawStringNum(g, gD.saveE_hour[i], 2, 25, 80 + i * 59);
					tDd.drawStringHuti(g, ":", 37, 80 + i * 59);
					tDd.drawStringNum(g, gD.saveE_minute[i], 2, 43, 80 + i * 59);
					tDd.drawStringNum(g, gD.saveE_gold[i], 8, 92, 80 + i * 59);
					tDd.drawImage(g, gD.img[2], 77, 37 + i * 59);
					tDd.drawStringNum(g, gD.saveE_score[i], 8, 93, 48 + i * 59);
					for (int j = 0; j < 4; j++)
					{
						tDd.drawImage(g, windowFace, 148 + 21 * j, 34 + i * 59, 0 + 20 * gD.saveE_chara[i][j], 0, 20, 50);
					}
				}
				else
				{
					tDd.drawImage(g, windowNo, 0, 30 + i * 59);
				}
			}
			int cursorFrame = 0;
			// The cursor switches frame and bobs 2 pixels every 4 counts of fC, which wraps after
			// 1000.
			if (fC % 8 < 4)
			{
				cursorFrame = 1;
			}
			int cursorDy = 0;
			if (fC % 8 < 4)
			{
				cursorDy = 2;
			}
			tDd.drawImage(g, gD.img[0], 220, 65 + select * 59 + cursorDy, 0 + cursorFrame * 13, 0, 13, 16);
			if (notice_saveDelete)
			{
				tDd.drawImage(g, gD.img[3], (240 - gD.img[3].getWidth()) / 2, (240 - gD.img[3].getHeight()) / 2);
				tDd.drawStringHuti(g, "削除してもよろしいですか？", 10, 130);
			}
			if (notice_save)
			{
				tDd.drawImage(g, gD.img[3], (240 - gD.img[3].getWidth()) / 2, (240 - gD.img[3].getHeight()) / 2);
				tDd.drawStringHuti(g, "前の旅の記録は消えてしまいます！", 10, 130);
			}
			if (on_Out)
			{
				if (!tDef.feedOut(g, 0, 0, 0, 240, 240, 40))
				{
					on_Out = false;
					on_Black = true;
					sene = 2;
				}
			}
			if (on_Black)
			{
				tDd.setColor(g, 0, 0, 0);
				tDd.fillRect(g, 0, 0, 240, 240);
			}
			cVD.draw();
			tDd.unlock(g);
			tCw.sleepWait(0);
			fC++;
			if (fC > 1000)
			{
				fC = 0;
			}
		}
		finally
		{
			// The finally runs on every exit, including the early returns, so the slot images are
			// disposed once another scene has been chosen.
			if (sn.nextSene != sn.LOAD)
			{
				windowFace.dispose();
				window.dispose();
				windowNo.dispose();
				MyWork.gcStatic();
			}
		}
	}
}
