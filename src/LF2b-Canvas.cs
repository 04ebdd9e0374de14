/*
 * Keys stores two key codes: KEY is tested by queries that clear it when they match and by "pad"
 * queries that leave it set, and KEY2 is tested only by queries that leave it set. LF2b_Canvas.exe
 * loads saved data, then builds every scene object with the same scene controller, data, graphics,
 * keys and GameData, so all scenes share that state. gamesene then runs on each call: it
 * initialises a scene when the scene changes and runs the exe of the scene held in sn.nextSene.
 * Static flags let other code halt this dispatch and ask whether the map scene is running.
 */
using UnityEngine;

public class Keys {
  /// <summary>
  /// Holds the last code given to input; it starts at KEY_RESET_VALUE, the same value reset writes.
  /// </summary>
  public int           KEY  = KEY_RESET_VALUE;
  /// <summary>
  /// Second key slot, set only by input2 and cleared only by reset2; none of the KEY2 queries clear
  /// it.
  /// </summary>
  public int           KEY2  = KEY_RESET_VALUE;
  /// <summary>
  /// Static, so every instance shares it; KEY and KEY2 take their starting value from it, and reset
  /// and reset2 read it on each call.
  /// </summary>
  public static int    KEY_RESET_VALUE = -222;
  /// <summary>
  /// The D_ fields copy the Display key constants when a Keys object is built, and every query
  /// compares against these copies.
  /// </summary>
  public int D_SELECT  = Display.KEY_SELECT  ;
  public int D_DOWN    = Display.KEY_DOWN    ;
  public int D_UP      = Display.KEY_UP      ;
  public int D_LEFT    = Display.KEY_LEFT    ;
  public int D_RIGHT   = Display.KEY_RIGHT   ;
  public int D_0       = Display.KEY_0       ;
  public int D_1       = Display.KEY_1       ;
  public int D_2       = Display.KEY_2       ;
  public int D_3       = Display.KEY_3       ;
  public int D_4       = Display.KEY_4       ;
  public int D_5       = Display.KEY_5       ;
  public int D_6       = Display.KEY_6       ;
  public int D_7       = Display.KEY_7       ;
  public int D_8       = Display.KEY_8       ;
  public int D_9       = Display.KEY_9       ;
  public int D_AST     = Display.KEY_ASTERISK;
  public int D_POU     = Display.KEY_POUND   ;
  public int D_SOFT1   = Display.KEY_SOFT1   ;
  public int D_SOFT2   = Display.KEY_SOFT2   ;
  public void input (int k) {
    KEY = k;
  }
  public void reset () {
    KEY = KEY_RESET_VALUE;
  }
  /// <summary>
  /// Clears KEY on a match, so a key press counts once: after input(D_SOFT1), SOFT1() returns true,
  /// and a second call returns false.
  /// </summary>
  public bool SOFT1 () {
    if (KEY == D_SOFT1) { reset (); return true; }
    return false;
  }
  public bool SOFT2 () {
    if (KEY == D_SOFT2) { reset (); return true; }
    return false;
  }
  public bool SELECT () {
    if (KEY == D_SELECT) { reset (); return true; }
    return false;
  }
  public bool UP () {
    if (KEY == D_UP) { reset (); return true; }
    return false;
  }
  public bool DOWN () {
    if (KEY == D_DOWN) { reset (); return true; }
    return false;
  }
  public bool LEFT () {
    if (KEY == D_LEFT) { reset (); return true; }
    return false;
  }
  public bool RIGHT () {
    if (KEY == D_RIGHT) { reset (); return true; }
    return false;
  }
  public bool num0 () {
    if (KEY == D_0) { reset (); return true; }
    return false;
  }
  public bool num1 () {
    if (KEY == D_1) { reset (); return true; }
    return false;
  }
  public bool num2 () {
    if (KEY == D_2) { reset (); return true; }
    return false;
  }
  public bool num3 () {
    if (KEY == D_3) { reset (); return true; }
    return false;
  }
  public bool num4 () {
    if (KEY == D_4) { reset (); return true; }
    return false;
  }
  public bool num5 () {
    if (KEY == D_5) { reset (); return true; }
    return false;
  }
  public bool num6 () {
    if (KEY == D_6) { reset (); return true; }
    return false;
  }
  public bool num7 () {
    if (KEY == D_7) { reset (); return true; }
    return false;
  }
  public bool num8 () {
    if (KEY == D_8) { reset (); return true; }
    return false;
  }
  public bool num9 () {
    if (KEY == D_9) { reset (); return true; }
    return false;
  }
  public bool AST () {
    if (KEY == D_AST) { reset (); return true; }
    return false;
  }
  public bool POU () {
    if (KEY == D_POU) { reset (); return true; }
    return false;
  }
  
  /// <summary>
  /// Does not reset KEY, so it stays true on every call until input or reset changes KEY; a later
  /// UP() still sees the same press and clears it.
  /// </summary>
  public bool UPpad () {
    if (KEY == D_UP) { return true; }
    return false;
  }
  public bool DOWNpad () {
    if (KEY == D_DOWN) { return true; }
    return false;
  }
  public bool LEFTpad () {
    if (KEY == D_LEFT) { return true; }
    return false;
  }
  public bool RIGHTpad () {
    if (KEY == D_RIGHT) { return true; }
    return false;
  }
  public bool SELECTpad () {
    if (KEY == D_SELECT) { return true; }
    return false;
  }
  
  ////////////////////////////////////////////
  
  public void input2 (int k) {
    KEY2 = k;
  }
  public void reset2 () {
    KEY2 = KEY_RESET_VALUE;
  }
  /// <summary>
  /// Like every KEY2 query, it leaves KEY2 set, so only reset2 or input2 ends the match.
  /// </summary>
  public bool UPpad2 () {
    if (KEY2 == D_UP) { return true; }
    return false;
  }
  public bool DOWNpad2 () {
    if (KEY2 == D_DOWN) { return true; }
    return false;
  }
  public bool LEFTpad2 () {
    if (KEY2 == D_LEFT) { return true; }
    return false;
  }
  public bool RIGHTpad2 () {
    if (KEY2 == D_RIGHT) { return true; }
    return false;
  }
  public bool SELECTpad2 () {
    if (KEY2 == D_SELECT) { return true; }
    return false;
  }
  public bool num0pad2 () {
    if (KEY2 == D_0) { return true; }
    return false;
  }
  public bool num1pad2 () {
    if (KEY2 == D_1) { return true; }
    return false;
  }
  public bool num2pad2 () {
    if (KEY2 == D_2) { return true; }
    return false;
  }
  public bool num3pad2 () {
    if (KEY2 == D_3) { return true; }
    return false;
  }
  public bool num4pad2 () {
    if (KEY2 == D_4) { return true; }
    return false;
  }
  public bool num5pad2 () {
    if (KEY2 == D_5) { return true; }
    return false;
  }
  public bool num6pad2 () {
    if (KEY2 == D_6) { return true; }
    return false;
  }
  public bool num7pad2 () {
    if (KEY2 == D_7) { return true; }
    return false;
  }
  public bool num8pad2 () {
    if (KEY2 == D_8) { return true; }
    return false;
  }
  public bool num9pad2 () {
    if (KEY2 == D_9) { return true; }
    return false;
  }
  public bool ASTpad2 () {
    if (KEY2 == D_AST) { return true; }
    return false;
  }
  public bool POUpad2 () {
    if (KEY2 == D_POU) { return true; }
    return false;
  }
}
public class LF2b_Canvas : commonCanvas {
  int sys_display_W = 240;
  int sys_display_H = 240;
  int SPsystemHani = 16;
  int debug_mode;
  Title     title;
  Explain   explain;
  Load      load;
  Map       map;
  Menu      menu;
  Buttle    buttle;
  Over      over;
  End    end;
  /// <summary>
  /// While true, gamesene returns at once, so no scene runs and no scene change is committed.
  /// </summary>
  static bool stop_on;
  // === ===
  tips_Doja35_draw tDd = new tips_Doja35_draw ();
  tips_CLDC1_work  tCw = new tips_CLDC1_work  ();
  /// <summary>
  /// Must run before gamesene, because the scene fields stay null until it runs. D_SP.input runs
  /// first because firstAction and the volume options are read from D_SP further down.
  /// </summary>
  public void exe () {
    data.D_SP.input ();
    GameData gD = new GameData (so);
    data.D_S.load ();
    title   = new Title   (sn, data, g, keys, cVD, gD);
    explain = new Explain (sn, data, g, keys, cVD, gD);
    load    = new Load    (sn, data, g, keys, cVD, gD);
    map     = new Map     (sn, data, g, keys, cVD, gD);
    menu    = new Menu    (sn, data, g, keys, cVD, gD);
    buttle  = new Buttle  (sn, data, g, keys, cVD, gD);
    over    = new Over    (sn, data, g, keys, cVD, gD);
    end     = new End     (sn, data, g, keys, cVD, gD);
    
    
    // On a first start, saved data is cleared and the save selection is set to 0 before
    // load.select reads it back.
    if (data.D_SP.firstAction) {
      gD.saveSmallClearAll ();
      //このロジックをここに記載しているのはメモリ節約（200byteくらいきくはず）
      gD.saveSelect (0);
    }
    
    load.select = gD.getSaveSelect ();
    
    so.volume (data.D_SP.op[0],data.D_SP.op[1]);
    
    // Sets the title as the next scene; gamesene commits it when sn.isChange reports a change.
    sn.nextSene = sn.TITLE;
    
    
  }
  /// <summary>
  /// Set by gamesene and read through isMapScene; it keeps its last value when no scene branch
  /// runs.
  /// </summary>
  static bool mapscenenow = false;
  public void gamesene () {//シーン分岐
    if (stop_on == true) { return ; }
    
    // Copies nextSene into scene and calls MyWork.gcAll before the one matching init runs. The
    // title branch also resets map.mDr, the battle branch calls init0, and END has no init branch.
    if (sn.isChange ()) {
      sn.scene = sn.nextSene;
      MyWork.gcAll();
      // ====================
      if (sn.scene == sn.TITLE ) {title  .init (); map.mDr.reset ();}
      else if (sn.scene == sn.EXPLAIN) {explain.init ();}
      else if (sn.scene == sn.LOAD  ) {load   .init ();}
      else if (sn.scene == sn.MAP   ) {map    .init ();}
      else if (sn.scene == sn.MENU  ) {menu   .init ();}
      else if (sn.scene == sn.BUTTLE) {buttle .init0 ();}
      else if (sn.scene == sn.OVER  ) {over   .init ();}
    }
    // Selects the scene from nextSene. Only the MAP and END branches set mapscenenow before exe
    // runs, so isMapScene already returns true inside map.exe. If nextSene matches no branch,
    // nothing runs.
    if (sn.nextSene == sn.TITLE ) { title  .exe (); mapscenenow = false;}
    else if (sn.nextSene == sn.EXPLAIN) { explain.exe (); mapscenenow = false;}
    else if (sn.nextSene == sn.LOAD  ) { load   .exe (); mapscenenow = false;}
    else if (sn.nextSene == sn.MAP   ) { mapscenenow = true; map    .exe (); }
    else if (sn.nextSene == sn.MENU  ) { menu   .exe (); mapscenenow = false;}
    else if (sn.nextSene == sn.BUTTLE) { buttle .exe (); mapscenenow = false;}
    else if (sn.nextSene == sn.OVER  ) { over   .exe (); mapscenenow = false;}
    else if (sn.nextSene == sn.END ) {  mapscenenow = false; end .exe (); }

 }
	/// <summary>
	/// Returns the flag from the last gamesene call that selected a scene.
	/// </summary>
	public static bool isMapScene() { return mapscenenow; }
	/// <summary>
	/// Any caller can halt or resume scene dispatch through this.
	/// </summary>
	public static void stop(bool b) { stop_on = b; }
}
