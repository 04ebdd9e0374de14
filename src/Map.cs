/*
 * Runs the field-map scene: init prepares it on entry and exe is called once per frame to read
 * keys, scroll the map, run events, roll random encounters and draw. The static step value sene
 * drives the flow: 0 is free walking, 1 to 4 step through an Event's commands, and 10 to 11 play
 * the battle-in wipe before switching to the battle scene. Event requests arrive as on_* flags on
 * eventt; exe consumes each flag by calling MapDraw or the effect helpers and then clears it. Most
 * of them release eventt.roop when done, which lets a waiting event move on to its next command.
 */
using UnityEngine;

public class Map : commonMain
{
	public GameData gD;

	public MapData mD;

	public ButtleData bD;

	public MapDraw mDr;

	/// <summary>
	/// Screen transition helper used for the event fade in and fade out and for the battle-in
	/// square wipe.
	/// </summary>
	public tips_Doja4_effect_InOut tDe = new tips_Doja4_effect_InOut();

	private commonBar cB;

	private Graphics g;

	/// <summary>
	/// A 240x240 offscreen image; g2 draws into it, and it is only used while the screen shake
	/// effect is running.
	/// </summary>
	public Image buffer;

	private Graphics g2;

	/// <summary>
	/// True from a successful mapScrollStart until mapScroll reports that the scroll has finished;
	/// while it is set, no new pad scroll can start.
	/// </summary>
	private bool on_scroll;

	/// <summary>
	/// count_buttleIn is the frame index passed to Out_random_square; draw_buttleIn stays true
	/// until that wipe returns 0.
	/// </summary>
	private bool draw_buttleIn;

	private int count_buttleIn;

	/// <summary>
	/// Set when a scroll completes; it lets a pending camera reset take its next step, and it is
	/// cleared at the end of each drawn frame.
	/// </summary>
	private bool walkComp;

	/// <summary>
	/// Last seen value of gD.saveOff, so the soft key label is only rewritten when that value
	/// changes.
	/// </summary>
	private bool saveOff;

	private Event eventt;

	public Map(Sene s, Data d, Graphics gr, Keys k, commonVolumeDraw2 cv, GameData gd)
		: base(s, d, gr, k, cv)
	{
		gD = gd;
		mD = gD.mD;
		bD = gD.bD;
		mDr = new MapDraw(gd, mD, gr);
		g = gr;
		cB = new commonBar(g, gD);
		buffer = Image.createImage(240, 240);
		g2 = buffer.getGraphics();
	}

	/// <summary>
	/// Static, so isMapSceneWait reports the step of whichever Map instance ran most recently.
	/// </summary>
	private static int sene;

	public static bool isMapSceneWait()
	{
		return sene == 0;
	}

	/// <summary>
	/// The later blocks can override the earlier ones: a warp or escape only moves the party, while
	/// a pending event also sets sene to 1 so it runs on the first exe.
	/// </summary>
	public void init()
	{
		tDw.setSoftLabel(data.mainFrame, "ﾒﾆｭｰ", "ｾｰﾌﾞ");
		cB.reset();
		sene = 0;
		on_scroll = false;
		draw_buttleIn = false;
		count_buttleIn = 0;
		walkComp = false;
		saveOff = false;
		// A fresh Event on every entry, so no message, shop or camera flag carries over from an
		// earlier visit to the map.
		eventt = new Event(g, gD, keys, data, so);
		// waapOn holds a flag in [0] followed by the map id and x and y passed to move. Setting
		// changeMap makes exe check auto events on its first frame, and the 20 minitalk slots are
		// emptied for the new map.
		if (gD.waapOn[0] == 1)
		{
			gD.waapOn[0] = 0;
			move(gD.waapOn[1], gD.waapOn[2], gD.waapOn[3]);
			gD.changeMap = true;
			for (int i = 0; i < 20; i++)
			{
				gD.minitalk[i] = 0;
			}
			gD.minitalkNum = 0;
		}
		if (gD.dassyutuOn)
		{
			gD.dassyutuOn = false;
			move(gD.dassyutu[1], gD.dassyutu[2], gD.dassyutu[3]);
			gD.dassyutu[0] = 0;
			gD.changeMap = true;
			for (int j = 0; j < 20; j++)
			{
				gD.minitalk[j] = 0;
			}
			gD.minitalkNum = 0;
		}
		if (gD.eventOn)
		{
			gD.eventOn = false;
			eventt.ActiveID = gD.eventID;
			sene = 1;
		}
		if (gD.buttleToEventOn)
		{
			gD.buttleToEventOn = false;
			eventt.ActiveID = gD.eventID;
			sene = 1;
		}
		// When sysbgmStop is set, the event's BGM keeps playing; an eventBgm of -1 means silence
		// instead of the map's own BGM.
		if (gD.sysbgmStop)
		{
			if (gD.eventBgm == -1)
			{
				so.BGMstop();
			}
			else
			{
				so.BGM(gD.eventBgm);
			}
		}
		else
		{
			so.BGM(mD.bgm);
		}
	}

	public void exe()
	{
		// The right soft key shows × while saving is blocked and the save label otherwise.
		if (saveOff != gD.saveOff)
		{
			saveOff = gD.saveOff;
			if (saveOff)
			{
				tDw.setSoftLabel(data.mainFrame, "ﾒﾆｭｰ", "×");
			}
			else
			{
				tDw.setSoftLabel(data.mainFrame, "ﾒﾆｭｰ", "ｾｰﾌﾞ");
			}
		}
		// Auto events only start while idle, and not while gD.eventOn is pending, so that the
		// pending event takes precedence.
		if (sene == 0 && !gD.eventOn && gD.changeMap)
		{
			gD.changeMap = false;
			eventt.ActiveID = mDr.eventCheckAuto();
			if (eventt.ActiveID > -1)
			{
				sene = 1;
			}
		}
		// eventt.keyGet means an event owns the keys. Because of the else-if, SOFT2 is not checked
		// in a frame where SOFT1 is pressed, even if SOFT1 was ignored.
		if (keys.SOFT1())
		{
			if (!eventt.keyGet && sene == 0)
			{
				so.SE(0);
				sn.nextSene = sn.MENU;
				return;
			}
		}
		else if (!eventt.keyGet && keys.SOFT2() && sene == 0 && !gD.saveOff)
		{
			so.SE(0);
			gD.LoadOrSave = 1;
			sn.nextSene = sn.LOAD;
			return;
		}
		// num1 opens the menu without returning, but everything else in exe is inside the else, so
		// that frame does no movement, event step or drawing.
		if (!eventt.keyGet && keys.num1() && sene == 0)
		{
			so.SE(0);
			sn.nextSene = sn.MENU;
		}
		else
		{
			if (!eventt.keyGet && keys.num3())
			{
				// Queued mini talks are taken from slot 0; minitalkSort is called after slot 0 has
				// been cleared and the count lowered.
				if (sene == 0 && gD.minitalkNum > 0)
				{
					so.SE(0);
					eventt.ActiveID = gD.minitalk[0];
					gD.minitalk[0] = 0;
					gD.minitalkNum--;
					eventt.minitalkSort();
					sene = 1;
				}
				else if (sene == 4)
				{
					so.SE(0);
					eventt.eventskip_on = !eventt.eventskip_on;
					if (eventt.on_mes || eventt.on_mes2)
					{
						eventt.eDr.mesSelect();
					}
				}
			}
			// While idle, SELECT checks for an event the player can reach; in step 4 it advances
			// the current message or ends the current choice.
			if (!eventt.keyGet && keys.SELECT())
			{
				so.SE(0);
				if (sene == 0)
				{
					eventt.ActiveID = mDr.eventCheck();
					if (eventt.ActiveID >= 0)
					{
						sene = 1;
					}
				}
				else if (sene == 4)
				{
					if (eventt.on_mes || eventt.on_mes2)
					{
						eventt.eDr.mesSelect();
					}
					else if (eventt.on_select)
					{
						eventt.eDr.select_end = true;
					}
				}
			}
			// mapScrollStart directions are 0 down, 1 left, 2 up and 3 right. During a choice only
			// up and down are used, and keys.reset stops a held key from moving the cursor more
			// than once.
			if (keys.DOWNpad())
			{
				if (!on_scroll && sene == 0)
				{
					if (mDr.mapScrollStart(0))
					{
						on_scroll = true;
					}
				}
				else if (sene == 4 && eventt.on_select)
				{
					keys.reset();
					eventt.eDr.tED.select_keyDown = true;
				}
			}
			else if (keys.LEFTpad())
			{
				if (!on_scroll && sene == 0 && mDr.mapScrollStart(1))
				{
					on_scroll = true;
				}
			}
			else if (keys.UPpad())
			{
				if (!on_scroll && sene == 0)
				{
					if (mDr.mapScrollStart(2))
					{
						on_scroll = true;
					}
				}
				else if (sene == 4 && eventt.on_select)
				{
					keys.reset();
					eventt.eDr.tED.select_keyUp = true;
				}
			}
			else if (keys.RIGHTpad() && !on_scroll && sene == 0 && mDr.mapScrollStart(3))
			{
				on_scroll = true;
			}
			// New NPC walks only start while idle, but eventWalk runs every frame so walks already
			// started keep moving during events.
			if (sene == 0)
			{
				mDr.eventWalkStart();
			}
			mDr.eventWalk();
			// A finished scroll clears roop so an event waiting on a move can continue; a running
			// camera reset keeps roop set until the camera is back on the player.
			if (on_scroll && mDr.mapScroll())
			{
				on_scroll = false;
				if (!eventt.on_cameraReset2)
				{
					eventt.roop = false;
				}
				walkComp = true;
				if (sene == 0)
				{
					// The tile under the player is checked before the tile in front; only one
					// event is started.
					eventt.ActiveID = mDr.eventCheckUnder2();
					if (eventt.ActiveID >= 0)
					{
						sene = 1;
					}
					else
					{
						eventt.ActiveID = mDr.eventCheckFront2();
						if (eventt.ActiveID > -1)
						{
							sene = 1;
						}
					}
					// Random encounters only happen on a plain step with no event, and only on
					// maps whose encountWalk is above 0.
					if (sene == 0 && mD.encountWalk > 0)
					{
						mD.encountWalkCount++;
						// Specials whose entry [1] equals 40 add specialOp[index][0], from both
						// innate and equipped specials of every party member.
						int encountWalkMax = 0;
						for (int i = 0; i < gD.PartyNum; i++)
						{
							for (int j = 0; j < gD.CharaSpecial[i].Length; j++)
							{
								int specialIndex = gD.getSpecialIndex(gD.CharaSpecial[i][j]);
								if (specialIndex != -1 && gD.special[specialIndex][1] == 40)
								{
									encountWalkMax += gD.specialOp[specialIndex][0];
								}
							}
							for (int k = 0; k < gD.CharaEquipSp[i].Length; k++)
							{
								for (int l = 0; l < gD.CharaEquipSp[i][k].Length; l++)
								{
									int specialIndex2 = gD.getSpecialIndex(gD.CharaEquipSp[i][k][l]);
									if (specialIndex2 != -1 && gD.special[specialIndex2][1] == 40)
									{
										encountWalkMax += gD.specialOp[specialIndex2][0];
									}
								}
							}
						}
						// For example, encountWalk 12 with bonuses totalling -5 gives 7 steps,
						// while bonuses of -15 give -3, which is clamped to 0, so every step
						// reaches the threshold.
						encountWalkMax = mD.encountWalk + encountWalkMax;
						if (encountWalkMax < 0)
						{
							encountWalkMax = 0;
						}
						if (mD.encountWalkCount >= encountWalkMax)
						{
							// The counter resets even if the roll below fails, so a failed roll
							// costs a full new stretch of steps.
							mD.encountWalkCount = 0;
							if (tCw.kakuritu(50))
							{
								int groupFound = 0;
								if (mD.encountAreaNum > 0)
								{
									// Areas are tested from index 1 as inclusive rectangles {x1,
									// y1, x2, y2} against the leader's tile. If an area matches
									// but none of its groups passes, the loop goes on to later
									// areas.
									for (int m = 1; m < mD.encountAreaNum; m++)
									{
										if (mD.chara[0][0] >= mD.encountArea[m][0] && mD.chara[0][0] <= mD.encountArea[m][2] && mD.chara[0][1] >= mD.encountArea[m][1] && mD.chara[0][1] <= mD.encountArea[m][3])
										{
											// Each group entry holds the enemy group id in [0],
											// the value passed to kakuritu in [1], and in [2] a
											// required background, or -1 to allow any background.
											for (int n = 0; n < mD.encountGroupNum[m]; n++)
											{
												if (tCw.kakuritu(mD.encountGroup[m][n][1]))
												{
													if (mD.encountGroup[m][n][2] != -1)
													{
														int mapBack = mD.getMapBack(mD.chara[0][0], mD.chara[0][1]);
														if (mD.encountGroup[m][n][2] == mapBack)
														{
															bD.loadEnemyGroup(mD.encountGroup[m][n][0]);
															groupFound = 1;
															bD.setBack(mapBack);
															break;
														}
													}
													else
													{
														bD.loadEnemyGroup(mD.encountGroup[m][n][0]);
														int mapBack = mD.getMapBack(mD.chara[0][0], mD.chara[0][1]);
														bD.setBack(mapBack);
														groupFound = 1;
														break;
													}
												}
											}
										}
										if (groupFound == 1)
										{
											break;
										}
									}
									// Area 0 is the fallback list, used when no numbered area
									// produced a battle.
									if (groupFound == 0)
									{
										for (int n = 0; n < mD.encountGroupNum[0]; n++)
										{
											if (tCw.kakuritu(mD.encountGroup[0][n][1]))
											{
												if (mD.encountGroup[0][n][2] != -1)
												{
													int mapBack = mD.getMapBack(mD.chara[0][0], mD.chara[0][1]);
													if (mD.encountGroup[0][n][2] == mapBack)
													{
														bD.loadEnemyGroup(mD.encountGroup[0][n][0]);
														groupFound = 1;
														bD.setBack(mapBack);
														break;
													}
												}
												else
												{
													bD.loadEnemyGroup(mD.encountGroup[0][n][0]);
													int mapBack = mD.getMapBack(mD.chara[0][0], mD.chara[0][1]);
													bD.setBack(mapBack);
													groupFound = 1;
													break;
												}
											}
										}
									}
								}
								else
								{
									for (int n = 0; n < mD.encountGroupNum[0]; n++)
									{
										if (tCw.kakuritu(mD.encountGroup[0][n][1]))
										{
											if (mD.encountGroup[0][n][2] != -1)
											{
												int mapBack = mD.getMapBack(mD.chara[0][0], mD.chara[0][1]);
												if (mD.encountGroup[0][n][2] == mapBack)
												{
													bD.loadEnemyGroup(mD.encountGroup[0][n][0]);
													groupFound = 1;
													bD.setBack(mapBack);
													break;
												}
											}
											else
											{
												bD.loadEnemyGroup(mD.encountGroup[0][n][0]);
												int mapBack = mD.getMapBack(mD.chara[0][0], mD.chara[0][1]);
												bD.setBack(mapBack);
												groupFound = 1;
												break;
											}
										}
									}
								}
								// If no group passed its roll, no battle starts on this step.
								if (groupFound == 1)
								{
									sene = 10;
								}
							}
						}
					}
				}
			}
			if (mDr.eventTouch > -1)
			{
				eventt.ActiveID = mDr.eventTouch;
				mDr.eventTouch = -1;
				sene = 1;
			}
			// This catches events requested by other code during this frame.
			if (gD.eventOn)
			{
				gD.eventOn = false;
				eventt.ActiveID = gD.eventID;
				sene = 1;
			}
			if (gD.titleOn)
			{
				gD.titleOn = false;
				sn.nextSene = sn.TITLE;
				return;
			}
			// A battle forced by gD.buttleOn uses the background of the leader's current tile.
			if (gD.buttleOn)
			{
				gD.buttleOn = false;
				bD.loadEnemyGroup(gD.buttle_enemyID);
				int mapBack = mD.getMapBack(mD.chara[0][0], mD.chara[0][1]);
				bD.setBack(mapBack);
				sene = 10;
			}
			if (sene == 0 && eventt.eventskip_on)
			{
				eventt.eventskip_on = false;
			}
			// Steps 1, 2 and 3 fall through, so a new event loads, reads its command and runs it
			// all in one frame.
			if (sene == 1)
			{
				eventt.load();
				sene++;
			}
			if (sene == 2)
			{
				eventt.load_cmd();
				sene++;
			}
			// When the event ends, the game returns to free walking. If roop is set, it waits in
			// step 4; otherwise the next command is read in the next frame.
			if (sene == 3)
			{
				eventt.main();
				if (eventt.end)
				{
					sene = 0;
					eventt.end = false;
				}
				else if (eventt.roop)
				{
					sene++;
				}
				else
				{
					sene = 2;
				}
			}
			else if (sene == 4)
			{
				// Step 4 lasts until something clears roop. When wait counts down to exactly 1, a
				// choice is closed and roop is released.
				if (!eventt.roop)
				{
					sene = 2;
				}
				eventt.wait--;
				if (eventt.wait == 1)
				{
					eventt.on_select = false;
					eventt.roop = false;
				}
			}
			else if (sene == 10)
			{
				// The battle BGM from gD.buttle_bgmID is used once and then reset to -1; without
				// it, gD.bgm[7] plays.
				draw_buttleIn = true;
				count_buttleIn = 1;
				sene++;
				if (gD.buttle_bgmID > -1)
				{
					so.BGM(gD.buttle_bgmID);
					gD.buttle_bgmID = -1;
				}
				else
				{
					so.BGM(gD.bgm[7]);
				}
			}
			else if (sene == 11 && !draw_buttleIn)
			{
				bD.set();
				sn.nextSene = sn.BUTTLE;
				return;
			}
			// If the scroll cannot start, roop is released at once so the event does not wait for
			// a move that will never end.
			if (eventt.on_cameraMove)
			{
				eventt.on_cameraMove = false;
				if (mDr.mapScrollStartCamera(eventt.cameraMuki))
				{
					on_scroll = true;
				}
				else
				{
					eventt.roop = false;
				}
			}
			if (eventt.on_cameraReset)
			{
				mDr.cameraReset();
				eventt.on_cameraReset = false;
			}
			// Each step runs when the reset starts or after a scroll completes, and it moves the
			// camera one scroll toward the player until checkCamera passes.
			if (eventt.on_cameraReset2 && (eventt.on_cameraReset2start || walkComp))
			{
				eventt.on_cameraReset2start = false;
				if (mDr.checkCamera())
				{
					eventt.on_cameraReset2 = false;
					eventt.roop = false;
				}
				else if (mDr.mapScrollStartCamera(mDr.cameraToPlayer()))
				{
					on_scroll = true;
				}
			}
			if (eventt.on_pChaMove)
			{
				eventt.on_pChaMove = false;
				if (mDr.mapScrollStart(eventt.pChaMuki))
				{
					on_scroll = true;
				}
				else
				{
					eventt.roop = false;
				}
			}
			if (eventt.on_ChaMove)
			{
				eventt.on_ChaMove = false;
				mDr.eventWalkStart(eventt.ChaID, eventt.ChaMuki);
			}
			if (eventt.on_pChaJump)
			{
				eventt.on_pChaJump = false;
				mDr.pJump(eventt.pChaJumpID);
			}
			if (eventt.on_ChaJump)
			{
				eventt.on_ChaJump = false;
				mDr.eJump(eventt.ChaJumpID);
			}
			if (eventt.on_hukidashi)
			{
				mDr.Hukidashi(eventt.HukidashiChaID, eventt.HukidashiIndex);
				eventt.on_hukidashi = false;
			}
			if (eventt.on_hukidashiE)
			{
				mDr.HukidashiE(eventt.HukidashiEChaID, eventt.HukidashiEIndex);
				eventt.on_hukidashiE = false;
			}
			if (eventt.on_blink)
			{
				mDr.blink(eventt.blinkChaID);
				eventt.on_blink = false;
			}
			if (eventt.on_blinkE)
			{
				mDr.blinkE(eventt.blinkEChaID);
				eventt.on_blinkE = false;
			}
			// A map change from an event reloads the map, places the party, empties the mini talk
			// queue and requests an auto event check.
			if (eventt.on_mapChange)
			{
				eventt.on_mapChange = false;
				mD.load(eventt.mapID);
				mD.startPos(eventt.mapPosX, eventt.mapPosY);
				gD.changeMap = true;
				for (int i = 0; i < 20; i++)
				{
					gD.minitalk[i] = 0;
				}
				gD.minitalkNum = 0;
				MyWork.gcAll();
			}
			// When drawing is skipped, walkComp and fC are left unchanged for this frame.
			if (!PixelDraw.drawSkip())
			{
				tDd.setColor(g, 0, 0, 0);
				// This clears an area past every edge of the 240x240 view.
				tDd.fillRect(g, -50, -50, 340, 340);
				if (eventt.on_black2)
				{
					tDd.setColor(g, 0, 0, 0);
					tDd.fillRect(g, 0, 0, 240, 240);
				}
				if (eventt.eDr.shake_on)
				{
					// During a shake, the map is drawn into buffer by pointing mDr at g2; g is
					// restored before shake copies the buffer to the screen.
					mDr.g = g2;
					mDr.all();
					mDr.g = g;
					if (!eventt.eDr.shake(g, buffer))
					{
						eventt.eDr.shake_on = false;
					}
				}
				// The normal map draw is skipped during a shake, a full black screen or a
				// wipe-fade wait.
				if (!eventt.on_black2 && !eventt.eDr.wipe_fade_c_wait && !eventt.eDr.shake_on)
				{
					mDr.all();
				}
				if (eventt.on_WIPE_FADE)
				{
					if (!eventt.eDr.wipe_fade(g))
					{
						eventt.on_WIPE_FADE = false;
						eventt.roop = false;
					}
				}
				eventt.eDr.wipe_fade_wait(g);
				if (gD.pic[0] == 1)
				{
					tDd.drawImage(g, gD.img_pic, gD.pic[2], gD.pic[3]);
				}
				if (eventt.on_mesWin)
				{
					eventt.win();
				}
				if (eventt.on_mesWin2)
				{
					eventt.win2();
				}
				if (eventt.on_mes)
				{
					eventt.mes();
				}
				if (eventt.on_mes2)
				{
					eventt.mes2();
				}
				if (eventt.on_face)
				{
					eventt.face();
				}
				if (eventt.on_select)
				{
					eventt.select();
				}
				// Each shop routine returns false when it closes; the event then gets its keys
				// back and can continue.
				if (eventt.on_shop && !eventt.eDr.shop_item(g))
				{
					eventt.on_shop = false;
					eventt.roop = false;
					eventt.keyGet = false;
				}
				if (eventt.on_shop_up && !eventt.eDr.shop_up(g))
				{
					eventt.on_shop_up = false;
					eventt.roop = false;
					eventt.keyGet = false;
				}
				if (eventt.on_shop_comp && !eventt.eDr.shop_comp(g))
				{
					eventt.on_shop_comp = false;
					eventt.roop = false;
					eventt.keyGet = false;
				}
				if (eventt.on_shop_hotel && !eventt.eDr.shop_hotel(g))
				{
					eventt.on_shop_hotel = false;
					eventt.roop = false;
					eventt.keyGet = false;
				}
				if (eventt.on_shop_pass && !eventt.eDr.shop_pass(g))
				{
					eventt.on_shop_pass = false;
					eventt.roop = false;
					eventt.keyGet = false;
				}
				if (eventt.on_shop_score && !eventt.eDr.shop_score(g))
				{
					eventt.on_shop_score = false;
					eventt.roop = false;
					eventt.keyGet = false;
				}
				if (eventt.on_feedIn)
				{
					eventt.on_black = false;
					if (!tDe.feedIn(g))
					{
						eventt.on_feedIn = false;
						eventt.roop = false;
					}
				}
				if (draw_buttleIn)
				{
					// The wipe returns a value above 0 while it runs. When it ends, on_black keeps
					// the screen black until step 11 switches scenes.
					if (tDe.Out_random_square(g, count_buttleIn, 1, 10, 10, 240, 240) > 0)
					{
						count_buttleIn++;
					}
					else
					{
						draw_buttleIn = false;
						eventt.on_black = true;
					}
				}
				if (eventt.on_feedOut)
				{
					if (!tDe.feedOut(g))
					{
						eventt.on_feedOut = false;
						eventt.on_black = true;
						eventt.roop = false;
					}
				}
				// The black fill covers the map and windows but is drawn before the mini talk, the
				// bar and the volume display.
				if (eventt.on_black)
				{
					tDd.setColor(g, 0, 0, 0);
					tDd.fillRect(g, 0, 0, 240, 240);
				}
				if (gD.minitalkNum > 0)
				{
					mDr.minitalk();
				}
				walkComp = false;
				cB.bar();
				cVD.draw();
				tDd.unlock(g);
				tCw.sleepWait(0);
				// The frame counter wraps from 999 back to 0.
				fC++;
				if (fC > 999)
				{
					fC = 0;
				}
			}
		}
	}

	/// <summary>
	/// Loads map id and places the party at x, y; it does not request an auto event check itself.
	/// </summary>
	public void move(int id, int x, int y)
	{
		mD.load(id);
		mD.startPos(x, y);
	}
}
