/*
 * Each frame this class draws a 17×17-tile window of the map centred on mD.focus, and it moves the
 * view, the characters and the events in single-tile steps. all() draws every layer in order. On
 * the layer numbered mD.eventLayer it draws events and characters instead of tiles, then adds
 * clouds and speech balloons. A player step starts with mapScrollStart or mapScrollStartCamera.
 * mapScroll is then called once per frame until it returns true, when uploadFocus commits the new
 * tile and clears the pixel offsets. The event checks find a live event by its tile and trigger
 * type, store its id in gD.putEventID and return eventdata[i][5]. Animation counters wrap to 0
 * after 1000.
 */
using System;
using UnityEngine;

public class MapDraw
{
	private tips_Doja35_draw tDd = new tips_Doja35_draw();

	private tips_CLDC1_work tCw = new tips_CLDC1_work();

	private MapData mD;

	private GameData gD;

	private EventData eD;

	public Graphics g;

	/// <summary>
	/// Pixel offset of the whole view within the current step. uploadFocus puts it back to 0 when a
	/// step finishes.
	/// </summary>
	public float scrollX;

	public float scrollY;

	/// <summary>
	/// Step direction used as an index into the dx/dy tables: 0 is +y, 1 is -x, 2 is -y and 3 is
	/// +x.
	/// </summary>
	public int scrollMuki;

	/// <summary>
	/// The two cloud positions start 240 px apart and each wraps from -240 back to 240.
	/// </summary>
	public int kumo1X;

	public int kumo2X = 240;

	/// <summary>
	/// Set by eventWalk when a trigger-2 event walks into a character. It holds that event's
	/// eventdata[i][5] value.
	/// </summary>
	public int eventTouch = -1;

	public Image img_hukidashi;

	/// <summary>
	/// Pixels moved per frame increment. With 16-px tiles, a step completes after 4 increments,
	/// because |scroll| reaches 16, which is at least tipY - 1.
	/// </summary>
	public int mapScrollSpeed = 4;

	public int anime = 15;

	public int anime_pChara = 4;

	public int shift = 3;

	/// <summary>
	/// True while at least one balloon slot was active on the last pass. drawHukidashiAll returns
	/// at once when it is false.
	/// </summary>
	public bool on_hukidashi;

	/// <summary>
	/// True from mapScrollStart until the step finishes. While it is false for more than 2 eventt
	/// calls, characters show walk frame 1.
	/// </summary>
	public bool pCharaWalk_now;

	public int pCharaWalk_now_count;

	public int[] one_animeTable;

	public int one_animeIndex;

	public int one_count;

	public int[] event_animeTable;

	public int event_animeIndex;

	public int event_count;

	public int kumo_count;

	/// <summary>
	/// Lift in pixels, subtracted from sprite y. Index 0 is also used when no jump is running, so
	/// sprites rest 10 px up (plus shift). A jump rises to 20 px and comes back down.
	/// </summary>
	public int[] jumpTable = new int[5]
	{
		10,
		15,
		20,
		15,
		10
	};

	/// <summary>
	/// One row per character: [0] is the jump-active flag and [1] is the step index into jumpTable.
	/// </summary>
	public int[][] pChaJump = Etc.newInt(4, 2);

	public static int eventMax = 100;

	/// <summary>
	/// Same layout as pChaJump, but indexed by event slot rather than by event id.
	/// </summary>
	public int[][] ChaJump = Etc.newInt(eventMax, 2);

	/// <summary>
	/// Balloon slots of 7 ints: [0] image row, [1] active flag, [2] frame 0–3, [3] age in ticks,
	/// [4] target slot, [5] 0 for a character or 1 for an event, [6] the target's screen y, used to
	/// keep slots sorted.
	/// </summary>
	public int[][] hukidashi2 = Etc.newInt(100, 7);

	/// <summary>
	/// Per character: [0] is the blink-active flag and [1] is the blink counter. blinkkE has the
	/// same layout per event slot.
	/// </summary>
	public int[][] blinkk = Etc.newInt(4, 2);

	public int[][] blinkkE = Etc.newInt(eventMax, 2);

	private int minitalk_c;

	private int minitalk_anime;

	public MapDraw(GameData d, MapData m, Graphics gr)
	{
		mD = m;
		g = gr;
		gD = d;
		eD = gD.eD;
		img_hukidashi = tDd.load_image("Image/event/hukidashi.gif");
	}

	public void reset()
	{
		Etc.clearInt(pChaJump);
		Etc.clearInt(ChaJump);
		Etc.clearInt(hukidashi2);
		Etc.clearInt(blinkk);
		Etc.clearInt(blinkkE);
		mD.chara_visible = true;
		mD.chara_workHit = true;
		on_hukidashi = false;
	}

	/// <summary>
	/// In the 17×17 loop, tileX and tileY start 8 tiles before the focus. Tiles are drawn from -16
	/// px, so one tile of margin stays on screen while scrollX/scrollY shift the view.
	/// </summary>
	public void one(int layer)
	{
		// Tile ids of 100 or more are animated: their source rectangle moves down
		// one_animeTable[one_animeIndex] tile rows.
		one_animeTable = tCw.table_anime(mD.tipAnime);
		if (one_count % anime == 0)
		{
			one_animeIndex++;
		}
		if (one_animeIndex == one_animeTable.Length)
		{
			one_animeIndex = 0;
		}
		int tileY = mD.focus[1] - 8;
		for (int i = 0; i < 17; i++)
		{
			int tileX = mD.focus[0] - 8;
			for (int j = 0; j < 17; j++)
			{
				// Outside the map, layer 0 is filled with mD.fillTipID and the other layers draw
				// nothing.
				if (tileX < 0 || tileX >= mD.mapX || tileY < 0 || tileY >= mD.mapY)
				{
					if (layer != 0)
					{
						tileX++;
						continue;
					}
					int tipId = mD.fillTipID;
					if (tipId >= 100)
					{
						tDd.drawImage(g, mD.img_map[layer], (int)(-16 + j * mD.tipX + scrollX), (int)(-16 + i * mD.tipY + scrollY), 0 + mD.getTipSetPosX(tipId), mD.getTipSetPosY(tipId) + one_animeTable[one_animeIndex] * mD.tipY, mD.tipX, mD.tipY);
					}
					else
					{
						tDd.drawImage(g, mD.img_map[layer], (int)(-16 + j * mD.tipX + scrollX), (int)(-16 + i * mD.tipY + scrollY), 0 + mD.getTipSetPosX(tipId), mD.getTipSetPosY(tipId), mD.tipX, mD.tipY);
					}
				}
				else
				{
					int tipId = mD.map[layer][tileX][tileY];
					if (tipId >= 100)
					{
						tDd.drawImage(g, mD.img_map[layer], (int)(-16 + j * mD.tipX + scrollX), (int)(-16 + i * mD.tipY + scrollY), 0 + mD.getTipSetPosX(tipId), mD.getTipSetPosY(tipId) + one_animeTable[one_animeIndex] * mD.tipY, mD.tipX, mD.tipY);
					}
					else
					{
						tDd.drawImage(g, mD.img_map[layer], (int)(-16 + j * mD.tipX + scrollX), (int)(-16 + i * mD.tipY + scrollY), 0 + mD.getTipSetPosX(tipId), mD.getTipSetPosY(tipId), mD.tipX, mD.tipY);
					}
				}
				tileX++;
			}
			tileY++;
		}
		one_count += Etc.getFrameIncrement();
		if (one_count > 1000)
		{
			one_count = 0;
		}
	}

	public void all()
	{
		// The draw order sets the overlap: layers below eventLayer go under the sprites and later
		// layers go over them. Clouds and balloons come last, so balloons use the charaOp/eventOp
		// values stored this frame.
		for (int i = 0; i < mD.mapLayer; i++)
		{
			if (i == mD.eventLayer)
			{
				eventt();
			}
			else
			{
				one(i);
			}
		}
		kumo();
		drawHukidashiAll();
	}

	public void eventt()
	{
		event_animeTable = tCw.table_anime(mD.eventYoko);
		if (event_count % anime_pChara == 0)
		{
			event_animeIndex++;
		}
		if (event_animeIndex == event_animeTable.Length)
		{
			event_animeIndex = 0;
		}
		// Characters share one walk frame from this table. Each event keeps its own index in
		// mD.eventAnime_index.
		int walkFrame = event_animeTable[event_animeIndex];
		if (pCharaWalk_now)
		{
			pCharaWalk_now_count = 0;
		}
		else if (++pCharaWalk_now_count > 2)
		{
			walkFrame = 1;
		}
		for (int i = 0; i < MapData.charaNum; i++)
		{
			// Jump steps advance only on even event_count ticks, so a 5-step jump lasts about 10
			// calls before the flag and step reset.
			if (pChaJump[i][0] == 1)
			{
				if (event_count % 2 == 0)
				{
					pChaJump[i][1] += Etc.getFrameIncrement();
				}
				if (pChaJump[i][1] >= jumpTable.Length)
				{
					pChaJump[i][0] = 0;
					pChaJump[i][1] = 0;
				}
			}
		}
		for (int j = 0; j < mD.eventNum; j++)
		{
			if (ChaJump[j][0] != 1)
			{
				continue;
			}
			if (event_count % 2 == 0)
			{
				ChaJump[j][1] += Etc.getFrameIncrement();
			}
			if (ChaJump[j][1] >= jumpTable.Length)
			{
				ChaJump[j][0] = 0;
				ChaJump[j][1] = 0;
			}
		}
		int tileY = mD.focus[1] - 8;
		for (int k = 0; k < 17; k++)
		{
			int tileX = mD.focus[0] - 8;
			for (int l = 0; l < 17; l++)
			{
				// Only the first drawable event on a tile is drawn (see the break below). Entries
				// whose fields 0–2 are all zero are skipped.
				for (int m = 0; m < mD.eventNum; m++)
				{
					if (eD.eventAlive[mD.eventdata[m][7]] == 0 && mD.eventdata[m][3] == tileX && mD.eventdata[m][4] == tileY && (mD.eventdata[m][0] != 0 || mD.eventdata[m][1] != 0 || mD.eventdata[m][2] != 0))
					{
						bool visible = true;
						// Blinking hides the sprite whenever the counter is even, and the blink
						// ends once the counter passes 20.
						if (blinkkE[m][0] == 1)
						{
							blinkkE[m][1] += Etc.getFrameIncrement();
							if (blinkkE[m][1] % 2 == 0)
							{
								visible = false;
							}
							if (blinkkE[m][1] > 20)
							{
								blinkkE[m][0] = 0;
								blinkkE[m][1] = 0;
							}
						}
						if (!visible)
						{
							continue;
						}
						// eventdata[m][12] + 1 is the animation period in ticks: 0 advances every
						// tick and 3 advances every fourth tick.
						if (event_count % (mD.eventdata[m][12] + 1) == 0)
						{
							mD.eventAnime_index[m]++;
						}
						if (mD.eventAnime_index[m] == event_animeTable.Length)
						{
							mD.eventAnime_index[m] = 0;
						}
						// Sprites wider than a tile are centred on it. For example, eventTipX 24
						// with tipX 16 moves the sprite 4 px left. The stored positions are also
						// used for balloon placement.
						mD.eventOp[m][0] = (int)(-16 + l * mD.tipX - (mD.eventTipX - mD.tipX) / 2 + scrollX + mD.eventScroll[m][0] + mD.event_walk[m][1]);
						mD.eventOp[m][1] = (int)(-16 + k * mD.tipY + scrollY + mD.eventScroll[m][1] + mD.event_walk[m][2] - shift - jumpTable[ChaJump[m][1]]);
						// When eventdata[m][11] is 1 the event cycles through the animation table.
						// Otherwise it shows the fixed column eventdata[m][1].
						if (mD.eventdata[m][11] == 1)
						{
							if (mD.eventdata[m][2] < 3)
							{
								tDd.drawImage(g, mD.event_img[m], mD.eventOp[m][0], mD.eventOp[m][1], 0 + event_animeTable[mD.eventAnime_index[m]] * mD.eventTipX, 0 + mD.eventdata[m][2] * mD.eventTipY, mD.eventTipX, mD.eventTipY);
							}
							else
							{
								g.setFlipMode(Graphics.FLIP_HORIZONTAL);
								tDd.drawImage(g, mD.event_img[m], mD.eventOp[m][0], mD.eventOp[m][1], 0 + event_animeTable[mD.eventAnime_index[m]] * mD.eventTipX, 0 + mD.eventTipY, mD.eventTipX, mD.eventTipY);
								g.setFlipMode(Graphics.FLIP_NONE);
							}
						}
						else if (mD.eventdata[m][2] < 3)
						{
							tDd.drawImage(g, mD.event_img[m], mD.eventOp[m][0], mD.eventOp[m][1], 0 + mD.eventdata[m][1] * mD.eventTipX, 0 + mD.eventdata[m][2] * mD.eventTipY, mD.eventTipX, mD.eventTipY);
						}
						else
						{
							g.setFlipMode(Graphics.FLIP_HORIZONTAL);
							tDd.drawImage(g, mD.event_img[m], mD.eventOp[m][0], mD.eventOp[m][1], 0 + mD.eventdata[m][1] * mD.eventTipX, 0 + mD.eventTipY, mD.eventTipX, mD.eventTipY);
							g.setFlipMode(Graphics.FLIP_NONE);
						}
						break;
					}
				}
				if (mD.chara_visible)
				{
					// When several characters share a tile, only the lowest-index one that is not
					// hidden this frame is drawn.
					for (int n = 0; n < MapData.charaNum; n++)
					{
						if (mD.chara[n][0] != tileX || mD.chara[n][1] != tileY)
						{
							continue;
						}
						bool charaVisible = true;
						if (blinkk[n][0] == 1)
						{
							blinkk[n][1]++;
							if (blinkk[n][1] % 2 == 0)
							{
								charaVisible = false;
							}
							if (blinkk[n][1] > 20)
							{
								blinkk[n][0] = 0;
								blinkk[n][1] = 0;
							}
						}
						if (charaVisible)
						{
							mD.charaOp[n][0] = (int)(-16 + l * mD.tipX - (mD.eventTipX - mD.tipX) / 2 + scrollX + mD.chara[n][3]);
							mD.charaOp[n][1] = (int)(-16 + k * mD.tipY + scrollY + mD.chara[n][4] - shift - jumpTable[pChaJump[n][1]]);
							if (mD.chara[n][2] < 3)
							{
								tDd.drawImage(g, mD.chara_img[n], mD.charaOp[n][0], mD.charaOp[n][1], 0 + walkFrame * mD.eventTipX, 0 + mD.eventTipY * mD.chara[n][2], mD.eventTipX, mD.eventTipY);
							}
							else
							{
								g.setFlipMode(Graphics.FLIP_HORIZONTAL);
								tDd.drawImage(g, mD.chara_img[n], mD.charaOp[n][0], mD.charaOp[n][1], 0 + walkFrame * mD.eventTipX, 0 + mD.eventTipY * 1, mD.eventTipX, mD.eventTipY);
								g.setFlipMode(Graphics.FLIP_NONE);
							}
							break;
						}
					}
				}
				tileX++;
			}
			tileY++;
		}
		event_count++;
		if (event_count > 1000)
		{
			event_count = 0;
		}
	}

	public void kumo()
	{
		// Clouds are off while mD.kumo is negative. The two images move left one frame increment
		// every 4 ticks.
		if (mD.kumo >= 0)
		{
			tDd.drawImage(g, mD.img_kumo, kumo1X, 0);
			tDd.drawImage(g, mD.img_kumo, kumo2X, 0);
			if (kumo_count % 4 == 0)
			{
				kumo1X -= Etc.getFrameIncrement();
				kumo2X -= Etc.getFrameIncrement();
			}
			if (kumo1X <= -240)
			{
				kumo1X = 240;
			}
			if (kumo2X <= -240)
			{
				kumo2X = 240;
			}
			kumo_count++;
			if (kumo_count > 1000)
			{
				kumo_count = 0;
			}
		}
	}

	public void drawHukidashiAll()
	{
		if (!on_hukidashi)
		{
			return;
		}
		// The flag is set again only if some slot is still active, so later frames skip this
		// method once every balloon has expired.
		on_hukidashi = false;
		for (int i = 0; i < hukidashi2.Length; i++)
		{
			if (hukidashi2[i][1] != 1)
			{
				continue;
			}
			on_hukidashi = true;
			int target = hukidashi2[i][4];
			int drawX = 0;
			int drawY = 0;
			if (hukidashi2[i][5] == 0)
			{
				drawX = mD.charaOp[target][0];
				drawY = mD.charaOp[target][1];
			}
			else
			{
				drawX = mD.eventOp[target][0];
				drawY = mD.eventOp[target][1];
			}
			// The balloon sits 1 px right of and 15 px above the target's last drawn position.
			drawX++;
			drawY -= 15;
			// The frame advances every 6 ticks across 4 frames, so a 48-tick lifetime plays the
			// cycle twice before the slot is cleared.
			if (hukidashi2[i][3] % 6 == 0)
			{
				hukidashi2[i][2]++;
			}
			if (hukidashi2[i][2] == 4)
			{
				hukidashi2[i][2] = 0;
			}
			tDd.drawImage(g, img_hukidashi, drawX, drawY, 0 + 22 * hukidashi2[i][2], 0 + 21 * hukidashi2[i][0], 22, 21);
			hukidashi2[i][3]++;
			if (hukidashi2[i][3] >= 48)
			{
				hukidashi2[i][3] = 0;
				hukidashi2[i][1] = 0;
				hukidashi2[i][2] = 0;
				hukidashi2[i][4] = 0;
				hukidashi2[i][5] = 0;
				hukidashi2[i][0] = 0;
			}
		}
	}

	public void blink(int id)
	{
		blinkk[id][0] = 1;
		blinkk[id][1] = 0;
	}

	public void blinkE(int id)
	{
		// Event ids are mapped to slots. The result is -1 when no slot has that id in field 7.
		id = getIndex(id);
		blinkkE[id][0] = 1;
		blinkkE[id][1] = 0;
	}

	public void Hukidashi(int id, int index)
	{
		on_hukidashi = true;
		int[] x = new int[7]
		{
			index,
			1,
			0,
			0,
			id,
			0,
			mD.charaOp[id][1]
		};
		setHukidashi(x);
	}

	public void HukidashiE(int id, int index)
	{
		on_hukidashi = true;
		id = getIndex(id);
		int[] x = new int[7]
		{
			index,
			1,
			0,
			0,
			id,
			1,
			mD.eventOp[id][1]
		};
		setHukidashi(x);
	}

	public void setHukidashi(int[] x)
	{
		// Compacting first puts all active slots in front. The new balloon then goes into the
		// first free slot or in front of the first slot with a larger y. Slots are drawn in array
		// order, so balloons lower on screen are drawn over higher ones.
		gcHukidashi();
		for (int i = 0; i < hukidashi2.Length; i++)
		{
			if (hukidashi2[i][6] > x[6] || hukidashi2[i][1] == 0)
			{
				if (i < hukidashi2.Length - 1)
				{
					// The slots from i onward are passed to tCw.arraycopy to make room at i.
					tCw.arraycopy(hukidashi2, i, hukidashi2, i + 1, hukidashi2.Length - i - 1);
				}
				hukidashi2[i] = x;
				break;
			}
		}
	}

	public void gcHukidashi()
	{
		int index = 0;
		int guard = 0;
		// A free slot takes the next slot's contents, and that next slot is cleared. The guard
		// ends the loop after hukidashi2.Length moves at the same index, which happens when every
		// later slot is already free.
		while (index < hukidashi2.Length - 1)
		{
			if (hukidashi2[index][1] == 0)
			{
				tCw.arraycopy(hukidashi2[index + 1], hukidashi2[index]);
				tCw.clear(hukidashi2[index + 1]);
				if (++guard > hukidashi2.Length)
				{
					break;
				}
			}
			else
			{
				index++;
				guard = 0;
			}
		}
	}

	public int getIndex(int id)
	{
		// Searches the whole eventdata array, not just the first mD.eventNum entries.
		for (int i = 0; i < mD.eventdata.Length; i++)
		{
			if (mD.eventdata[i][7] == id)
			{
				return i;
			}
		}
		return -1;
	}

	public void pJump(int x)
	{
		pChaJump[x][0] = 1;
		pChaJump[x][1] = 0;
	}

	public void eJump(int x)
	{
		// Maps event id x to its slot. When no slot matches, x is used directly as a slot index.
		for (int i = 0; i < mD.eventNum; i++)
		{
			if (mD.eventdata[i][7] == x)
			{
				x = i;
				break;
			}
		}
		ChaJump[x][0] = 1;
		ChaJump[x][1] = 0;
	}

	public void eventWalkStart()
	{
		for (int i = 0; i < mD.eventNum; i++)
		{
			// Only live, idle events with a positive mode in field 13 are considered. Mode 1 may
			// start a step in a random direction, decided by tCw.kakuritu(5). Modes 2 and 3 do
			// nothing.
			if (eD.eventAlive[mD.eventdata[i][7]] != 0 || mD.eventdata[i][13] <= 0 || mD.event_walk[i][0] != 0)
			{
				continue;
			}
			switch (mD.eventdata[i][13])
			{
			case 1:
				if (tCw.kakuritu(5))
				{
					mD.event_walk[i][0] = 1;
					mD.eventdata[i][2] = tCw.randNum(4);
				}
				break;
			case 2:
				break;
			case 3:
				break;
			}
		}
	}

	public void eventWalkStart(int x, int muki)
	{
		for (int i = 0; i < mD.eventNum; i++)
		{
			if (mD.eventdata[i][7] == x)
			{
				x = i;
				break;
			}
		}
		mD.event_walk[x][0] = 1;
		mD.eventdata[x][2] = muki;
	}

	public void eventWalk()
	{
		for (int i = 0; i < mD.eventNum; i++)
		{
			if (eD.eventAlive[mD.eventdata[i][7]] != 0 || mD.event_walk[i][0] != 1)
			{
				continue;
			}
			// The path is rechecked every tick from the event's current tile. The offset grows by
			// (eventdata[i][14] + 1) px per increment; for example, a value of 1 gives 2 px, so a
			// 16-px step takes 8 increments.
			if (passCheck(mD.eventdata[i][3], mD.eventdata[i][4], mD.eventdata[i][2], player: false))
			{
				mD.event_walk[i][1] += tCw.tableMukiX(mD.eventdata[i][2]) * (mD.eventdata[i][14] + 1) * Etc.getFrameIncrement();
				mD.event_walk[i][2] += tCw.tableMukiY(mD.eventdata[i][2]) * (mD.eventdata[i][14] + 1) * Etc.getFrameIncrement();
				// Once the offset covers a whole tile, it is cleared and the event's tile moves
				// one step in its direction.
				if (Mathf.Abs(mD.event_walk[i][1]) >= mD.tipX || Mathf.Abs(mD.event_walk[i][2]) >= mD.tipY)
				{
					mD.event_walk[i][1] = 0;
					mD.event_walk[i][2] = 0;
					mD.event_walk[i][0] = 0;
					mD.eventdata[i][3] = toX(mD.eventdata[i][3], mD.eventdata[i][2]);
					mD.eventdata[i][4] = toY(mD.eventdata[i][4], mD.eventdata[i][2]);
				}
				continue;
			}
			mD.event_walk[i][0] = 0;
			// The event stops when blocked. If it has trigger type 2 and a character stands on the
			// target tile, the event is published through gD.putEventID and eventTouch.
			if (mD.eventdata[i][8] == 2 && !passCheckP(toX(mD.eventdata[i][3], mD.eventdata[i][2]), toY(mD.eventdata[i][4], mD.eventdata[i][2])))
			{
				gD.putEventID = mD.eventdata[i][7];
				eventTouch = mD.eventdata[i][5];
			}
		}
	}

	public int toX(int x, int muki)
	{
		return x + tCw.tableMukiX(muki);
	}

	public int toY(int y, int muki)
	{
		return y + tCw.tableMukiY(muki);
	}

	public bool mapScrollStart(int muki)
	{
		// The leader turns to face muki even when the step is refused. When mD.chara_workHit is
		// false, collision is skipped.
		mD.chara[0][2] = muki;
		mD.mapMove = 0;
		if (!mD.chara_workHit || passCheck(mD.chara[0][0], mD.chara[0][1], muki, player: true))
		{
			scrollMuki = muki;
			pCharaWalk_now = true;
			return true;
		}
		return false;
	}

	public bool mapScrollStartCamera(int muki)
	{
		// mapMove 1 moves only the view. There is no collision test, and uploadFocus leaves the
		// characters where they are.
		mD.mapMove = 1;
		scrollMuki = muki;
		return true;
	}

	public void cameraReset()
	{
		mD.focus[0] = mD.chara[0][0];
		mD.focus[1] = mD.chara[0][1];
	}

	public bool checkCamera()
	{
		if (mD.focus[0] == mD.chara[0][0] && mD.focus[1] == mD.chara[0][1])
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the direction that moves the focus toward the leader, settling x before y. For
	/// example, focus x 10 and leader x 7 give 1 (-x). The result is -1 when they match.
	/// </summary>
	public int cameraToPlayer()
	{
		if (mD.focus[0] != mD.chara[0][0])
		{
			if (mD.focus[0] > mD.chara[0][0])
			{
				return 1;
			}
			return 3;
		}
		if (mD.focus[1] != mD.chara[0][1])
		{
			if (mD.focus[1] > mD.chara[0][1])
			{
				return 2;
			}
			return 0;
		}
		return -1;
	}

	public bool passCheck(int x, int y, int muki, bool player)
	{
		int[] dx = new int[4]
		{
			0,
			-1,
			0,
			1
		};
		int[] dy = new int[4]
		{
			1,
			0,
			-1,
			0
		};
		int nextX = x + dx[muki];
		int nextY = y + dy[muki];
		// Targets outside the map are blocked. Inside it, a tile blocks if its passability table
		// on any layer holds 1.
		if (nextX >= 0 && nextX < mD.mapX && nextY >= 0 && nextY < mD.mapY)
		{
			for (int i = 0; i < mD.mapT.Length; i++)
			{
				int tipId = mD.map[i][nextX][nextY];
				// The tile id is split into a column and a row of the tile sheet. For example,
				// with tipXline 8, id 19 looks up [3][2].
				if (mD.mapT[i][tipId % mD.tipXline][tipId / mD.tipXline] == 1)
				{
					return false;
				}
			}
			if (!passCheckE(nextX, nextY))
			{
				return false;
			}
			// Characters block events but not the player, who is character 0.
			if (!player && !passCheckP(nextX, nextY))
			{
				return false;
			}
			return true;
		}
		return false;
	}

	public bool passCheckE(int x, int y)
	{
		for (int i = 0; i < mD.eventNum; i++)
		{
			// The first live event on the tile decides: field 9 set to 0 blocks, while 1 or 2 let
			// movement through. Any other value keeps searching.
			if (eD.eventAlive[mD.eventdata[i][7]] == 0 && x == mD.eventdata[i][3] && y == mD.eventdata[i][4])
			{
				if (mD.eventdata[i][9] == 0)
				{
					return false;
				}
				if (mD.eventdata[i][9] == 1)
				{
					return true;
				}
				if (mD.eventdata[i][9] == 2)
				{
					return true;
				}
			}
		}
		return true;
	}

	public bool passCheckP(int x, int y)
	{
		for (int i = 0; i < MapData.charaNum; i++)
		{
			if (x == mD.chara[i][0] && y == mD.chara[i][1])
			{
				return false;
			}
		}
		return true;
	}

	public bool mapScroll()
	{
		switch (scrollMuki)
		{
		case 0:
			if (scrollDown())
			{
				uploadFocus();
				pCharaWalk_now = false;
				return true;
			}
			break;
		case 1:
			if (scrollLeft())
			{
				uploadFocus();
				pCharaWalk_now = false;
				return true;
			}
			break;
		case 2:
			if (scrollUp())
			{
				uploadFocus();
				pCharaWalk_now = false;
				return true;
			}
			break;
		case 3:
			if (scrollRight())
			{
				uploadFocus();
				pCharaWalk_now = false;
				return true;
			}
			break;
		}
		// On the tick when the step completes, charaScroll is not called. uploadFocus clears the
		// character offsets instead.
		if (mD.mapMove == 0)
		{
			charaScroll();
		}
		return false;
	}

	public void charaScroll()
	{
		int[] speedX = new int[4]
		{
			0,
			-mapScrollSpeed,
			0,
			mapScrollSpeed
		};
		int[] speedY = new int[4]
		{
			mapScrollSpeed,
			0,
			-mapScrollSpeed,
			0
		};
		// Each character slides in its own facing direction, so followers trace the leader's path.
		// The offset is clamped to ±16 while keeping its sign; for example, -20 becomes -16.
		for (int i = 0; i < MapData.charaNum; i++)
		{
			mD.chara[i][3] += speedX[mD.chara[i][2]] * Etc.getFrameIncrement();
			mD.chara[i][4] += speedY[mD.chara[i][2]] * Etc.getFrameIncrement();
			if (Math.Abs(mD.chara[i][3]) > 16)
			{
				mD.chara[i][3] = 16 * (mD.chara[i][3] / Math.Abs(mD.chara[i][3]));
			}
			if (Math.Abs(mD.chara[i][4]) > 16)
			{
				mD.chara[i][4] = 16 * (mD.chara[i][4] / Math.Abs(mD.chara[i][4]));
			}
		}
	}

	public void uploadFocus()
	{
		int[] dx = new int[4]
		{
			0,
			-1,
			0,
			1
		};
		int[] dy = new int[4]
		{
			1,
			0,
			-1,
			0
		};
		mD.focus[0] += dx[scrollMuki];
		mD.focus[1] += dy[scrollMuki];
		if (mD.mapMove == 0)
		{
			// Working from the back, each follower takes the tile and direction of the character
			// ahead of it, and then the leader moves.
			for (int n = MapData.charaNum - 1; n > 0; n--)
			{
				mD.chara[n][0] = mD.chara[n - 1][0];
				mD.chara[n][1] = mD.chara[n - 1][1];
				mD.chara[n][2] = mD.chara[n - 1][2];
			}
			mD.chara[0][0] += dx[scrollMuki];
			mD.chara[0][1] += dy[scrollMuki];
		}
		scrollX = 0f;
		scrollY = 0f;
		for (int i = 0; i < mD.chara.Length; i++)
		{
			mD.chara[i][3] = 0;
			mD.chara[i][4] = 0;
		}
	}

	/// <summary>
	/// The map moves opposite to the walk. Stepping +y moves the view up, so scrollY goes negative.
	/// </summary>
	public bool scrollDown()
	{
		scrollY -= mapScrollSpeed * Etc.getFrameIncrement();
		if (Mathf.Abs(scrollY) >= mD.tipY - 1)
		{
			return true;
		}
		return false;
	}

	public bool scrollLeft()
	{
		scrollX += mapScrollSpeed * Etc.getFrameIncrement();
		if (Mathf.Abs(scrollX) >= mD.tipX - 1)
		{
			return true;
		}
		return false;
	}

	public bool scrollUp()
	{
		scrollY += mapScrollSpeed * Etc.getFrameIncrement();
		if (Mathf.Abs(scrollY) >= mD.tipY - 1)
		{
			return true;
		}
		return false;
	}

	public bool scrollRight()
	{
		scrollX -= mapScrollSpeed * Etc.getFrameIncrement();
		if (Mathf.Abs(scrollX) >= mD.tipX - 1)
		{
			return true;
		}
		return false;
	}

	public int eventCheck()
	{
		int result = eventCheckFront();
		if (result > -1)
		{
			return result;
		}
		return eventCheckUnder();
	}

	public int eventCheckFront()
	{
		int result = -1;
		// Looks at the tile the leader faces. Only the first live event there counts; if its
		// trigger type is not 0, the search stops with -1.
		int frontX = toX(mD.chara[0][0], mD.chara[0][2]);
		int frontY = toY(mD.chara[0][1], mD.chara[0][2]);
		if (frontX >= 0 && frontX < mD.mapX && frontY >= 0 && frontY < mD.mapY)
		{
			for (int i = 0; i < mD.eventNum; i++)
			{
				if (eD.eventAlive[mD.eventdata[i][7]] == 0 && mD.eventdata[i][3] == frontX && mD.eventdata[i][4] == frontY)
				{
					if (mD.eventdata[i][8] == 0)
					{
						int[] reverse = new int[4]
						{
							2,
							3,
							0,
							1
						};
						// If field 10 is 1, the event turns to face the leader. The table pairs 0
						// with 2 and 1 with 3.
						if (mD.eventdata[i][10] == 1)
						{
							mD.eventdata[i][2] = reverse[mD.chara[0][2]];
						}
						gD.putEventID = mD.eventdata[i][7];
						return mD.eventdata[i][5];
					}
					break;
				}
			}
		}
		return result;
	}

	public int eventCheckFront2()
	{
		int result = -1;
		int frontX = toX(mD.chara[0][0], mD.chara[0][2]);
		int frontY = toY(mD.chara[0][1], mD.chara[0][2]);
		if (frontX >= 0 && frontX < mD.mapX && frontY >= 0 && frontY < mD.mapY)
		{
			for (int i = 0; i < mD.eventNum; i++)
			{
				if (eD.eventAlive[mD.eventdata[i][7]] == 0 && mD.eventdata[i][3] == frontX && mD.eventdata[i][4] == frontY)
				{
					// Same search as eventCheckFront, but for trigger type 2 and without turning
					// the event.
					if (mD.eventdata[i][8] == 2)
					{
						gD.putEventID = mD.eventdata[i][7];
						return mD.eventdata[i][5];
					}
					break;
				}
			}
		}
		return result;
	}

	public int eventCheckUnder()
	{
		int result = -1;
		int x = mD.chara[0][0];
		int y = mD.chara[0][1];
		for (int i = 0; i < mD.eventNum; i++)
		{
			// Checks the leader's own tile for trigger type 0. eventCheckUnder2 does the same for
			// type 1.
			if (eD.eventAlive[mD.eventdata[i][7]] == 0 && mD.eventdata[i][3] == x && mD.eventdata[i][4] == y)
			{
				if (mD.eventdata[i][8] == 0)
				{
					gD.putEventID = mD.eventdata[i][7];
					return mD.eventdata[i][5];
				}
				break;
			}
		}
		return result;
	}

	public int eventCheckUnder2()
	{
		int result = -1;
		int x = mD.chara[0][0];
		int y = mD.chara[0][1];
		for (int i = 0; i < mD.eventNum; i++)
		{
			if (eD.eventAlive[mD.eventdata[i][7]] == 0 && mD.eventdata[i][3] == x && mD.eventdata[i][4] == y)
			{
				if (mD.eventdata[i][8] == 1)
				{
					gD.putEventID = mD.eventdata[i][7];
					return mD.eventdata[i][5];
				}
				break;
			}
		}
		return result;
	}

	public int eventCheckAuto()
	{
		for (int i = 0; i < mD.eventNum; i++)
		{
			// Returns the first live event with trigger type 3, whatever its position.
			if (eD.eventAlive[mD.eventdata[i][7]] == 0 && mD.eventdata[i][8] == 3)
			{
				gD.putEventID = mD.eventdata[i][7];
				return mD.eventdata[i][5];
			}
		}
		return -1;
	}

	public void minitalk()
	{
		// A 44×17 cell is drawn at a fixed point, stepping through 4 rows of mD.img[0], one every
		// 10 calls.
		tDd.drawImage(g, mD.img[0], 194, 222, 0, 0 + 17 * minitalk_anime, 44, 17);
		if (minitalk_c % 10 == 0)
		{
			minitalk_anime++;
			if (minitalk_anime == 4)
			{
				minitalk_anime = 0;
			}
		}
		if (++minitalk_c > 999)
		{
			minitalk_c = 0;
		}
	}
}
