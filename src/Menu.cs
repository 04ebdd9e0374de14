/// <summary>
/// Runs the field menu as a state machine that advances once per call. init resets every cursor,
/// page and panel flag and loads the menu images, and exe is then called once per frame to read
/// keys, advance the state and redraw. sene picks the screen (0 fade-in, 1 fade-out, 2 top row, 3
/// member pick, 4 items, 5 skills, 6 specials, 7 equipment, 8 skill equipping, 9 status) and sene2
/// the step inside it; an even step usually opens a panel and moves on in the same call to the odd
/// step that waits for a key. Within a call the key handlers run first, then the step blocks react,
/// then the draw_ flags decide which panels are painted over the background. Items, skills,
/// equipment and party order are changed through gD, and the filtered CharaSkill table is rebuilt
/// by upCharaSkill after party order, equipment or learned skills change.
/// </summary>
public class Menu : commonMain
{
    GameData gD;
    /// <summary>
    /// meD, mD and bD are copied from gd once here, so later reassignments of those members on gd
    /// are not seen by this object.
    /// </summary>
    MenuData meD;
    MapData mD;
    ButtleData bD;
    commonBar cB;
    Graphics g;
    /// <summary>
    /// sene selects the screen and sene2 the step inside it. Each screen's entry step (sene2 0)
    /// sets its cursors, usually from select_charaList, and raises its draw flag.
    /// </summary>
    int sene = 0;
    int sene2 = 0;
    /// <summary>
    /// control is 0 while the top icon row has focus, 1 while the party panels have it, and 2 while
    /// the sene 3 member list is open. The arrow handlers test control before sene, so in control 1
    /// the per-screen arrow handling never runs.
    /// </summary>
    int control = 0;
    /// <summary>
    /// Icon index 0..5 on the top row. It also picks the screen that opens from the member list: 0
    /// items, 1 skills, 2 specials, 3 equipment, 4 skill equipping, 5 status.
    /// </summary>
    int carsolX_main = 0;
    /// <summary>
    /// Party slot 0..7 under the cursor while control is 1; the arrows clamp it at both ends
    /// instead of wrapping.
    /// </summary>
    int carsolChara_main = 0;
    /// <summary>
    /// Member picked in the sene 3 list and handed to each screen on entry. It is also the give
    /// target at sene2 5 and the member who pays skill costs in sene 5.
    /// </summary>
    int select_charaList = 0;
    int carsolX_status = 0;
    int carsolX_item = 0;
    /// <summary>
    /// carsol_item and page_item address bag slot carsol_item + 10 * page_item, so rows 0..9 on
    /// pages 0..4 cover slots 0..49. carsolX_item is the member whose bag is shown.
    /// </summary>
    int carsol_item = 0;
    /// <summary>
    /// Row 0..3 of the item action box. Row 0 uses the item, 1 opens the give list, 2 discards and
    /// 3 opens the specials panel; UP and DOWN wrap over the four rows.
    /// </summary>
    int carsol_itemSub = 0;
    /// <summary>
    /// Row 0..9 in the panel that lists the specials attached to one bag slot; both the item and
    /// equipment screens use this panel.
    /// </summary>
    int carsol_sp10 = 0;
    int carsol_skillC = 0;
    int carsol_skill = 0;
    int carsol_sp = 0;
    int carsol_spC = 0;
    int carsol_equipC = 0;
    /// <summary>
    /// carsol_equip is the worn slot 0..3, matching Chara columns 17..20 and CharaEquipLv columns
    /// 0..3. carsol_equip2 is the bag row on page page_equip.
    /// </summary>
    int carsol_equip = 0;
    int carsol_equip2 = 0;
    /// <summary>
    /// 0 equips the chosen bag item, 1 opens its specials panel; UP and DOWN wrap between the two.
    /// </summary>
    int carsol_equipSub = 0;
    int carsol_eSkillC = 0;
    int carsol_eSkill = 0;
    /// <summary>
    /// Target row in the HP/SP list. When everyone is set the whole party is affected, but the
    /// cursor still moves.
    /// </summary>
    int carsol_cListHpSp = 0;
    /// <summary>
    /// carsol_noryoku is the member receiving a stat item at sene2 16; carsol_useChalist is the
    /// member learning a skill at sene2 21.
    /// </summary>
    int carsol_noryoku = 0;
    int carsol_useChalist = 0;
    /// <summary>
    /// carsol_waap and page_waap address entry carsol_waap + 10 * page_waap in both gD.waap and
    /// meD.waap, over pages 0..9.
    /// </summary>
    int carsol_waap = 0;
    /// <summary>
    /// Only the top row's LEFT and RIGHT read area_main; while it is false the icon index wraps
    /// over 0..5.
    /// </summary>
    bool area_main = false;
    /// <summary>
    /// 0 keeps the cursor on the worn slots, 1 in the bag list, 2 after a fitting bag item was
    /// chosen. It gates the bag highlight, the stat preview and which description is shown.
    /// </summary>
    int mode_equip = 0;
    int page_item = 0;
    int page_skill = 0;
    int page_sp = 0;
    /// <summary>
    /// When LEFT or RIGHT crosses a page edge, page_item wraps over 0..4, page_skill over 0..9,
    /// page_sp over 0..5, page_equip over 0..4, page_eSkill over 0..1 and page_waap over 0..9.
    /// </summary>
    int page_equip = 0;
    int page_eSkill = 0;
    int page_waap = 0;
    /// <summary>
    /// Index of the first member drawn on the top screen, 0 or 2. It becomes 2 when the cursor
    /// moves into slots 6 and 7, so the six panels then show members 2..7.
    /// </summary>
    int main_chara = 0;
    /// <summary>
    /// charaChangeMode 1 means charaChange holds the slot picked first for a party swap; the next
    /// SELECT on an occupied slot completes or cancels it.
    /// </summary>
    int charaChangeMode = 0;
    int charaChange = 0;
    /// <summary>
    /// Kind that a bag item's itemOp column 0 must equal for the chosen worn slot. Slot 3 maps to
    /// 2, so slots 2 and 3 accept the same kind.
    /// </summary>
    int equip_g = 0;
    /// <summary>
    /// Set when the chosen item or skill acts on every member from 0 to PartyNum - 1. Each path
    /// back out of the HP/SP list clears it again.
    /// </summary>
    bool everyone = false;
    /// <summary>
    /// useItem and useSkill hold row indexes from getItemIndex and getSkillIndex, not ids. They are
    /// -1 until something is chosen.
    /// </summary>
    int useItem = -1;
    int useSkill = -1;
    /// <summary>
    /// Counts calls at the item screen's result steps 10, 17 and 22. The list closes once wait
    /// exceeds taiki, so with taiki 25 it closes on the 26th call.
    /// </summary>
    int wait = 0;
    int taiki = 25;

    /// <summary>
    /// 60 entries built by getSp: 20 of the member's own specials, then 4 blocks of 10 from worn
    /// gear. The specials screen shows them as pages 0..5 of 10 rows.
    /// </summary>
    int[] spList = new int[60];

    /// <summary>
    /// Pulses the highlight on the party panel under the cursor. It falls by 3 per drawn frame down
    /// to 50 while alpha_mode is 0, then rises by 3 up to 255 with alpha_mode 1.
    /// </summary>
    int alpha = 255;
    int alpha_mode = 0;
    /// <summary>
    /// Each draw_ flag paints one panel. Several can be true at once; they are painted in the fixed
    /// order of the draw section, so later panels cover earlier ones.
    /// </summary>
    bool draw_main = false;
    bool draw_charaList = false;
    bool draw_item = false;
    bool draw_itemSub = false;
    bool draw_skill = false;
    bool draw_sp = false;
    bool draw_equip = false;
    bool draw_equipSub = false;
    bool draw_eSkill = false;
    bool draw_status = false;
    bool draw_sp10 = false;
    bool draw_cListHpSp = false;
    bool draw_noryoku = false;
    bool draw_useChalist = false;
    bool draw_waap = false;
    /// <summary>
    /// on_In runs the fade-in until tDe reports it finished. on_Out runs the fade-out, after which
    /// on_Black keeps the screen black until the scene changes.
    /// </summary>
    bool on_In = true;
    bool on_Out = false;
    bool on_Black = false;
    tips_Doja4_effect_InOut tDe = new tips_Doja4_effect_InOut();
    /// <summary>
    /// The entry is picked by sene: screens 0..3 all use entry 0 and screens 4..9 use their own
    /// entry, so the array needs an entry for every sene up to 9.
    /// </summary>
    string[] helpText = {
        "ｷｬﾗｸﾀ選択で隊列変更 4人までﾊﾞﾄﾙ参加",
        "", "", "",
        "[7][9]ｷｬﾗｸﾀ変更",
        "[7][9]ｷｬﾗｸﾀ変更 青色は装備中ｽｷﾙ",
        "[7][9]ｷｬﾗｸﾀ変更",
        "[7][9]ｷｬﾗｸﾀ変更 [3]装備品を外す",
        "[7][9]ｷｬﾗｸﾀ変更 [3]装備ｽｷﾙを外す",
        "[←][→]ｷｬﾗｸﾀ変更"
    };
    /// <summary>
    /// Number of consecutive calls with num0pad2 held.
    /// </summary>
    int totitle = 0;
    /// <summary>
    /// One row per member: learned skill ids that pass the filter in upCharaSkill, packed to the
    /// front and padded with -1. The skill screen and gD.equipSkill read this table instead of
    /// gD.CharaSkill.
    /// </summary>
    int[][] CharaSkill = Etc.newInt(GameData.PartyCharaMax, GameData.CharaSkillMax);

    /// <summary>
    /// Only stores the shared objects and builds the bar helper. All menu state is reset by init,
    /// which must run before the first exe.
    /// </summary>
    public Menu(Sene s, Data d, Graphics gr, Keys k, commonVolumeDraw2 cv, GameData gd)
        : base(s, d, gr, k, cv)
    {
        gD = gd;
        meD = gD.meD;
        mD = gD.mD;
        bD = gD.bD;
        g = gr;
        cB = new commonBar(g, gD);
    }
    public void init()
    {
        // The string offset added here is undone by tDd.resetPosDrawString at the end of exe when
        // another scene is chosen, so the two calls must stay paired.
        tDd.addPosDrawString(-3, -2);
        tDw.setSoftLabel(data.mainFrame, "ﾏｯﾌﾟ", "");
        cB.reset();

        sene = 0;
        sene2 = 0;
        control = 0;
        carsolX_main = 0;
        carsolChara_main = 0;
        select_charaList = 0;
        carsolX_status = 0;
        carsolX_item = 0;
        carsol_item = 0;
        carsol_itemSub = 0;
        carsol_sp10 = 0;
        carsol_skillC = 0;
        carsol_skill = 0;
        carsol_sp = 0;
        carsol_spC = 0;
        carsol_equipC = 0;
        carsol_equip = 0;
        carsol_equip2 = 0;
        carsol_equipSub = 0;
        carsol_eSkillC = 0;
        carsol_eSkill = 0;
        carsol_cListHpSp = 0;
        carsol_noryoku = 0;
        carsol_useChalist = 0;
        carsol_waap = 0;
        area_main = false;
        mode_equip = 0;
        page_item = 0;
        page_skill = 0;
        page_sp = 0;
        page_equip = 0;
        page_eSkill = 0;
        page_waap = 0;
        main_chara = 0;
        charaChangeMode = 0;
        charaChange = 0;
        equip_g = 0;
        everyone = false;
        useItem = -1;
        useSkill = -1;
        wait = 0;
        taiki = 25;
        alpha_mode = 0;
        alpha = 255;
        draw_main = false;
        draw_charaList = false;
        draw_item = false;
        draw_itemSub = false;
        draw_skill = false;
        draw_sp = false;
        draw_equip = false;
        draw_equipSub = false;
        draw_eSkill = false;
        draw_status = false;
        draw_sp10 = false;
        draw_cListHpSp = false;
        draw_noryoku = false;
        draw_useChalist = false;
        draw_waap = false;
        on_In = true;
        on_Out = false;
        on_Black = false;

        // The images loaded here are drawn on every frame and freed by meD.disposeImg when exe
        // leaves the menu.
        meD.loadImg();

        // A fresh table is built on each init and filled from gD, so it matches the current party
        // and skills.
        CharaSkill = Etc.newInt(GameData.PartyCharaMax, GameData.CharaSkillMax);

        upCharaSkill(CharaSkill);

        for (int j = 0; j < CharaSkill.Length; j++)
        {
            int k = 0;
            for (int i = 0; i < CharaSkill[j].Length; i++)
            {
                CharaSkill[j][i] = -1;
                int n = gD.getSkillIndex(gD.CharaSkill[j][i]);
                if (n > -1)
                {
                    if (gD.skill[n][1] == 0)
                    {
                        CharaSkill[j][k] = gD.CharaSkill[j][i];
                        k++;
                    }
                }
            }
        }
        totitle = 0;
    }
    /// <summary>
    /// One call is one frame. Key handlers run first, then the per-screen step blocks, then drawing
    /// and the fades; the goto END jumps skip the rest once another scene has been chosen.
    /// </summary>
    public void exe()
    {
        // SOFT1 only acts on the top screen, where it starts the fade back to the map.
        if (keys.SOFT1())
        {
            if (sene == 2)
            {
                so.SE(2);
                sene = 1;
                on_Out = true;
            }
        }
        else if (keys.SOFT2())
        {
        }

        // Holding num0pad2 for 51 consecutive calls switches to the title scene. Any call without
        // it resets the count, so separate taps never add up.
        if (keys.num0pad2())
        {
            totitle++;
            if (totitle > 50)
            {
                sn.nextSene = sn.TITLE;
                goto END;
            }
        }else
        {
            totitle = 0;
        }
        // SELECT/num5 is dispatched by one if-else chain, so a single press runs at most one
        // branch. The top row (sene 2, control 0) is tested before the party panels.
        if (keys.SELECT() || keys.num5())
        {
            so.SE(0);
            // Opens the member list. control 2 routes UP and DOWN to select_charaList, and the
            // sene 3 block below raises draw_charaList later in this same call.
            if (sene == 2 && control == 0)
            {
                control = 2;
                sene = 3;
                sene2 = 0;
            }
            else if (control == 1 && gD.PartyChara[carsolChara_main] > 0)
            {
                if (charaChangeMode == 0)
                {
                    charaChangeMode = 1;
                    charaChange = carsolChara_main;
                }
                else if (charaChangeMode == 1)
                {
                    charaChangeMode = 0;
                    // Picking the same slot twice just cancels. After a real swap CharaSkill is
                    // rebuilt, because its rows are filled from gD.CharaSkill by party position.
                    if (charaChange != carsolChara_main)
                    {
                        gD.partyChange(charaChange, carsolChara_main);
                        upCharaSkill(CharaSkill);
                    }

                }
            }
            else if (sene == 3 && sene2 == 1)
            {
                control = 0;
                sene2 = 0;
                draw_main = false;
                draw_charaList = false;
                if (carsolX_main == 0)
                {
                    sene = 4;
                    draw_item = true;
                }
                else if (carsolX_main == 1)
                {
                    sene = 5;
                    draw_skill = true;
                }
                else if (carsolX_main == 2)
                {
                    sene = 6;
                    draw_sp = true;
                }
                else if (carsolX_main == 3)
                {
                    sene = 7;
                    draw_equip = true;
                }
                else if (carsolX_main == 4)
                {
                    sene = 8;
                    draw_eSkill = true;
                }
                else if (carsolX_main == 5)
                {
                    sene = 9;
                    draw_status = true;
                }
            }
            else if (sene == 4)
            {
                if (sene2 == 1)
                {
                    // Only a non-empty bag slot (id above 0) advances; sene2 2 then opens the
                    // action box later in this call.
                    if (gD.CharaItem[carsolX_item][carsol_item + page_item * 10] > 0)
                    {
                        sene2++;
                    }
                }
                else if (sene2 == 3)
                {
                    // The item's column 5 kind picks the next step. Each even step below raises
                    // its panel and moves on to the odd step, which waits for the next SELECT.
                    if (carsol_itemSub == 0)
                    {
                        int n = gD.getItemIndex(gD.CharaItem[carsolX_item][carsol_item + 10 * page_item]);
                        useItem = n;
                        // Kind 0 goes to 8 (HP/SP list), 2 to 15 (stat list), 3 to 20 (member list
                        // for a skill) and 5 to 30 (waap list). Kinds 6 and 8 act at once and
                        // start the fade to the map.
                        int kind = gD.item[n][5];
                        if (kind == 0)
                        {
                            // An itemOp column 5 of 1 makes the item act on the whole party.
                            if (gD.itemOp[n][5] == 1)
                            {
                                everyone = true;
                            }
                            sene2 = 8;
                        }
                        else if (kind == 2)
                        {
                            draw_noryoku = true;
                            carsol_noryoku = 0;
                            sene2 = 15;
                        }
                        else if (kind == 3)
                        {
                            draw_useChalist = true;
                            carsol_useChalist = 0;
                            sene2 = 20;

                        }
                        else if (kind == 4)
                        {

                        }
                        else if (kind == 5)
                        {
                            // While gD.waapOff is set the press does nothing and the action box
                            // stays open.
                            if (!gD.waapOff)
                            {
                                draw_waap = true;
                                carsol_waap = 0;
                                page_waap = 0;
                                sene2 = 30;
                            }
                        }
                        else if (kind == 6)
                        {
                            // Works only when gD.dassyutu[0] is 1; otherwise the press is ignored.
                            // The item is removed only when its column 4 is non-zero, so an item
                            // with column 4 at 0 is kept after use.
                            if (gD.dassyutu[0] == 1)
                            {
                                gD.dassyutuOn = true;
                                sene = 1;
                                on_Out = true;
                                if (gD.item[useItem][4] != 0)
                                {
                                    itemDelete(carsolX_item, carsol_item + 10 * page_item);
                                }
                            }
                        }
                        else if (kind == 8)
                        {
                            // itemOp column 0 supplies the event id. The menu only records the
                            // event in gD and starts the fade out.
                            gD.eventOn = true;
                            gD.eventID = gD.itemOp[useItem][0];
                            sene = 1;
                            on_Out = true;
                            if (gD.item[useItem][4] != 0)
                            {
                                itemDelete(carsolX_item, carsol_item + 10 * page_item);
                            }
                        }
                        else
                        {
                        }
                    }
                    else if (carsol_itemSub == 1)
                    {
                        sene2 = 4;
                    }
                    else if (carsol_itemSub == 2)
                    {
                        // Discarding needs item column 3 to be 0. The slot id becomes 0, the bag
                        // count drops by one, and both panels close back to the item list.
                        int n = gD.getItemIndex(gD.CharaItem[carsolX_item][carsol_item + page_item * 10]);
                        if (gD.item[n][3] == 0)
                        {
                            gD.CharaItemNum[carsolX_item]--;

                            gD.CharaItem[carsolX_item][carsol_item + page_item * 10] = 0;
                            sene2 = 1;

                            draw_itemSub = false;
                            draw_charaList = false;
                        }
                    }
                    else if (carsol_itemSub == 3)
                    {
                        // The specials view opens only for kind 1 items; sene2 6 then raises
                        // draw_sp10 for the selected slot.
                        int n = gD.getItemIndex(gD.CharaItem[carsolX_item][carsol_item + page_item * 10]);
                        if (gD.item[n][5] == 1)
                        {

                            sene2 = 6;
                        }
                    }
                }
                else if (sene2 == 5)
                {

                    // gD.charaItemNumUpload runs on the target first, before its CharaItemNum is
                    // compared with CharaItemMax below.
                    gD.charaItemNumUpload(select_charaList);


                    // Giving to the same member or to a full bag does nothing and leaves the
                    // member list open. Otherwise the first slot with an id below 1 receives the
                    // id, level and every special, and the source slot is cleared to id -1, level
                    // 0 and specials -1.
                    if (select_charaList != carsolX_item && gD.CharaItemNum[select_charaList] < GameData.CharaItemMax)
                    {
                        for (int i = 0; i < GameData.CharaItemMax; i++)
                        {
                            if (gD.CharaItem[select_charaList][i] < 1)
                            {
                                gD.CharaItemNum[select_charaList]++;


                                gD.CharaItem[select_charaList][i] = gD.CharaItem[carsolX_item][carsol_item + page_item * 10];
                                gD.CharaItemLv[select_charaList][i] = gD.CharaItemLv[carsolX_item][carsol_item + page_item * 10];

                                for (int j = 0; j < GameData.CharaItemSpMax; j++)
                                {
                                    gD.CharaItemSpecial[select_charaList][i][j] = gD.CharaItemSpecial[carsolX_item][carsol_item + page_item * 10][j];
                                }

                                gD.CharaItemNum[carsolX_item]--;


                                gD.CharaItem[carsolX_item][carsol_item + page_item * 10] = -1;
                                gD.CharaItemLv[carsolX_item][carsol_item + page_item * 10] = 0;
                                for (int j = 0; j < GameData.CharaItemSpMax; j++)
                                {
                                    gD.CharaItemSpecial[carsolX_item][carsol_item + page_item * 10][j] = -1;
                                }

                                sene2 = 1;
                                draw_itemSub = false;
                                draw_charaList = false;

                                // Stops at the first free slot so the item is copied only once.
                                break;
                            }
                        }
                    }
                    else
                    {
                    }
                }
                else if (sene2 == 9)
                {
                    // used is set only when the item restores HP or SP and the target's is below
                    // its maximum. An item that would change nothing is kept.
                    bool used = false;
                    // Single target: HP uses itemOp column 0 (flat) and 1 (percent of max), SP
                    // columns 2 and 3, and the percent value wins when both are set. Example: max
                    // HP 120 + 30 = 150 and 20 percent adds 30, so from 140 it would reach 170 and
                    // is cut back to 150.
                    if (!everyone)
                    {
                        int cL = carsol_cListHpSp;
                        if ((gD.itemOp[useItem][0] > 0 || gD.itemOp[useItem][1] > 0) && gD.Chara[cL][2] < gD.Chara[cL][3] + gD.Chara[cL][10])
                        {
                            used = true;
                            if (gD.itemOp[useItem][1] > 0)
                            {
                                gD.Chara[cL][2] += (gD.Chara[cL][3] + gD.Chara[cL][10]) * gD.itemOp[useItem][1] / 100;
                            }
                            else if (gD.itemOp[useItem][0] > 0)
                            {
                                gD.Chara[cL][2] += gD.itemOp[useItem][0];
                            }
                            if (gD.Chara[cL][2] > gD.Chara[cL][3] + gD.Chara[cL][10])
                            {
                                gD.Chara[cL][2] = gD.Chara[cL][3] + gD.Chara[cL][10];
                            }
                        }
                        if ((gD.itemOp[useItem][2] > 0 || gD.itemOp[useItem][3] > 0) && gD.Chara[cL][4] < gD.Chara[cL][5] + gD.Chara[cL][11])
                        {
                            used = true;
                            if (gD.itemOp[useItem][3] > 0)
                            {
                                gD.Chara[cL][4] += (gD.Chara[cL][5] + gD.Chara[cL][11]) * gD.itemOp[useItem][3] / 100;
                            }
                            else if (gD.itemOp[useItem][2] > 0)
                            {
                                gD.Chara[cL][4] += gD.itemOp[useItem][2];
                            }
                            if (gD.Chara[cL][4] > gD.Chara[cL][5] + gD.Chara[cL][11])
                            {
                                gD.Chara[cL][4] = gD.Chara[cL][5] + gD.Chara[cL][11];
                            }
                        }
                    }
                    else
                    {
                        // Whole party: each member from 0 to PartyNum - 1 gets the same rule, and
                        // a single member below maximum is enough to mark the item used.
                        for (int j = 0; j < gD.PartyNum; j++)
                        {
                            if ((gD.itemOp[useItem][0] > 0 || gD.itemOp[useItem][1] > 0) && gD.Chara[j][2] < gD.Chara[j][3] + gD.Chara[j][10])
                            {
                                used = true;
                                if (gD.itemOp[useItem][1] > 0)
                                {
                                    gD.Chara[j][2] += (gD.Chara[j][3] + gD.Chara[j][10]) * gD.itemOp[useItem][1] / 100;
                                }
                                else if (gD.itemOp[useItem][0] > 0)
                                {
                                    gD.Chara[j][2] += gD.itemOp[useItem][0];
                                }
                                if (gD.Chara[j][2] > gD.Chara[j][3] + gD.Chara[j][10])
                                {
                                    gD.Chara[j][2] = gD.Chara[j][3] + gD.Chara[j][10];
                                }
                            }
                            if ((gD.itemOp[useItem][2] > 0 || gD.itemOp[useItem][3] > 0) && gD.Chara[j][4] < gD.Chara[j][5] + gD.Chara[j][11])
                            {
                                used = true;
                                if (gD.itemOp[useItem][3] > 0)
                                {
                                    gD.Chara[j][4] += (gD.Chara[j][5] + gD.Chara[j][11]) * gD.itemOp[useItem][3] / 100;
                                }
                                else if (gD.itemOp[useItem][2] > 0)
                                {
                                    gD.Chara[j][4] += gD.itemOp[useItem][2];
                                }
                                if (gD.Chara[j][4] > gD.Chara[j][5] + gD.Chara[j][11])
                                {
                                    gD.Chara[j][4] = gD.Chara[j][5] + gD.Chara[j][11];
                                }
                            }
                        }
                    }
                    // Removal and the move to step 10 need both a used effect and a non-zero
                    // column 4. Otherwise the list stays open on step 9 for another target.
                    if (gD.item[useItem][4] != 0 && used)
                    {
                        itemDelete(carsolX_item, carsol_item + 10 * page_item);
                        sene2++;
                    }
                }
                else if (sene2 == 16)
                {
                    // itemOp columns 0..5 add to Chara columns 3, 5, 6, 7, 8 and 9 in that order.
                    // Each column is skipped when already at 999 and capped at 999. Example: 995
                    // plus 10 gives 999.
                    bool used = false;
                    int cL = carsol_noryoku;
                    if (gD.itemOp[useItem][0] > 0 && gD.Chara[cL][3] < 999)
                    {
                        used = true;
                        gD.Chara[cL][3] += gD.itemOp[useItem][0];
                        if (gD.Chara[cL][3] > 999)
                        {
                            gD.Chara[cL][3] = 999;
                        }
                    }
                    if (gD.itemOp[useItem][1] > 0 && gD.Chara[cL][5] < 999)
                    {
                        used = true;
                        gD.Chara[cL][5] += gD.itemOp[useItem][1];
                        if (gD.Chara[cL][5] > 999)
                        {
                            gD.Chara[cL][5] = 999;
                        }
                    }
                    if (gD.itemOp[useItem][2] > 0 && gD.Chara[cL][6] < 999)
                    {
                        used = true;
                        gD.Chara[cL][6] += gD.itemOp[useItem][2];
                        if (gD.Chara[cL][6] > 999)
                        {
                            gD.Chara[cL][6] = 999;
                        }
                    }
                    if (gD.itemOp[useItem][3] > 0 && gD.Chara[cL][7] < 999)
                    {
                        used = true;
                        gD.Chara[cL][7] += gD.itemOp[useItem][3];
                        if (gD.Chara[cL][7] > 999)
                        {
                            gD.Chara[cL][7] = 999;
                        }
                    }
                    if (gD.itemOp[useItem][4] > 0 && gD.Chara[cL][8] < 999)
                    {
                        used = true;
                        gD.Chara[cL][8] += gD.itemOp[useItem][4];
                        if (gD.Chara[cL][8] > 999)
                        {
                            gD.Chara[cL][8] = 999;
                        }
                    }
                    if (gD.itemOp[useItem][5] > 0 && gD.Chara[cL][9] < 999)
                    {
                        used = true;
                        gD.Chara[cL][9] += gD.itemOp[useItem][5];
                        if (gD.Chara[cL][9] > 999)
                        {
                            gD.Chara[cL][9] = 999;
                        }
                    }
                    // The item is removed whenever any stat rose, and step 17 then closes the list
                    // after the wait.
                    if (used)
                    {
                        itemDelete(carsolX_item, carsol_item + 10 * page_item);
                        sene2++;
                    }
                }
                else if (sene2 == 21)
                {
                    bool used = false;
                    // The skill in itemOp column 0 is learned only if the member's count is below
                    // CharaSkillMax and gD.ifCharaSkill returns true. CharaSkill is rebuilt so the
                    // skill screen lists the new skill right away, and step 22 closes the list
                    // after the wait.
                    if (gD.CharaSkillNum[carsol_useChalist] < GameData.CharaSkillMax)
                    {
                        if (gD.ifCharaSkill(carsol_useChalist, gD.itemOp[useItem][0]))
                        {
                            used = true;
                            gD.addNewSkill(carsol_useChalist, gD.itemOp[useItem][0]);
                            upCharaSkill(CharaSkill);
                        }
                    }
                    if (used)
                    {
                        itemDelete(carsolX_item, carsol_item + 10 * page_item);
                        sene2++;
                    }
                }
                else if (sene2 == 26)
                {
                }
                else if (sene2 == 31)
                {
                    // Only entries whose gD.waap value is 1 can be chosen. waapOn columns 1..3 are
                    // converted from the strings in meD.waap columns 1..3; the item is removed
                    // only for a non-zero column 4, and step 32 then starts the fade out.
                    if (gD.waap[carsol_waap + 10 * page_waap] == 1)
                    {
                        gD.waapOn[0] = 1;
                        gD.waapOn[1] = Integer.parseInt(meD.waap[carsol_waap + 10 * page_waap][1]);
                        gD.waapOn[2] = Integer.parseInt(meD.waap[carsol_waap + 10 * page_waap][2]);
                        gD.waapOn[3] = Integer.parseInt(meD.waap[carsol_waap + 10 * page_waap][3]);

                        if (gD.item[useItem][4] != 0)
                        {
                            itemDelete(carsolX_item, carsol_item + 10 * page_item);
                        }
                        sene2++;
                    }
                }
            }
            else if (sene == 5)
            {
                // Needs a filled CharaSkill entry under the cursor at sene2 1. The skill's column
                // 10 picks the action, much as the item kind does.
                if (CharaSkill[carsol_skillC][carsol_skill + page_skill * 10] > 0 && sene2 == 1)
                {
                    int skill = gD.getSkillIndex(CharaSkill[carsol_skillC][carsol_skill + page_skill * 10]);
                    useSkill = skill;
                    int kind = gD.skill[skill][10];

                    if (kind == 1)
                    {
                        // A skill column 6 value of 2 or 5 sets everyone, so the heal covers the
                        // whole party.
                        if (gD.skill[useSkill][6] == 2 || gD.skill[useSkill][6] == 5)
                        {
                            everyone = true;
                        }
                        sene2 = 10;
                        draw_cListHpSp = true;
                        carsol_cListHpSp = 0;
                    }
                    else if (kind == 8)
                    {
                        // No cost is checked here; the HP and SP cost is tested and taken at sene2
                        // 15, once an entry is picked.
                        if (!gD.waapOff)
                        {
                            sene2 = 15;
                            draw_waap = true;
                            carsol_waap = 0;
                            page_waap = 0;
                        }
                    }
                    else if (kind == 9)
                    {
                        // Costs are HP from column 8 and SP from column 9. They are checked
                        // against and taken from select_charaList, which 7 and 9 keep with
                        // carsol_skillC, the character whose skills are shown.
                        if (gD.Chara[select_charaList][2] >= gD.skill[useSkill][8] && gD.Chara[select_charaList][4] >= gD.skill[useSkill][9] && gD.dassyutu[0] == 1)
                        {
                            gD.dassyutuOn = true;
                            sene = 1;
                            on_Out = true;
                            gD.Chara[select_charaList][2] -= gD.skill[useSkill][8];
                            gD.Chara[select_charaList][4] -= gD.skill[useSkill][9];
                        }
                    }
                    else if (kind == 7)
                    {
                        // Same cost test and deduction as kind 9 but without the dassyutu
                        // condition; skillOp column 0 supplies the event id.
                        if (gD.Chara[select_charaList][2] >= gD.skill[useSkill][8] && gD.Chara[select_charaList][4] >= gD.skill[useSkill][9])
                        {
                            gD.eventOn = true;
                            gD.eventID = gD.skillOp[useSkill][0];
                            sene = 1;
                            on_Out = true;
                            gD.Chara[select_charaList][2] -= gD.skill[useSkill][8];
                            gD.Chara[select_charaList][4] -= gD.skill[useSkill][9];
                        }
                    }
                }
                else if (sene2 == 10)
                {
                    // The cost is tested for every target but taken once, after the loop, so a
                    // party heal costs the same as a single one. The heal is skillOp column 0 plus
                    // the target's own column 10 + skillOp column 1. Example: 20 with column 1 at
                    // 2 adds the target's column 12; at 8 the heal is 28. The list stays open
                    // afterwards, and only num1 closes it.
                    bool used = false;
                    if (!everyone)
                    {
                        int cL = carsol_cListHpSp;
                        if (gD.Chara[select_charaList][2] >= gD.skill[useSkill][8] && gD.Chara[select_charaList][4] >= gD.skill[useSkill][9] && gD.Chara[cL][2] < gD.Chara[cL][3] + gD.Chara[cL][10])
                        {
                            used = true;
                            int ue0 = 10 + gD.skillOp[useSkill][1];
                            gD.Chara[cL][2] += gD.skillOp[useSkill][0] + gD.Chara[cL][ue0];
                            if (gD.Chara[cL][2] > gD.Chara[cL][3] + gD.Chara[cL][10])
                            {
                                gD.Chara[cL][2] = gD.Chara[cL][3] + gD.Chara[cL][10];
                            }
                        }
                    }
                    else
                    {
                        for (int j = 0; j < gD.PartyNum; j++)
                        {
                            if (gD.Chara[select_charaList][2] >= gD.skill[useSkill][8] && gD.Chara[select_charaList][4] >= gD.skill[useSkill][9] && gD.Chara[j][2] < gD.Chara[j][3] + gD.Chara[j][10])
                            {
                                used = true;
                                int ue0 = 10 + gD.skillOp[useSkill][1];
                                gD.Chara[j][2] += gD.skillOp[useSkill][0] + gD.Chara[j][ue0];
                                if (gD.Chara[j][2] > gD.Chara[j][3] + gD.Chara[j][10])
                                {
                                    gD.Chara[j][2] = gD.Chara[j][3] + gD.Chara[j][10];
                                }
                            }
                        }
                    }
                    if (used)
                    {
                        used = false;
                        gD.Chara[select_charaList][2] -= gD.skill[useSkill][8];
                        gD.Chara[select_charaList][4] -= gD.skill[useSkill][9];
                    }
                }
                else if (sene2 == 15)
                {
                    // The picked entry must be enabled and the paying member must afford the cost.
                    // waapOn is then filled as in the item case, the cost is taken and the menu
                    // fades out.
                    if (gD.Chara[select_charaList][2] >= gD.skill[useSkill][8] && gD.Chara[select_charaList][4] >= gD.skill[useSkill][9] && gD.waap[carsol_waap + 10 * page_waap] == 1)
                    {
                        gD.waapOn[0] = 1;
                        gD.waapOn[1] = Integer.parseInt(meD.waap[carsol_waap + 10 * page_waap][1]);
                        gD.waapOn[2] = Integer.parseInt(meD.waap[carsol_waap + 10 * page_waap][2]);
                        gD.waapOn[3] = Integer.parseInt(meD.waap[carsol_waap + 10 * page_waap][3]);

                        gD.Chara[select_charaList][2] -= gD.skill[useSkill][8];
                        gD.Chara[select_charaList][4] -= gD.skill[useSkill][9];

                        sene = 1;
                        on_Out = true;
                    }
                }
            }
            else if (sene == 7)
            {
                // Confirms the worn slot. equip_g fixes which item kind fits, and the sene2 2
                // block moves on to the bag list (step 3) later in this call.
                if (sene2 == 1)
                {
                    mode_equip = 1;
                    sene2 = 2;
                    equip_g = carsol_equip;
                    if (carsol_equip == 3)
                    {
                        equip_g = 2;
                    }
                }
                else if (sene2 == 3)
                {
                    // A bag item fits only if it is kind 1, its itemOp column 0 equals equip_g,
                    // and its column 11 is -1 or equals the member's Chara column 0.
                    if (gD.CharaItem[carsol_equipC][carsol_equip2 + page_equip * 10] > 0)
                    {
                        int item = gD.getItemIndex(gD.CharaItem[carsol_equipC][carsol_equip2 + page_equip * 10]);
                        if (gD.item[item][5] == 1 && gD.itemOp[item][0] == equip_g)
                        {
                            if (gD.itemOp[item][11] == -1)
                            {
                                sene2 = 4;
                                mode_equip = 2;
                            }
                            else if (gD.itemOp[item][11] == gD.Chara[carsol_equipC][0])
                            {
                                sene2 = 4;
                                mode_equip = 2;
                            }
                        }
                    }
                }
                else if (sene2 == 5)
                {
                    if (carsol_equipSub == 0)
                    {
                        // gD.equipChange receives the member, the worn slot and the bag slot
                        // index. CharaSkill is rebuilt afterwards and the cursor goes back to the
                        // bag list.
                        gD.equipChange(carsol_equipC, carsol_equip, carsol_equip2 + page_equip * 10);

                        upCharaSkill(CharaSkill);

                        sene2 = 3;
                        mode_equip = 1;
                        draw_equipSub = false;
                    }
                    else if (carsol_equipSub == 1)
                    {
                        // The specials panel reads carsolX_item, carsol_item and page_item, so the
                        // bag cursor is copied into them before sene2 6 opens it.
                        sene2 = 6;
                        carsol_item = carsol_equip2;
                        page_item = page_equip;
                        carsolX_item = carsol_equipC;
                    }
                }
            }
            else if (sene == 8)
            {
                // Step 2 replaces the equipped-skill panel with the same member's learned-skill
                // list later in this call.
                if (sene2 == 1)
                {
                    sene2 = 2;
                }
                else if (sene2 == 3)
                {
                    // gD.equipSkill gets the member, the equipped slot, the learned slot and the
                    // filtered CharaSkill. Only a true result closes the learned list and returns
                    // to the equipped list.
                    if (gD.equipSkill(carsol_eSkillC, carsol_eSkill + page_eSkill * 10, carsol_skill + page_skill * 10, CharaSkill))
                    {
                        draw_eSkill = true;
                        draw_skill = false;
                        sene2 = 1;
                    }
                }
            }
        }
        // num1 backs out one level. On the top screen it starts the fade to the map; on a screen's
        // main list it returns to the top row.
        if (keys.num1())
        {
            so.SE(2);
            if (sene == 2)
            {
                sene = 1;
                on_Out = true;
            }
            else if (sene == 3)
            {
                if (sene2 == 1)
                {
                    draw_charaList = false;
                    control = 0;
                    sene = 2;
                    sene2 = 0;
                }
            }
            else if (sene > 3 && sene < 10)
            {
                // Leaving a screen clears all six screen flags, whichever one was open. Because
                // sene becomes 2 here, the per-screen checks below do not run on this press.
                if (sene2 == 1)
                {
                    control = 0;
                    sene = 2;
                    sene2 = 0;
                    draw_item = false;
                    draw_skill = false;
                    draw_sp = false;
                    draw_equip = false;
                    draw_eSkill = false;
                    draw_status = false;
                }
                if (sene == 4)
                {
                    if (sene2 == 3)
                    {
                        draw_itemSub = false;
                        sene2 = 1;
                    }
                    else if (sene2 == 5)
                    {
                        draw_charaList = false;
                        sene2 = 3;
                    }
                    else if (sene2 == 7)
                    {
                        sene2 = 3;
                        draw_sp10 = false;
                    }
                    else if (sene2 == 9)
                    {
                        // Clearing everyone here keeps a later single-target item from being
                        // applied to the whole party.
                        sene2 = 3;
                        draw_cListHpSp = false;
                        everyone = false;
                    }
                    else if (sene2 == 16)
                    {
                        sene2 = 3;
                        draw_noryoku = false;
                    }
                    else if (sene2 == 21)
                    {
                        sene2 = 3;
                        draw_useChalist = false;
                    }
                    else if (sene2 == 26)
                    {
                    }
                    else if (sene2 == 31)
                    {
                        sene2 = 3;
                        draw_waap = false;
                    }
                }
                else if (sene == 5)
                {
                    if (sene2 == 10)
                    {
                        sene2 = 1;
                        draw_cListHpSp = false;
                        everyone = false;
                    }
                    else if (sene2 == 15)
                    {
                        sene2 = 1;
                        draw_waap = false;
                    }
                }
                else if (sene == 7)
                {
                    // In the equipment screen num1 steps back from the bag list to the slot list,
                    // from the action box to the bag list, and from the specials panel to the
                    // action box.
                    if (sene2 == 3)
                    {
                        sene2 = 1;
                        mode_equip = 0;
                    }
                    else if (sene2 == 5)
                    {
                        sene2 = 3;
                        mode_equip = 1;
                        draw_equipSub = false;
                    }
                    else if (sene2 == 7)
                    {
                        sene2 = 5;
                        draw_sp10 = false;
                    }
                }
                else if (sene == 8)
                {
                    if (sene2 == 3)
                    {
                        // Goes back from the learned-skill list to the equipped-skill list.
                        draw_eSkill = true;
                        draw_skill = false;
                        sene2 = 1;
                    }
                }
            }
        }
        // num3 acts only on the main list of screens 7 and 8. It removes the worn item under the
        // cursor and rebuilds CharaSkill, or removes the equipped skill under the cursor.
        if (keys.num3())
        {
            if (sene == 7)
            {
                if (sene2 == 1)
                {
                    gD.equipRemove(carsol_equipC, carsol_equip);
                    upCharaSkill(CharaSkill);
                }
            }
            else if (sene == 8)
            {
                if (sene2 == 1)
                {
                    so.SE(2);
                    gD.deleteEquipSkill(carsol_eSkillC, carsol_eSkill + page_eSkill * 10);
                }
            }
        }
        // num7 and num9 switch to the previous or next member on the main list of screens 4..8.
        // The member wraps over 0..PartyNum - 1, and the list cursor and page go back to 0.
        if (keys.num7())
        {
            so.SE(1);
            if (sene == 4)
            {
                if (sene2 == 1)
                {
                    page_item = 0;
                    carsol_item = 0;
                    carsolX_item--;
                    if (carsolX_item < 0)
                    {
                        carsolX_item = gD.PartyNum - 1;
                    }
                }
            }
            else if (sene == 5)
            {
                if (sene2 == 1)
                {
                    page_skill = 0;
                    carsol_skill = 0;
                    carsol_skillC--;
                    if (carsol_skillC < 0)
                    {
                        carsol_skillC = gD.PartyNum - 1;
                    }
                    // Kept equal to the shown member because skill costs are checked against and
                    // taken from select_charaList.
                    select_charaList = carsol_skillC;
                }
            }
            else if (sene == 6)
            {
                if (sene2 == 1)
                {
                    page_sp = 0;
                    carsol_sp = 0;
                    carsol_spC--;
                    if (carsol_spC < 0)
                    {
                        carsol_spC = gD.PartyNum - 1;
                    }

                    // spList is rebuilt from the new member's own and equipped specials.
                    spList = getSp(carsol_spC);
                }
            }
            else if (sene == 7)
            {
                if (sene2 == 1)
                {
                    page_equip = 0;
                    carsol_equip = 0;
                    carsol_equip2 = 0;
                    carsol_equipC--;
                    if (carsol_equipC < 0)
                    {
                        carsol_equipC = gD.PartyNum - 1;
                    }
                }
            }
            else if (sene == 8)
            {
                if (sene2 == 1)
                {
                    page_eSkill = 0;
                    carsol_eSkill = 0;
                    carsol_eSkillC--;
                    if (carsol_eSkillC < 0)
                    {
                        carsol_eSkillC = gD.PartyNum - 1;
                    }
                }
            }
        }
        if (keys.num9())
        {
            so.SE(1);
            if (sene == 4)
            {
                if (sene2 == 1)
                {
                    page_item = 0;
                    carsol_item = 0;
                    carsolX_item++;
                    if (carsolX_item > gD.PartyNum - 1)
                    {
                        carsolX_item = 0;
                    }
                }
            }
            else if (sene == 5)
            {
                if (sene2 == 1)
                {
                    page_skill = 0;
                    carsol_skill = 0;
                    carsol_skillC++;
                    if (carsol_skillC > gD.PartyNum - 1)
                    {
                        carsol_skillC = 0;
                    }
                    select_charaList = carsol_skillC;
                }
            }
            else if (sene == 6)
            {
                if (sene2 == 1)
                {
                    page_sp = 0;
                    carsol_sp = 0;
                    carsol_spC++;
                    if (carsol_spC > gD.PartyNum - 1)
                    {
                        carsol_spC = 0;
                    }
                    spList = getSp(carsol_spC);
                }
            }
            else if (sene == 7)
            {
                if (sene2 == 1)
                {
                    page_equip = 0;
                    carsol_equip = 0;
                    carsol_equip2 = 0;
                    carsol_equipC++;
                    if (carsol_equipC > gD.PartyNum - 1)
                    {
                        carsol_equipC = 0;
                    }
                }
            }
            else if (sene == 8)
            {
                if (sene2 == 1)
                {
                    page_eSkill = 0;
                    carsol_eSkill = 0;
                    carsol_eSkillC++;
                    if (carsol_eSkillC > gD.PartyNum - 1)
                    {
                        carsol_eSkillC = 0;
                    }
                }
            }
        }
        // Lists have two columns: rows 0..4 on the left and 5..9 on the right. LEFT and RIGHT move
        // by 5 to switch column, and crossing an edge turns the page. Example: row 7 on page 0
        // plus 5 gives 12, so row 2 on page 1.
        if (keys.LEFT() || keys.num4())
        {
            so.SE(1);
            if (sene == 2 && control == 0)
            {
                carsolX_main--;
                if (carsolX_main < 0)
                {
                    // With area_main false the index wraps from 0 to 5.
                    if (!area_main)
                    {
                        carsolX_main = 5;
                    }
                }
            }
            else if (control == 1)
            {
                // Moving left from slot 2 while members 2..7 are shown brings the view back to
                // members 0..5.
                if (main_chara == 2 && carsolChara_main == 2)
                {
                    main_chara = 0;
                }
                carsolChara_main--;
                if (carsolChara_main < 0)
                {
                    carsolChara_main = 0;
                }
            }
            else if (sene == 9)
            {
                if (sene2 == 1)
                {
                    carsolX_status--;
                    if (carsolX_status < 0)
                    {
                        carsolX_status = gD.PartyNum - 1;
                    }
                }
            }
            else if (sene == 4)
            {
                if (sene2 == 1)
                {
                    // Example: row 2 on page 0 minus 5 gives -3, so row 7 on page 4, which is bag
                    // slot 47.
                    carsol_item -= 5;
                    if (carsol_item < 0)
                    {
                        carsol_item += 10;
                        page_item--;
                        if (page_item < 0)
                        {
                            page_item = 4;
                        }
                    }
                }
                else if (sene2 == 31)
                {
                    // In the waap list LEFT and RIGHT only turn pages; rows move with UP and DOWN.
                    page_waap--;
                    if (page_waap < 0)
                    {
                        page_waap = 9;
                    }
                }
            }

            else if (sene == 5)
            {
                if (sene2 == 1)
                {
                    carsol_skill -= 5;
                    if (carsol_skill < 0)
                    {
                        carsol_skill += 10;
                        page_skill--;
                        if (page_skill < 0)
                        {
                            page_skill = 9;
                        }
                    }
                }
                else if (sene2 == 15)
                {
                    page_waap--;
                    if (page_waap < 0)
                    {
                        page_waap = 9;
                    }
                }
            }
            else if (sene == 6)
            {
                if (sene2 == 1)
                {
                    carsol_sp -= 5;
                    if (carsol_sp < 0)
                    {
                        carsol_sp += 10;
                        page_sp--;
                        if (page_sp < 0)
                        {
                            page_sp = 5;
                        }
                    }
                }
            }
            else if (sene == 7)
            {
                // The equipment bag list is a single column, so LEFT and RIGHT only change the
                // page over 0..4.
                if (sene2 == 3)
                {
                    page_equip--;
                    if (page_equip < 0)
                    {
                        page_equip = 4;
                    }
                }
            }
            else if (sene == 8)
            {
                // The equipped-skill list has only two pages.
                if (sene2 == 1)
                {
                    carsol_eSkill -= 5;
                    if (carsol_eSkill < 0)
                    {
                        carsol_eSkill += 10;
                        page_eSkill--;
                        if (page_eSkill < 0)
                        {
                            page_eSkill = 1;
                        }
                    }
                }
                else if (sene2 == 3)
                {
                    carsol_skill -= 5;
                    if (carsol_skill < 0)
                    {
                        carsol_skill += 10;
                        page_skill--;
                        if (page_skill < 0)
                        {
                            page_skill = 9;
                        }
                    }
                }
            }
        }
        if (keys.RIGHT() || keys.num6())
        {
            so.SE(1);
            if (sene == 2 && control == 0)
            {
                carsolX_main++;
                if (carsolX_main > 5)
                {
                    if (!area_main)
                    {
                        carsolX_main = 0;
                    }
                }
            }
            else if (control == 1)
            {
                // Moving right from slot 5 scrolls the view to members 2..7 before the cursor
                // reaches slot 6.
                if (main_chara == 0 && carsolChara_main == 5)
                {
                    main_chara = 2;
                }
                carsolChara_main++;
                if (carsolChara_main > 7)
                {
                    carsolChara_main = 7;
                }
            }
            else if (sene == 9)
            {
                if (sene2 == 1)
                {
                    carsolX_status++;
                    if (carsolX_status >= gD.PartyNum)
                    {
                        carsolX_status = 0;
                    }
                }
            }
            else if (sene == 4)
            {
                if (sene2 == 1)
                {
                    carsol_item += 5;
                    if (carsol_item > 9)
                    {
                        carsol_item -= 10;
                        page_item++;
                        if (page_item > 4)
                        {
                            page_item = 0;
                        }
                    }
                }
                else if (sene2 == 31)
                {
                    page_waap++;
                    if (page_waap > 9)
                    {
                        page_waap = 0;
                    }

                }
            }
            else if (sene == 5)
            {
                if (sene2 == 1)
                {
                    carsol_skill += 5;
                    if (carsol_skill > 9)
                    {
                        carsol_skill -= 10;
                        page_skill++;
                        if (page_skill > 9)
                        {
                            page_skill = 0;
                        }
                    }
                }
                else if (sene2 == 15)
                {
                    page_waap++;
                    if (page_waap > 9)
                    {
                        page_waap = 0;
                    }

                }
            }
            else if (sene == 6)
            {
                if (sene2 == 1)
                {
                    carsol_sp += 5;
                    if (carsol_sp > 9)
                    {
                        carsol_sp -= 10;
                        page_sp++;
                        if (page_sp > 5)
                        {
                            page_sp = 0;
                        }
                    }
                }
            }
            else if (sene == 7)
            {
                if (sene2 == 3)
                {
                    page_equip++;
                    if (page_equip > 4)
                    {
                        page_equip = 0;
                    }
                }
            }
            else if (sene == 8)
            {
                if (sene2 == 1)
                {
                    carsol_eSkill += 5;
                    if (carsol_eSkill > 9)
                    {
                        carsol_eSkill -= 10;
                        page_eSkill++;
                        if (page_eSkill > 1)
                        {
                            page_eSkill = 0;
                        }
                    }
                }
                else if (sene2 == 3)
                {
                    carsol_skill += 5;
                    if (carsol_skill > 9)
                    {
                        carsol_skill -= 10;
                        page_skill++;
                        if (page_skill > 9)
                        {
                            page_skill = 0;
                        }
                    }
                }
            }
        }
        // UP and DOWN move one row. Main lists clamp at rows 0 and 9, while pop-up lists wrap.
        if (keys.UP() || keys.num2())
        {
            so.SE(1);
            if (control == 1)
            {
                // From the first row of panels UP gives focus back to the icon row.
                if (carsolChara_main < 2)
                {
                    control = 0;
                }
                else
                {
                    // Going up from slot 2 or 3 while scrolled brings the view back to members
                    // 0..5.
                    if (main_chara == 2)
                    {
                        if (carsolChara_main == 2 || carsolChara_main == 3)
                        {
                            main_chara = 0;
                        }
                    }
                    carsolChara_main -= 2;
                    if (carsolChara_main < 0)
                    {
                        carsolChara_main = 0;
                    }
                }
            }
            else if (control == 2)
            {
                if (sene == 3 && sene2 == 1)
                {
                    select_charaList--;
                    if (select_charaList < 0)
                    {
                        select_charaList = gD.PartyNum - 1;
                    }
                }
            }
            else if (sene == 4)
            {
                if (sene2 == 1)
                {
                    carsol_item--;
                    if (carsol_item < 0)
                    {
                        carsol_item = 0;
                    }
                }
                else if (sene2 == 3)
                {
                    carsol_itemSub--;
                    if (carsol_itemSub < 0)
                    {
                        carsol_itemSub = 3;
                    }
                }
                else if (sene2 == 5)
                {
                    select_charaList--;
                    if (select_charaList < 0)
                    {
                        select_charaList = gD.PartyNum - 1;
                    }
                }
                else if (sene2 == 7)
                {
                    carsol_sp10--;
                    if (carsol_sp10 < 0)
                    {
                        carsol_sp10 = 9;
                    }
                }
                else if (sene2 == 9)
                {
                    carsol_cListHpSp--;
                    if (carsol_cListHpSp < 0)
                    {
                        carsol_cListHpSp = 7;
                    }
                }
                else if (sene2 == 16)
                {
                    carsol_noryoku--;
                    if (carsol_noryoku < 0)
                    {
                        carsol_noryoku = gD.PartyNum - 1;
                    }
                }
                else if (sene2 == 21)
                {
                    carsol_useChalist--;
                    if (carsol_useChalist < 0)
                    {
                        carsol_useChalist = gD.PartyNum - 1;
                    }
                }
                else if (sene2 == 26)
                {
                }
                else if (sene2 == 31)
                {
                    carsol_waap--;
                    if (carsol_waap < 0)
                    {
                        carsol_waap = 9;
                    }

                }

            }
            else if (sene == 5)
            {
                if (sene2 == 1)
                {
                    carsol_skill--;
                    if (carsol_skill < 0)
                    {
                        carsol_skill = 0;
                    }
                }
                else if (sene2 == 10)
                {
                    carsol_cListHpSp--;
                    if (carsol_cListHpSp < 0)
                    {
                        carsol_cListHpSp = gD.PartyNum - 1;
                    }
                }
                else if (sene2 == 15)
                {
                    carsol_waap--;
                    if (carsol_waap < 0)
                    {
                        carsol_waap = 9;
                    }
                }

            }
            else if (sene == 6)
            {
                // In the specials screen the cursor moves on any sene2.
                carsol_sp--;
                if (carsol_sp < 0)
                {
                    carsol_sp = 0;
                }
            }
            else if (sene == 7)
            {
                if (sene2 == 1)
                {
                    carsol_equip--;
                    if (carsol_equip < 0)
                    {
                        carsol_equip = 3;
                    }
                }
                else if (sene2 == 3)
                {
                    carsol_equip2--;
                    if (carsol_equip2 < 0)
                    {
                        carsol_equip2 = 9;
                    }
                }
                else if (sene2 == 5)
                {
                    carsol_equipSub--;
                    if (carsol_equipSub < 0)
                    {
                        carsol_equipSub = 1;
                    }
                }
                else if (sene2 == 7)
                {
                    carsol_sp10--;
                    if (carsol_sp10 < 0)
                    {
                        carsol_sp10 = 9;
                    }
                }
            }
            else if (sene == 8)
            {
                if (sene2 == 1)
                {
                    carsol_eSkill--;
                    if (carsol_eSkill < 0)
                    {
                        carsol_eSkill = 0;
                    }
                }
                else if (sene2 == 3)
                {
                    carsol_skill--;
                    if (carsol_skill < 0)
                    {
                        carsol_skill = 0;
                    }
                }
            }
        }
        if (keys.DOWN() || keys.num8())
        {
            so.SE(1);
            // DOWN from the icon row moves focus to the party panels, keeping the slot in
            // carsolChara_main.
            if (sene == 2 && control == 0)
            {
                control = 1;
            }
            else if (control == 1)
            {
                // Going down from slot 4 or 5 scrolls the view to members 2..7. Example: slot 5
                // plus 2 gives 7, which is drawn in the bottom right panel.
                if (main_chara == 0)
                {
                    if (carsolChara_main == 4 || carsolChara_main == 5)
                    {
                        main_chara = 2;
                    }
                }
                carsolChara_main += 2;
                if (carsolChara_main > 7)
                {
                    carsolChara_main = 7;
                }
            }
            else if (control == 2)
            {
                if (sene == 3 && sene2 == 1)
                {
                    select_charaList++;
                    if (select_charaList > gD.PartyNum - 1)
                    {
                        select_charaList = 0;
                    }
                }
            }
            else if (sene == 4)
            {
                if (sene2 == 1)
                {
                    carsol_item++;
                    if (carsol_item > 9)
                    {
                        carsol_item = 9;
                    }
                }
                else if (sene2 == 3)
                {
                    carsol_itemSub++;
                    if (carsol_itemSub > 3)
                    {
                        carsol_itemSub = 0;
                    }
                }
                else if (sene2 == 5)
                {
                    select_charaList++;
                    if (select_charaList > gD.PartyNum - 1)
                    {
                        select_charaList = 0;
                    }
                }
                else if (sene2 == 7)
                {
                    carsol_sp10++;
                    if (carsol_sp10 > 9)
                    {
                        carsol_sp10 = 0;
                    }
                }
                else if (sene2 == 9)
                {
                    carsol_cListHpSp++;
                    if (carsol_cListHpSp > 7)
                    {
                        carsol_cListHpSp = 0;
                    }
                }
                else if (sene2 == 16)
                {
                    carsol_noryoku++;
                    if (carsol_noryoku > gD.PartyNum - 1)
                    {
                        carsol_noryoku = 0;
                    }
                }
                else if (sene2 == 21)
                {
                    carsol_useChalist++;
                    if (carsol_useChalist > gD.PartyNum - 1)
                    {
                        carsol_useChalist = 0;
                    }
                }
                else if (sene2 == 26)
                {
                }
                else if (sene2 == 31)
                {
                    carsol_waap++;
                    if (carsol_waap > 9)
                    {
                        carsol_waap = 0;
                    }
                }
            }
            else if (sene == 5)
            {
                if (sene2 == 1)
                {
                    carsol_skill++;
                    if (carsol_skill > 9)
                    {
                        carsol_skill = 9;
                    }
                }
                else if (sene2 == 10)
                {
                    carsol_cListHpSp++;
                    if (carsol_cListHpSp > gD.PartyNum - 1)
                    {
                        carsol_cListHpSp = 0;
                    }
                }
                else if (sene2 == 15)
                {
                    carsol_waap++;
                    if (carsol_waap > 9)
                    {
                        carsol_waap = 0;
                    }
                }
            }
            else if (sene == 6)
            {
                carsol_sp++;
                if (carsol_sp > 9)
                {
                    carsol_sp = 9;
                }
            }
            else if (sene == 7)
            {
                if (sene2 == 1)
                {
                    carsol_equip++;
                    if (carsol_equip > 3)
                    {
                        carsol_equip = 0;
                    }
                }
                else if (sene2 == 3)
                {
                    carsol_equip2++;
                    if (carsol_equip2 > 9)
                    {
                        carsol_equip2 = 0;
                    }
                }
                else if (sene2 == 5)
                {
                    carsol_equipSub++;
                    if (carsol_equipSub > 1)
                    {
                        carsol_equipSub = 0;
                    }
                }
                else if (sene2 == 7)
                {
                    carsol_sp10++;
                    if (carsol_sp10 > 9)
                    {
                        carsol_sp10 = 0;
                    }
                }
            }
            else if (sene == 8)
            {
                if (sene2 == 1)
                {
                    carsol_eSkill++;
                    if (carsol_eSkill > 9)
                    {
                        carsol_eSkill = 9;
                    }
                }
                else if (sene2 == 3)
                {
                    carsol_skill++;
                    if (carsol_skill > 9)
                    {
                        carsol_skill = 9;
                    }
                }
            }
        }
        // The fade-in runs in the draw section, so sene moves from 0 to 2 on the first call after
        // on_In was cleared.
        if (sene == 0)
        {
            if (!on_In)
            {
                sene = 2;
            }
        }
        // Waits for the fade out drawn below to finish; then the images are freed and the map
        // scene is requested.
        if (sene == 1)
        {
            if (!on_Out)
            {
                meD.disposeImg();
                sn.nextSene = sn.MAP;
                goto END;
            }
        }
        if (sene == 2)
        {
            if (sene2 == 0)
            {
                draw_main = true;
                sene2++;
            }
            else if (sene2 == 1)
            {
            }
        }
        if (sene == 3)
        {
            if (sene2 == 0)
            {
                draw_charaList = true;
                sene2++;
            }
            else if (sene2 == 1)
            {
            }
        }
        // Entry steps: even steps open a panel and move on to the odd step that waits for a key.
        // Steps 10, 17 and 22 are timed result steps that close the list and return to the item
        // list.
        if (sene == 4)
        {
            if (sene2 == 0)
            {
                sene2++;
                draw_item = true;
                // Shows the bag of the member picked in the member list, starting on page 0, row
                // 0.
                carsolX_item = select_charaList;
                carsol_item = 0;
                page_item = 0;
            }
            else if (sene2 == 1)
            {

            }
            else if (sene2 == 2)
            {
                draw_itemSub = true;
                carsol_itemSub = 0;
                sene2++;
            }
            else if (sene2 == 3)
            {

            }
            else if (sene2 == 4)
            {
                draw_charaList = true;
                sene2++;
                // The give list always starts with the cursor on member 0.
                select_charaList = 0;
            }
            else if (sene2 == 5)
            {

            }
            else if (sene2 == 6)
            {
                draw_sp10 = true;
                sene2++;
                carsol_sp10 = 0;
            }
            else if (sene2 == 7)
            {

            }

            else if (sene2 == 8)
            {
                draw_cListHpSp = true;
                sene2++;
                carsol_cListHpSp = 0;
            }
            else if (sene2 == 9)
            {

            }

            else if (sene2 == 10)
            {
                // Example: with taiki 25, wait reaches 26 on the 26th call, so the list closes
                // back to sene2 1 and everyone is cleared.
                wait++;
                if (wait > taiki)
                {
                    wait = 0;
                    draw_itemSub = false;
                    sene2 = 1;
                    draw_cListHpSp = false;
                    everyone = false;
                }
            }
            else if (sene2 == 15)
            {
                // Step 15 only moves to 16, where the stat list waits; draw_noryoku was already
                // raised when the kind was read.
                sene2++;

            }

            else if (sene2 == 17)
            {
                wait++;
                if (wait > taiki)
                {
                    wait = 0;
                    draw_itemSub = false;
                    sene2 = 1;
                    draw_noryoku = false;
                }
            }
            else if (sene2 == 20)
            {
                sene2++;
            }
            else if (sene2 == 22)
            {
                wait++;
                if (wait > taiki)
                {
                    wait = 0;
                    draw_itemSub = false;
                    sene2 = 1;
                    draw_useChalist = false;
                }
            }
            else if (sene2 == 25)
            {
                sene2++;
            }
            else if (sene2 == 27)
            {
            }

            else if (sene2 == 30)
            {
                sene2++;
            }
            else if (sene2 == 32)
            {
                // Once a waap item is applied the menu fades out to the map.
                sene = 1;
                on_Out = true;

            }
        }
        if (sene == 5)
        {
            if (sene2 == 0)
            {
                sene2++;
                draw_skill = true;
                // Shows the member chosen in the list; select_charaList stays on that member and
                // pays the costs.
                carsol_skillC = select_charaList;
            }
            else if (sene2 == 1)
            {

            }
        }
        if (sene == 6)
        {
            if (sene2 == 0)
            {
                sene2++;
                draw_sp = true;
                carsol_spC = select_charaList;

                // spList is rebuilt from the chosen member's own and equipped specials.
                spList = getSp(carsol_spC);
            }
            else if (sene2 == 1)
            {

            }
        }
        if (sene == 7)
        {
            if (sene2 == 0)
            {
                sene2++;
                draw_equip = true;
                // Starts on worn slot 0 and bag page 0 with mode_equip 0, so no bag highlight
                // shows.
                carsol_equipC = select_charaList;
                carsol_equip = 0;
                carsol_equip2 = 0;
                page_equip = 0;
                mode_equip = 0;

            }
            else if (sene2 == 1)
            {

            }

            else if (sene2 == 2)
            {

                // Bag mode turns on the bag highlight and the stat preview.
                mode_equip = 1;
                sene2++;
            }

            else if (sene2 == 3)
            {

            }
            else if (sene2 == 4)
            {
                draw_equipSub = true;
                carsol_equipSub = 0;
                sene2++;
            }
            else if (sene2 == 5)
            {

            }

            else if (sene2 == 6)
            {
                draw_sp10 = true;
                sene2++;
                carsol_sp10 = 0;
            }
            else if (sene2 == 7)
            {

            }


        }
        if (sene == 8)
        {
            if (sene2 == 0)
            {
                sene2++;
                draw_eSkill = true;
                carsol_eSkillC = select_charaList;
                carsol_eSkill = 0;
                page_eSkill = 0;
            }
            else if (sene2 == 1)
            {
            }
            else if (sene2 == 2)
            {
                // Swaps panels: the same member's learned-skill list replaces the equipped list.
                draw_eSkill = false;

                sene2++;
                draw_skill = true;
                carsol_skillC = carsol_eSkillC;
            }
            else if (sene2 == 3)
            {
            }
        }
        if (sene == 9)
        {
            if (sene2 == 0)
            {
                // Starts on the chosen member; LEFT and RIGHT then cycle carsolX_status.
                carsolX_status = select_charaList;
                sene2++;
                draw_status = true;

            }
            else if (sene2 == 1)
            {
            }
        }

        // When drawSkip is true, the fades, the panel pulse and fC do not advance this call
        // either, since they all run in the draw section.
        if (PixelDraw.drawSkip())
        {
            goto END;
        }
        tDd.setColor(g, 0, 0, 0);
        tDd.fillRect(g, 0, 0, 240, 240);
        // Tiles the 64-pixel background in a 4 by 4 grid, starting 19 pixels down.
        for (int j = 0; j < 4; j++)
        {
            for (int i = 0; i < 4; i++)
            {
                tDd.drawImage(g, meD.img_back, i * 64, j * 64 + 19);
            }
        }

        tDd.setColor(g, 0, 0, 0);
        tDd.fillRect(g, 0, 223, 240, 50);

        if (draw_main)
        {
            tDd.drawImage(g, meD.img[7], 0, 20);
            string[] itemS = {
              "アイテム",
              "スキル",
              "特　能",
              "装　備",
              "スキル装備",
              "ステータス"

            };
            tDd.setColor(g, 167, 265, 255);
            tDd.drawString(g, itemS[carsolX_main], 6, 25 + 7);
            int cursolWait;
            // fC % 12 switches the icon cursor frame every 6 drawn frames; the second frame is
            // taken 25 pixels over in the cursor strip.
            if (fC % 12 < 6)
            {
                cursolWait = 0;
            }
            else
            {
                cursolWait = 1;
            }
            tDd.drawImage(g, meD.img[0], 3 + 25 * carsolX_main, 36, 0 + 25 * cursolWait, 0, 25, 25);
            tDd.drawImage(g, meD.img[1], 166, 30);

            // Gold is drawn with 8 digit places, and cB draws the play time beside it.
            tDd.drawStringNum(g, gD.gold, 8, 185, 43);
            cB.playTime(195, 55);

            // Six panels in two columns and three rows show members main_chara to main_chara + 5,
            // and slots at or past PartyNum get the empty panel. Example: j = 3 gives column 1,
            // row 1, drawn at (121, 119).
            for (int j = 0; j < 6; j++)
            {
                int x = j % 2;
                int y = j / 2;
                int chara = j + main_chara;
                if (chara < gD.PartyNum)
                {
                    tDd.drawImage(g, meD.img[14], 2 + x * 119, 67 + y * 52, 0, 0, 117, 50);

                    // The pulse only advances while the cursor is on a panel. Alpha is set back to
                    // 255 right after, so later draws of the same image are opaque.
                    if (control == 1 && chara == carsolChara_main)
                    {
                        if (alpha_mode == 0)
                        {
                            alpha -= 3;
                        }
                        else if (alpha_mode == 1)
                        {
                            alpha += 3;
                        }
                        if (alpha > 255)
                        {
                            alpha = 255;
                            alpha_mode = 0;
                        }
                        else if (alpha < 50)
                        {
                            alpha = 50;
                            alpha_mode = 1;
                        }
                        meD.img[14].setAlpha(alpha);
                        tDd.drawImage(g, meD.img[14], 2 + x * 119, 67 + y * 52, 0, 100, 117, 50);
                        meD.img[14].setAlpha(255);
                    }

                    tDd.drawImage(g, meD.img[14], 2 + x * 119, 67 + y * 52, 0, 50, 117, 50);//名前パネル
                    // The sprite row is Chara column 0 minus 1, 23 pixels per row.
                    tDd.drawImage(g, meD.img[2], 6 + x * 119, 81 + y * 52, 0, 0 + 23 * (gD.Chara[chara][0] - 1), 52, 23);//キャラ
                    tDd.setColor(g, 255, 255, 255);
                    tDd.drawString(g, gD.CharaS[chara][0], 6 + x * 119, 78 + y * 52);//キャラ名

                    tDd.drawStringNum(g, gD.Chara[chara][2], 3, 77 + x * 119, 90 + y * 52);
                    tDd.drawStringNum(g, gD.Chara[chara][3] + gD.Chara[chara][10], 3, 101 + x * 119, 90 + y * 52);
                    tDd.drawStringNum(g, gD.Chara[chara][4], 3, 77 + x * 119, 102 + y * 52);
                    tDd.drawStringNum(g, gD.Chara[chara][5] + gD.Chara[chara][11], 3, 101 + x * 119, 102 + y * 52);
                    tDd.drawStringNum(g, gD.Chara[chara][1], 2, 23 + x * 119, 115 + y * 52);


                    // needExp is gD.Lv[0] through Lv[level - 1] summed, minus Chara column 16, and
                    // stays 0 at level 98 and above. Example: level 3 with Lv 10, 20, 30 and
                    // column 16 at 45 gives 15.
                    int needExp = 0;
                    if (gD.Chara[chara][1] < 98)
                    {
                        for (int i = 0; i < gD.Chara[chara][1]; i++)
                        {
                            needExp += gD.Lv[i];
                        }
                        needExp -= gD.Chara[chara][16];
                    }
                    tDd.drawStringNum(g, needExp, 8, 69 + x * 119, 115 + y * 52);//EXP
                    // Panels for members 0..3 get an extra marker image.
                    if (chara < 4)
                    {
                        tDd.drawImage(g, meD.img[3], 95 + x * 119, 68 + y * 52);
                    }
                    // The member picked first for a swap shows a blinking marker: its frame flips
                    // every 8 drawn frames and it bobs one pixel every 5.
                    if (charaChangeMode == 1 && chara == charaChange)
                    {
                        int wa;
                        if (fC % 16 < 8)
                        {
                            wa = 1;
                        }
                        else
                        {
                            wa = 0;
                        }
                        int wai;
                        if (fC % 10 < 5)
                        {
                            wai = 1;
                        }
                        else
                        {
                            wai = 0;
                        }
                        tDd.drawImage(g, gD.img[0], 100 + x * 119, 100 + y * 52 + wai, 0 + 13 * wa, 0, 13, 16);
                    }
                }
                else
                {
                    tDd.drawImage(g, meD.img[14], 2 + x * 119, 67 + y * 52, 0, 150, 117, 50);//名前パネル
                    if (control == 1 && chara == carsolChara_main)
                    {
                        if (alpha_mode == 0)
                        {
                            alpha -= 3;
                        }
                        else if (alpha_mode == 1)
                        {
                            alpha += 3;
                        }
                        if (alpha > 255)
                        {
                            alpha = 255;
                            alpha_mode = 0;
                        }
                        else if (alpha < 50)
                        {
                            alpha = 50;
                            alpha_mode = 1;
                        }
                        meD.img[14].setAlpha(alpha);
                        tDd.drawImage(g, meD.img[14], 2 + x * 119, 67 + y * 52, 0, 100, 117, 50);
                        meD.img[14].setAlpha(255);
                    }
                }
            }
        }
        if (draw_item)
        {
            tDd.drawImage(g, meD.img[8], 0, 20);
            tDd.setColor(g, 255, 255, 255);
            tDd.drawString(g, gD.CharaS[carsolX_item][0], 2, 31);
            tDd.drawImage(g, meD.img[15], (240 - meD.img[15].getWidth()) / 2, 60, 0, 0, 236, 89);
            tDd.drawImage(g, meD.img[9], (240 - meD.img[9].getWidth()) / 2, 170);

            int x = 0;
            int y = 0;
            // The highlight bar sits in the left column for rows 0..4 and the right column for
            // rows 5..9, 13 pixels per row from y 83.
            if (carsol_item < 5)
            {
                x = 4;
                y = 83 + 13 * carsol_item;
            }
            else
            {
                x = 120;
                y = 83 + 13 * (carsol_item - 5);
            }
            tDd.alpha(meD.img[15]);
            tDd.drawImage(g, meD.img[15], x, y, 0, 89, 113, 9);
            meD.img[15].setAlpha(255);

            tDd.setColor(g, 255, 255, 255);
            tDd.drawString(g, "" + (page_item + 1), 215, 73);
            for (int i = 0; i < 10; i++)
            {
                if (i < 5)
                {
                    x = 6;
                    y = i;
                }
                else
                {
                    x = 122;
                    y = i - 5;
                }
                { //アイテム名
                    if (gD.CharaItem[carsolX_item][i + page_item * 10] > 0)
                    {
                        int n = gD.getItemIndex(gD.CharaItem[carsolX_item][i + page_item * 10]);
                        // The icon is chosen by the item's kind, 12 pixels per kind in the icon
                        // strip.
                        tDd.drawImage(g, meD.img[4], x, 92 + y * 13 - 10, 0 + 12 * gD.item[n][5], 0, 12, 12);
                        tDd.setColor(g, 255, 255, 255);
                        string s = "　" + gD.itemS[n][0];
                        // A level above 0 is shown as " +n" after the name.
                        if (gD.CharaItemLv[carsolX_item][i + page_item * 10] > 0)
                        {
                            s += " +" + gD.CharaItemLv[carsolX_item][i + page_item * 10];
                        }
                        tDd.drawString(g, s, x + 3, 92 + y * 13);
                    }
                }
            }
            //アイテム説明
            if (gD.CharaItem[carsolX_item][carsol_item + page_item * 10] > 0)
            {
                int n = gD.getItemIndex(gD.CharaItem[carsolX_item][carsol_item + page_item * 10]);
                tDd.drawString(g, gD.itemS[n][1], 6, 198);
                // Kind 1 items also show their itemOp columns 1..6 in blue.
                if (gD.item[n][5] == 1)
                {
                    tDd.setColor(g, 140, 140, 255);
                    tDd.drawString(g, "HP" + gD.itemOp[n][1] +
                        " SP" + gD.itemOp[n][2] +
                        " 力" + gD.itemOp[n][3] +
                        " 守" + gD.itemOp[n][4] +
                        " 早" + gD.itemOp[n][5] +
                        " 魔" + gD.itemOp[n][6], 7, 198 + 13);
                }
            }
        }
        if (draw_itemSub)
        {
            // The action box highlight moves 13 pixels per row of carsol_itemSub.
            tDd.drawImage(g, meD.img[16], 180, 110, 0, 0, 41, 65);
            tDd.alpha(meD.img[16]);
            tDd.drawImage(g, meD.img[16], 183, 110 + 13 + 13 * carsol_itemSub, 0, 65, 35, 11);
            meD.img[16].setAlpha(255);
            string[] itemS = {
                "つかう",
                "わたす",
                "すてる",
                "特　能"};
            for (int i = 0; i < 4; i++)
            {
                tDd.setColor(g, 255, 255, 255);
                tDd.drawString(g, itemS[i], 183, 110 + 13 + i * 13 + 10);
            }

        }
        if (draw_skill)
        {
            tDd.drawImage(g, meD.img[8], 0, 20);
            tDd.setColor(g, 255, 255, 255);
            tDd.drawString(g, gD.CharaS[carsol_skillC][0], 2, 31);
            tDd.drawImage(g, meD.img[17], (240 - meD.img[17].getWidth()) / 2, 60, 0, 0, 236, 89);
            tDd.drawImage(g, meD.img[9], (240 - meD.img[9].getWidth()) / 2, 170);

            int x = 0;
            int y = 0;
            if (carsol_skill < 5)
            {
                x = 4;
                y = 83 + 13 * carsol_skill;
            }
            else
            {
                x = 120;
                y = 83 + 13 * (carsol_skill - 5);
            }
            tDd.alpha(meD.img[17]);
            tDd.drawImage(g, meD.img[17], x, y, 0, 89, 113, 9);
            meD.img[17].setAlpha(255);
            tDd.setColor(g, 255, 255, 255);
            tDd.drawStringNum(g, page_skill + 1, 2, 205, 74);
            for (int i = 0; i < 10; i++)
            {
                if (i < 5)
                {
                    x = 6;
                    y = i;
                }
                else
                {
                    x = 122;
                    y = i - 5;
                }
                {
                    // A skill that this member also has in CharaSkillEquip is drawn light blue.
                    if (CharaSkill[carsol_skillC][i + page_skill * 10] > 0)
                    {
                        int n = gD.getSkillIndex(CharaSkill[carsol_skillC][i + page_skill * 10]);
                        // The icon cell comes from skill column 2: the ones digit picks the column
                        // at 10 pixels, the rest picks the row at 20 pixels. Example: 23 gives
                        // (30, 40).
                        int sx = (gD.skill[n][2] % 10) * 10;
                        int sy = (gD.skill[n][2] / 10) * 20;

                        tDd.drawImage(g, meD.img[36], x, 92 + y * 13 - 10, 0 + sx, 0 + sy, 10, 10);
                        tDd.setColor(g, 255, 255, 255);
                        for (int j = 0; j < GameData.CharaSkillEquipMax; j++)
                        {
                            if (CharaSkill[carsol_skillC][i + page_skill * 10] == gD.CharaSkillEquip[carsol_skillC][j])
                            {
                                tDd.setColor(g, 155, 220, 255);
                                break;
                            }
                        }
                        tDd.drawString(g, "　" + gD.skillS[n][0], x, 92 + y * 13);
                    }
                }
            }
            if (CharaSkill[carsol_skillC][carsol_skill + page_skill * 10] > 0)
            {
                int n = gD.getSkillIndex(CharaSkill[carsol_skillC][carsol_skill + page_skill * 10]);

                tDd.setColor(g, 255, 255, 255);
                tDd.drawString(g, gD.skillS[n][1], 6, 198);
                tDd.setColor(g, 155, 220, 255);
                tDd.drawString(g, "HP   SP   T", 56, 211);
                tDd.setColor(g, 255, 255, 255);
                // Shows skill columns 8 and 9, the HP and SP cost, padded by tCw.String_space,
                // then column 7.
                tDd.drawString(g, "  " + tCw.String_space(gD.skill[n][8], 3) + "  " + tCw.String_space(gD.skill[n][9], 3) + " " + gD.skill[n][7], 56, 211);
            }
        }

        if (draw_eSkill)
        {
            tDd.drawImage(g, meD.img[8], 0, 20);
            tDd.setColor(g, 255, 255, 255);
            tDd.drawString(g, gD.CharaS[carsol_eSkillC][0], 2, 31);
            tDd.drawImage(g, meD.img[35], (240 - meD.img[35].getWidth()) / 2, 60, 0, 0, 236, 89);
            tDd.drawImage(g, meD.img[9], (240 - meD.img[9].getWidth()) / 2, 170);

            int x = 0;
            int y = 0;
            if (carsol_eSkill < 5)
            {
                x = 4;
                y = 83 + 13 * carsol_eSkill;
            }
            else
            {
                x = 120;
                y = 83 + 13 * (carsol_eSkill - 5);
            }
            tDd.alpha(meD.img[35]);
            tDd.drawImage(g, meD.img[35], x, y, 0, 89, 113, 9);
            meD.img[35].setAlpha(255);
            tDd.setColor(g, 255, 255, 255);
            tDd.drawString(g, "" + (page_eSkill + 1), 210, 74);
            for (int i = 0; i < 10; i++)
            {
                if (i < 5)
                {
                    x = 6;
                    y = i;
                }
                else
                {
                    x = 122;
                    y = i - 5;
                }
                {
                    // Reads equipped-skill ids straight from gD.CharaSkillEquip, while the skill
                    // list reads the filtered CharaSkill.
                    if (gD.CharaSkillEquip[carsol_eSkillC][i + page_eSkill * 10] > 0)
                    {
                        int n = gD.getSkillIndex(gD.CharaSkillEquip[carsol_eSkillC][i + page_eSkill * 10]);
                        int sx = (gD.skill[n][2] % 10) * 10;
                        int sy = (gD.skill[n][2] / 10) * 20;

                        tDd.drawImage(g, meD.img[36], x, 92 + y * 13 - 10, 0 + sx, 0 + sy, 10, 10);
                        tDd.setColor(g, 255, 255, 255);

                        tDd.drawString(g, "　" + gD.skillS[n][0], x, 92 + y * 13);
                    }
                }
            }
            if (gD.CharaSkillEquip[carsol_eSkillC][carsol_eSkill + page_eSkill * 10] > 0)
            {
                int n = gD.getSkillIndex(gD.CharaSkillEquip[carsol_eSkillC][carsol_eSkill + page_eSkill * 10]);

                tDd.setColor(g, 255, 255, 255);
                tDd.drawString(g, gD.skillS[n][1], 6, 198);
                tDd.setColor(g, 155, 220, 255);
                tDd.drawString(g, "HP   SP   T", 56, 211);
                tDd.setColor(g, 255, 255, 255);
                tDd.drawString(g, "  " + tCw.String_space(gD.skill[n][8], 3) + "  " + tCw.String_space(gD.skill[n][9], 3) + " " + gD.skill[n][7], 56, 211);
            }
        }
        if (draw_sp)
        {
            tDd.drawImage(g, meD.img[8], 0, 20);
            tDd.setColor(g, 255, 255, 255);
            tDd.drawString(g, gD.CharaS[carsol_spC][0], 2, 31);
            tDd.drawImage(g, meD.img[18], (240 - meD.img[18].getWidth()) / 2, 60, 0, 0, 236, 89);
            tDd.drawImage(g, meD.img[9], (240 - meD.img[9].getWidth()) / 2, 170);

            int x = 0;
            int y = 0;
            if (carsol_sp < 5)
            {
                x = 4;
                y = 83 + 13 * carsol_sp;
            }
            else
            {
                x = 120;
                y = 83 + 13 * (carsol_sp - 5);
            }
            tDd.alpha(meD.img[18]);
            tDd.drawImage(g, meD.img[18], x, y, 0, 89, 113, 9);
            meD.img[18].setAlpha(255);
            tDd.setColor(g, 255, 255, 255);
            tDd.drawString(g, "" + (page_sp + 1), 215, 74);
            for (int i = 0; i < 10; i++)
            {
                if (i < 5)
                {
                    x = 6;
                    y = i;
                }
                else
                {
                    x = 122;
                    y = i - 5;
                }
                {
                    // spList holds ids from the member's own specials and worn gear; entries of 0
                    // or less are left blank.
                    if (spList[i + page_sp * 10] > 0)
                    {
                        int n = gD.getSpecialIndex(spList[i + page_sp * 10]);
                        tDd.setColor(g, 255, 255, 255);

                        tDd.drawString(g, gD.specialS[n][0], x, 92 + y * 13);
                    }
                }
            }
            if (spList[carsol_sp + page_sp * 10] > 0)
            {
                int n = gD.getSpecialIndex(spList[carsol_sp + page_sp * 10]);
                tDd.setColor(g, 255, 255, 255);

                tDd.drawString(g, gD.specialS[n][1], 6, 198);
                tDd.setColor(g, 255, 255, 255);
                tDd.drawString(g, "", 6, 211);
            }
        }
        if (draw_equip)
        {
            tDd.drawImage(g, meD.img[8], 0, 20);
            tDd.setColor(g, 255, 255, 255);
            tDd.drawString(g, gD.CharaS[carsol_equipC][0], 2, 31);
            tDd.drawImage(g, meD.img[19], 3, 40, 0, 0, 112, 69);
            tDd.drawImage(g, meD.img[21], 5, 118);
            tDd.drawImage(g, meD.img[20], 120, 20 + 3, 0, 0, 113, 143);
            tDd.drawImage(g, meD.img[9], (240 - meD.img[9].getWidth()) / 2, 170);
            tDd.alpha(meD.img[19]);
            tDd.drawImage(g, meD.img[19], 20, 55 + carsol_equip * 13, 0, 69, 93, 11);
            meD.img[19].setAlpha(255);
            // The bag highlight shows only from mode_equip 1 on, 12 pixels per row.
            if (mode_equip > 0)
            {
                tDd.alpha(meD.img[20]);
                tDd.drawImage(g, meD.img[20], 122, 45 + carsol_equip2 * 12, 0, 143, 106, 9);
                meD.img[20].setAlpha(255);
            }
            tDd.setColor(g, 255, 255, 255);
            tDd.drawString(g, "" + (page_equip + 1), 210, 36);
            // Worn items come from Chara columns 17..20, with their levels in CharaEquipLv.
            for (int i = 0; i < 4; i++)
            {
                if (gD.Chara[carsol_equipC][17 + i] > 0)
                {
                    int n = gD.getItemIndex(gD.Chara[carsol_equipC][17 + i]);
                    int lv = gD.CharaEquipLv[carsol_equipC][0 + i];
                    string added = "";
                    if (lv > 0)
                    {
                        added = " +" + lv;
                    }
                    tDd.drawString(g, gD.itemS[n][0] + added, 22, 65 + 13 * i);
                }
            }
            // The preview deltas stay 0 unless the bag item under the cursor fits the chosen slot.
            int u_h = 0;
            int u_s = 0;
            int u_t = 0;
            int u_si = 0;
            int u_so = 0;
            int u_ma = 0;
            if (mode_equip > 0)
            {
                if (gD.CharaItem[carsol_equipC][carsol_equip2 + page_equip * 10] > 0)
                {
                    int n = gD.getItemIndex(gD.CharaItem[carsol_equipC][carsol_equip2 + page_equip * 10]);
                    if (gD.item[n][5] == 1 && gD.itemOp[n][0] == equip_g)
                    {
                        // Preview of the stat change. The new item's base stat is doubled when
                        // itemOp column 12 matches the shown member's id, and each level
                        // adds 2. The worn item is then subtracted. Example: HP 10 at +1, worn HP
                        // 8 at +0 gives +4.
                        int baksina = 1;
                        if (gD.itemOp[n][12] != -1)
                        {
                            if (gD.itemOp[n][12] == gD.PartyChara[carsol_equipC])
                            {
                                baksina = 2;
                            }
                        }
                        // With an empty worn slot the delta is just the new item's values.
                        if (gD.Chara[carsol_equipC][17 + carsol_equip] > 0)
                        {
                            int n2 = gD.getItemIndex(gD.Chara[carsol_equipC][17 + carsol_equip]);
                            u_h = gD.itemOp[n][1] * baksina + 2 * gD.CharaItemLv[carsol_equipC][carsol_equip2 + page_equip * 10] - (gD.itemOp[n2][1] + gD.CharaEquipLv[carsol_equipC][carsol_equip] * 2);
                            u_s = gD.itemOp[n][2] * baksina + 2 * gD.CharaItemLv[carsol_equipC][carsol_equip2 + page_equip * 10] - (gD.itemOp[n2][2] + gD.CharaEquipLv[carsol_equipC][carsol_equip] * 2);
                            u_t = gD.itemOp[n][3] * baksina + 2 * gD.CharaItemLv[carsol_equipC][carsol_equip2 + page_equip * 10] - (gD.itemOp[n2][3] + gD.CharaEquipLv[carsol_equipC][carsol_equip] * 2);
                            u_si = gD.itemOp[n][4] * baksina + 2 * gD.CharaItemLv[carsol_equipC][carsol_equip2 + page_equip * 10] - (gD.itemOp[n2][4] + gD.CharaEquipLv[carsol_equipC][carsol_equip] * 2);
                            u_so = gD.itemOp[n][5] * baksina + 2 * gD.CharaItemLv[carsol_equipC][carsol_equip2 + page_equip * 10] - (gD.itemOp[n2][5] + gD.CharaEquipLv[carsol_equipC][carsol_equip] * 2);
                            u_ma = gD.itemOp[n][6] * baksina + 2 * gD.CharaItemLv[carsol_equipC][carsol_equip2 + page_equip * 10] - (gD.itemOp[n2][6] + gD.CharaEquipLv[carsol_equipC][carsol_equip] * 2);
                        }
                        else
                        {
                            u_h = gD.itemOp[n][1] * baksina + 2 * gD.CharaItemLv[carsol_equipC][carsol_equip2 + page_equip * 10];
                            u_s = gD.itemOp[n][2] * baksina + 2 * gD.CharaItemLv[carsol_equipC][carsol_equip2 + page_equip * 10];
                            u_t = gD.itemOp[n][3] * baksina + 2 * gD.CharaItemLv[carsol_equipC][carsol_equip2 + page_equip * 10];
                            u_si = gD.itemOp[n][4] * baksina + 2 * gD.CharaItemLv[carsol_equipC][carsol_equip2 + page_equip * 10];
                            u_so = gD.itemOp[n][5] * baksina + 2 * gD.CharaItemLv[carsol_equipC][carsol_equip2 + page_equip * 10];
                            u_ma = gD.itemOp[n][6] * baksina + 2 * gD.CharaItemLv[carsol_equipC][carsol_equip2 + page_equip * 10];
                        }
                    }
                }
            }
            tDd.setColor(g, 255, 255, 255);
            tDd.drawString(g, "HP     SP", 10, 134);
            tDd.drawString(g, "力     守", 10, 147);
            tDd.drawString(g, "早     魔", 10, 160);

            // Each delta is grey when 0, blue with a plus sign when positive, and red when
            // negative, where the value carries its own minus sign. The second stat in each row is
            // pushed right with spaces.
            if (u_h == 0)
            {
                tDd.setColor(g, 120, 120, 120);
                tDd.drawString(g, "  +" + u_h, 10, 134);
            }
            else if (u_h > 0)
            {
                tDd.setColor(g, 140, 140, 255);
                tDd.drawString(g, "  +" + u_h, 10, 134);
            }
            else if (u_h < 0)
            {
                tDd.setColor(g, 255, 0, 0);
                tDd.drawString(g, "  " + u_h, 10, 134);
            }

            if (u_s == 0)
            {
                tDd.setColor(g, 120, 120, 120);
                tDd.drawString(g, "         +" + u_s, 10, 134);
            }
            else if (u_s > 0)
            {
                tDd.setColor(g, 140, 140, 255);
                tDd.drawString(g, "         +" + u_s, 10, 134);
            }
            else if (u_s < 0)
            {
                tDd.setColor(g, 255, 0, 0);
                tDd.drawString(g, "         " + u_s, 10, 134);
            }

            if (u_t == 0)
            {
                tDd.setColor(g, 120, 120, 120);
                tDd.drawString(g, "  +" + u_t, 10, 147);
            }
            else if (u_t > 0)
            {
                tDd.setColor(g, 140, 140, 255);
                tDd.drawString(g, "  +" + u_t, 10, 147);
            }
            else if (u_t < 0)
            {
                tDd.setColor(g, 255, 0, 0);
                tDd.drawString(g, "  " + u_t, 10, 147);
            }
            if (u_si == 0)
            {
                tDd.setColor(g, 120, 120, 120);
                tDd.drawString(g, "         +" + u_si, 10, 147);
            }
            else if (u_si > 0)
            {
                tDd.setColor(g, 140, 140, 255);
                tDd.drawString(g, "         +" + u_si, 10, 147);
            }
            else if (u_si < 0)
            {
                tDd.setColor(g, 255, 0, 0);
                tDd.drawString(g, "         " + u_si, 10, 147);
            }

            if (u_so == 0)
            {
                tDd.setColor(g, 120, 120, 120);
                tDd.drawString(g, "  +" + u_so, 10, 160);
            }
            else if (u_so > 0)
            {
                tDd.setColor(g, 140, 140, 255);
                tDd.drawString(g, "  +" + u_so, 10, 160);
            }
            else if (u_so < 0)
            {
                tDd.setColor(g, 255, 0, 0);
                tDd.drawString(g, "  " + u_so, 10, 160);
            }

            if (u_ma == 0)
            {
                tDd.setColor(g, 120, 120, 120);
                tDd.drawString(g, "         +" + u_ma, 10, 160);
            }
            else if (u_ma > 0)
            {
                tDd.setColor(g, 140, 140, 255);
                tDd.drawString(g, "         +" + u_ma, 10, 160);
            }
            else if (u_ma < 0)
            {
                tDd.setColor(g, 255, 0, 0);
                tDd.drawString(g, "         " + u_ma, 10, 160);
            }
            for (int i = 0; i < 10; i++)
            {
                int x = 123;
                int y = 54 + 12 * i;
                { //アイテム名
                    if (gD.CharaItem[carsol_equipC][i + page_equip * 10] > 0)
                    {
                        int n = gD.getItemIndex(gD.CharaItem[carsol_equipC][i + page_equip * 10]);
                        tDd.drawImage(g, meD.img[4], x, y - 10, 0 + 12 * gD.item[n][5], 0, 12, 12);
                        tDd.setColor(g, 255, 255, 255);
                        string s = "　" + gD.itemS[n][0];
                        if (gD.CharaItemLv[carsol_equipC][i + page_equip * 10] > 0)
                        {
                            s += " +" + gD.CharaItemLv[carsol_equipC][i + page_equip * 10];
                        }
                        tDd.drawString(g, s, x, y);
                    }
                }
            }
            // The description shows the worn item in mode 0 and the bag item in mode 1, with stats
            // only for kind 1; mode 2 leaves it blank.
            string[] item = { "", "" };
            if (mode_equip == 0)
            {
                //アイテム説明
                if (gD.Chara[carsol_equipC][17 + carsol_equip] > 0)
                {
                    int n = gD.getItemIndex(gD.Chara[carsol_equipC][17 + carsol_equip]);
                    item[0] = gD.itemS[n][1];
                    item[1] = "HP" + gD.itemOp[n][1] + " SP" + gD.itemOp[n][2] + " 力" +
                        gD.itemOp[n][3] + " 守" + gD.itemOp[n][4] + " 早" +
                        gD.itemOp[n][5] + " 魔" + gD.itemOp[n][6];

                }
            }
            else if (mode_equip == 1)
            {
                //アイテム説明
                if (gD.CharaItem[carsol_equipC][carsol_equip2 + page_equip * 10] > 0)
                {
                    int n = gD.getItemIndex(gD.CharaItem[carsol_equipC][carsol_equip2 + page_equip * 10]);
                    item[0] = gD.itemS[n][1];
                    if (gD.item[n][5] == 1)
                    {
                        item[1] = "HP" + gD.itemOp[n][1] + " SP" + gD.itemOp[n][2] + " 力" +
                            gD.itemOp[n][3] + " 守" + gD.itemOp[n][4] + " 早" +
                            gD.itemOp[n][5] + " 魔" + gD.itemOp[n][6];
                    }
                    else
                    {
                        item[1] = "";
                    }
                }
            }
            else if (mode_equip == 2)
            {

            }

            tDd.setColor(g, 255, 255, 255);
            tDd.drawString(g, item[0], 6, 194 + 4);
            tDd.setColor(g, 140, 140, 255);
            tDd.drawString(g, item[1], 7, 198 + 13);
        }
        if (draw_equipSub)
        {
            tDd.drawImage(g, meD.img[22], 180, 110, 0, 0, 41, 40);
            tDd.alpha(meD.img[22]);
            tDd.drawImage(g, meD.img[22], 183, 123 + 13 * carsol_equipSub, 0, 40, 35, 11);
            meD.img[22].setAlpha(255);
            string[] itemS = {
                "装　備",
                "特　能"};
            for (int i = 0; i < 2; i++)
            {
                tDd.setColor(g, 255, 255, 255);
                tDd.drawString(g, itemS[i], 183, 110 + 23 + i * 13);
            }

        }
        if (draw_charaList)
        {
            // One row per member up to PartyNum, with the highlight 13 pixels per row from y 68.
            tDd.drawImage(g, meD.img[11], (240 - meD.img[11].getWidth()) / 2, 51, 0, 0, 92, 138);
            tDd.alpha(meD.img[11]);
            tDd.drawImage(g, meD.img[11], 76, 68 + 13 * select_charaList, 0, 138, 87, 11);
            meD.img[11].setAlpha(255);
            for (int i = 0; i < gD.PartyNum; i++)
            {
                tDd.setColor(g, 255, 255, 255);
                tDd.drawString(g, gD.CharaS[i][0], 80, 78 + i * 13);
            }
        }
        if (draw_cListHpSp)
        {
            tDd.drawImage(g, meD.img[12], (240 - meD.img[12].getWidth()) / 2, 51, 0, 0, 203, 115);
            tDd.alpha(meD.img[12]);
            // The highlight covers every row when everyone is set, and only the cursor row
            // otherwise.
            for (int i = 0; i < GameData.PartyCharaMax; i++)
            {
                if (everyone || carsol_cListHpSp == i)
                {
                    tDd.drawImage(g, meD.img[12], 20, 69 + 12 * i, 0, 115, 198, 9);
                }
            }
            meD.img[12].setAlpha(255);

            for (int i = 0; i < gD.PartyNum; i++)
            {
                tDd.setColor(g, 255, 255, 255);
                tDd.drawString(g, gD.CharaS[i][0], 25, 78 + i * 12);
                // Current and maximum HP and SP per member, where each maximum is a base column
                // plus a bonus column (3 + 10, 5 + 11).
                tDd.drawString(g, "HP" + tCw.String_space(gD.Chara[i][2], 3) + "/" + tCw.String_space(gD.Chara[i][3] + gD.Chara[i][10], 2) +
                    "SP" + tCw.String_space(gD.Chara[i][4], 2) + "/" + tCw.String_space(gD.Chara[i][5] + gD.Chara[i][11], 2), 73, 78 + i * 12);
            }

        }
        if (draw_sp10)
        {
            tDd.drawImage(g, meD.img[13], (240 - meD.img[13].getWidth()) / 2, 40, 0, 0, 113, 137);
            tDd.alpha(meD.img[13]);
            tDd.drawImage(g, meD.img[13], 65, 56 + 12 * carsol_sp10, 0, 137, 106, 9);
            meD.img[13].setAlpha(255);
            tDd.setColor(g, 255, 255, 255);
            // Lists the specials of the bag slot under the item cursor; ids of 0 or less are
            // skipped but still keep their row.
            for (int i = 0; i < GameData.CharaItemSpMax; i++)
            {
                if (gD.CharaItemSpecial[carsolX_item][carsol_item + page_item * 10][i] > 0)
                {
                    int n = gD.getSpecialIndex(gD.CharaItemSpecial[carsolX_item][carsol_item + page_item * 10][i]);
                    tDd.drawString(g, gD.specialS[n][0], 66, 55 + 10 + 12 * i);
                }
            }
            tDd.drawImage(g, meD.img[9], (240 - meD.img[9].getWidth()) / 2, 170);

            if (gD.CharaItemSpecial[carsolX_item][carsol_item + page_item * 10][carsol_sp10] > 0)
            {
                int n = gD.getSpecialIndex(gD.CharaItemSpecial[carsolX_item][carsol_item + page_item * 10][carsol_sp10]);
                tDd.drawString(g, gD.specialS[n][1], 6, 198);

                tDd.drawString(g, "", 6, 198 + 13);
            }

        }

        if (draw_status)
        {
            // The portrait is meD.img[24 + Chara column 0 - 1].
            tDd.drawImage(g, meD.img[24 + (gD.Chara[carsolX_status][0]) - 1], 78, 19);
            tDd.drawImage(g, meD.img[8], 0, 20);
            tDd.setColor(g, 255, 255, 255);
            tDd.drawString(g, gD.CharaS[carsolX_status][0], 2, 31);
            tDd.drawImage(g, meD.img[23], 8, 39);
            tDd.drawString(g, "Lv", 14, 50);
            tDd.drawStringNum(g, gD.Chara[carsolX_status][1], 2, 29, 50);
            // The shown HP maximum is clamped to 1..999. The SP maximum is capped at 999 and shows
            // 0 when below 1.
            int u;
            u = gD.Chara[carsolX_status][3] + gD.Chara[carsolX_status][10];
            if (u > 999)
            {
                u = 999;
            }
            if (u < 1)
            {
                u = 1;
            }
            tDd.drawString(g, "HP", 13, 65);
            tDd.drawStringNum(g, gD.Chara[carsolX_status][2], 3, 26, 65);
            tDd.drawString(g, "/", 43, 65);
            tDd.drawStringNum(g, u, 3, 52, 65);

            u = gD.Chara[carsolX_status][5] + gD.Chara[carsolX_status][11];
            if (u > 999)
            {
                u = 999;
            }
            if (u < 1)
            {
                u = 0;
            }
            tDd.drawString(g, "SP", 13, 78);
            tDd.drawStringNum(g, gD.Chara[carsolX_status][4], 3, 26, 78);
            tDd.drawString(g, "/", 43, 78);
            tDd.drawStringNum(g, u, 3, 52, 78);

            // Each stat row shows the base (columns 6..9), then "+" and the bonus (columns
            // 12..15), with 13 pixels between rows.
            int x = 13;
            int y = 96;
            tDd.setColor(g, 255, 255, 255);
            tDd.drawString(g, "力", x, y);
            tDd.drawStringNum(g, gD.Chara[carsolX_status][6], 3, x + 15, y);
            tDd.drawString(g, "+", x + 15 + 18, y);
            tDd.drawStringNum(g, gD.Chara[carsolX_status][12], 3, x + 15 + 18 + 6, y);

            x = 13;
            y = 96 + 13;
            tDd.setColor(g, 255, 255, 255);
            tDd.drawString(g, "守", x, y);
            tDd.drawStringNum(g, gD.Chara[carsolX_status][7], 3, x + 15, y);
            tDd.drawString(g, "+", x + 15 + 18, y);
            tDd.drawStringNum(g, gD.Chara[carsolX_status][13], 3, x + 15 + 18 + 6, y);

            x = 13;
            y = 96 + 26;
            tDd.setColor(g, 255, 255, 255);
            tDd.drawString(g, "早", x, y);
            tDd.drawStringNum(g, gD.Chara[carsolX_status][8], 3, x + 15, y);
            tDd.drawString(g, "+", x + 15 + 18, y);
            tDd.drawStringNum(g, gD.Chara[carsolX_status][14], 3, x + 15 + 18 + 6, y);

            x = 13;
            y = 96 + 39;
            tDd.setColor(g, 255, 255, 255);
            tDd.drawString(g, "魔", x, y);
            tDd.drawStringNum(g, gD.Chara[carsolX_status][9], 3, x + 15, y);
            tDd.drawString(g, "+", x + 15 + 18, y);
            tDd.drawStringNum(g, gD.Chara[carsolX_status][15], 3, x + 15 + 18 + 6, y);

            tDd.setColor(g, 255, 255, 255);
            tDd.drawString(g, "Exp", 15, 152);
            tDd.drawStringNum(g, gD.Chara[carsolX_status][16], 8, 35, 152);

            tDd.setColor(g, 255, 255, 255);

            // The four worn items from Chara columns 17..20, each with its level from CharaEquipLv
            // 0..3, 13 pixels apart.
            if (gD.Chara[carsolX_status][17] > 0)
            {
                int n = gD.getItemIndex(gD.Chara[carsolX_status][17]);
                int lv = gD.CharaEquipLv[carsolX_status][0];
                string added = "";
                if (lv > 0)
                {
                    added = " +" + lv;
                }
                tDd.drawString(g, gD.itemS[n][0] + added, 28, 170);
            }

            if (gD.Chara[carsolX_status][18] > 0)
            {
                int n = gD.getItemIndex(gD.Chara[carsolX_status][18]);
                int lv = gD.CharaEquipLv[carsolX_status][1];
                string added = "";
                if (lv > 0)
                {
                    added = " +" + lv;
                }
                tDd.drawString(g, gD.itemS[n][0] + added, 28, 183);
            }

            if (gD.Chara[carsolX_status][19] > 0)
            {
                int n = gD.getItemIndex(gD.Chara[carsolX_status][19]);
                int lv = gD.CharaEquipLv[carsolX_status][2];
                string added = "";
                if (lv > 0)
                {
                    added = " +" + lv;
                }
                tDd.drawString(g, gD.itemS[n][0] + added, 28, 196);
            }

            if (gD.Chara[carsolX_status][20] > 0)
            {
                int n = gD.getItemIndex(gD.Chara[carsolX_status][20]);
                int lv = gD.CharaEquipLv[carsolX_status][3];
                string added = "";
                if (lv > 0)
                {
                    added = " +" + lv;
                }
                tDd.drawString(g, gD.itemS[n][0] + added, 28, 209);
            }
        }
        if (draw_noryoku)
        {
            tDd.drawImage(g, meD.img[11], (240 - meD.img[11].getWidth()) / 2, 30, 0, 0, 92, 138);
            tDd.alpha(meD.img[11]);
            // This member list is drawn 21 pixels higher than the other lists, leaving room for
            // the stat box below.
            tDd.drawImage(g, meD.img[11], 76, 68 + 13 * carsol_noryoku - 21, 0, 138, 87, 11);
            meD.img[11].setAlpha(255);
            for (int i = 0; i < gD.PartyNum; i++)
            {
                tDd.drawString(g, gD.CharaS[i][0], 80, 78 + i * 13 - 21);
            }
            tDd.drawImage(g, meD.img[37], (240 - meD.img[37].getWidth()) / 2, 170);
            int x = 0;
            int y = 0;
            // Shows the six stats a stat item can raise. Column 3 sits alone at the start, then
            // columns 5..9 follow, with odd columns 36 pixels right and rows 13 pixels apart;
            // column 4 is skipped. Example: column 7 lands at (137, 198).
            for (int i = 3; i < 10; i++)
            {
                if (i != 4)
                {
                    tDd.setColor(g, 255, 255, 255);
                    if (i == 3)
                    {
                        tDd.drawString(g, "" + gD.Chara[carsol_noryoku][i], 101, 176 + 9);
                    }
                    else
                    {
                        x = 0;
                        if (i % 2 == 1)
                        {
                            x = 1;
                        }
                        if (i <= 5)
                        {
                            y = 0;
                        }
                        else if (i <= 7)
                        {
                            y = 1;
                        }
                        else
                        {
                            y = 2;
                        }
                        tDd.drawString(g, "" + gD.Chara[carsol_noryoku][i], 101 + 36 * x, 176 + 9 + 13 * y);
                    }
                }
            }

        }
        if (draw_useChalist)
        {
            tDd.drawImage(g, meD.img[11], (240 - meD.img[11].getWidth()) / 2, 51, 0, 0, 92, 138);
            tDd.alpha(meD.img[11]);
            tDd.drawImage(g, meD.img[11], 76, 68 + 13 * carsol_useChalist, 0, 138, 87, 11);
            meD.img[11].setAlpha(255);
            for (int i = 0; i < gD.PartyNum; i++)
            {
                tDd.drawString(g, gD.CharaS[i][0], 80, 78 + i * 13);
            }
        }
        if (draw_waap)
        {
            tDd.drawImage(g, meD.img[10], (240 - meD.img[10].getWidth()) / 2, (240 - meD.img[10].getHeight()) / 2, 0, 0, 129, 154);
            tDd.drawString(g, "" + (page_waap + 1), 153, 52);
            tDd.alpha(meD.img[10]);
            tDd.drawImage(g, meD.img[10], 58, 60 + 13 * carsol_waap, 0, 154, 121, 10);
            meD.img[10].setAlpha(255);
            tDd.setColor(g, 255, 255, 255);
            for (int i = 0; i < 10; i++)
            {
                // Entries past the end of meD.waap are skipped so the last page can be partial,
                // and only entries whose gD.waap value is 1 get a name.
                if (i + page_waap * 10 >= meD.waap.Length)
                {
                    continue;
                }
                if (gD.waap[i + page_waap * 10] == 1)
                {
                    tDd.drawString(g, meD.waap[i + page_waap * 10][0], 75, 70 + 13 * i);
                    int x = 0;
                    // A meD.waap column 4 of "0" uses icon frame 0; any other value uses frame 1.
                    if (meD.waap[i + page_waap * 10][4].Equals("0")) { }
                    else
                    {
                        x = 1;
                    }
                    tDd.drawImage(g, meD.img[5], 61, 59 + i * 13, 0 + 12 * x, 0, 12, 12);
                }
            }
        }




        tDd.setColor(g, 60, 60, 60);
        tDd.fillRect(g, 0, 224 + 1, 240, 13 + 3);
        tDd.drawImage(g, gD.img[1], 1, 224 + 1);
        // Screens 0..3 use help entry 0; the other screens use sene itself as the index.
        int helpindex = 0;
        if (sene >= 4)
        {
            helpindex = sene;
        }
        tDd.setColor(g, 255, 255, 255);
        tDd.drawString(g, helpText[helpindex], 15, 224 + 13);

        // feedIn returns false once the fade is done; each call steps it by 40 times
        // Etc.getFrameIncrement.
        if (on_In)
        {
            if (!tDe.feedIn(g, 0, 0, 0, 240, 240, 40 * Etc.getFrameIncrement()))
            {
                on_In = false;
            }
        }

        // After the fade out ends, on_Black keeps painting black, so the screen stays black until
        // sene 1 reacts on the next call.
        if (on_Out)
        {
            if (!tDe.feedOut(g, 0, 0, 0, 240, 240, 40 * Etc.getFrameIncrement()))
            {

                on_Out = false;
                on_Black = true;
            }
        }
        if (on_Black)
        {
            tDd.setColor(g, 0, 0, 0);
            tDd.fillRect(g, 0, 0, 240, 240);
        }

        cB.barUP();
        cVD.draw();




        tDd.unlock(g);
        tCw.sleepWait(0);



        // fC wraps from 1000 back to 0; the blink timing uses fC % 12, fC % 16 and fC % 10.
        fC++;
        if (fC > 1000)
        {
            fC = 0;
        }

    END: ;
        // Runs on every call, including after a goto END. Once another scene is chosen, the string
        // offset from init is undone and the images are freed.
        if (sn.nextSene != sn.MENU)
        {
            tDd.resetPosDrawString();
            meD.disposeImg();
        }
    }
    /// <summary>
    /// Takes member c and slot i, but passes them to gD.itemDelete2 in the order slot, then member.
    /// </summary>
    public void itemDelete(int c, int i)
    {
        gD.itemDelete2(i, c);
    }
    /// <summary>
    /// Builds a fresh 60-entry array. Entries 0..19 are the member's CharaSpecial, then four blocks
    /// of 10 from CharaEquipSp land at 20 + block * 10. Example: block 2, entry 3 lands at 43.
    /// </summary>
    public int[] getSp(int cha)
    {
        int[] spList = new int[60];
        for (int i = 0; i < 20; i++)
        {
            spList[i] = gD.CharaSpecial[cha][i];
        }
        for (int j = 0; j < 4; j++)
        {
            for (int i = 0; i < 10; i++)
            {
                spList[20 + j * 10 + i] = gD.CharaEquipSp[cha][j][i];
            }
        }
        return spList;
    }
    /// <summary>
    /// Fills the given table in place, one row per member. Each row is cleared to -1, and the ids
    /// from gD.CharaSkill whose skill column 1 is 0 are packed to the front in order. Example: ids
    /// 5, 9, 12, where 9's column 1 is non-zero, give 5, 12, -1. Writing at k never spoils a later
    /// step because k never exceeds i, and ids that getSkillIndex does not find are dropped.
    /// </summary>
    public void upCharaSkill(int[][] CharaSkill)
    {
        for (int j = 0; j < CharaSkill.Length; j++)
        {
            int k = 0;
            for (int i = 0; i < CharaSkill[j].Length; i++)
            {
                CharaSkill[j][i] = -1;
                int n = gD.getSkillIndex(gD.CharaSkill[j][i]);
                if (n > -1)
                {
                    if (gD.skill[n][1] == 0)
                    {
                        CharaSkill[j][k] = gD.CharaSkill[j][i];
                        k++;
                    }
                }
            }
        }
    }
}
