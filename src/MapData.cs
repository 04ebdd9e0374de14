/*
 * Loads one map's state from text data files and keeps it: header fields, tile layers, event
 * placements, per-tile movement and back tables, and encounter tables, plus the layer, cloud,
 * event and character images. load(id) runs the loaders in a fixed order. load_map must run first,
 * because it sets mapLayer and fileName, which load_mapMove and load_mapBack depend on. load_map
 * skips the layer held in eventLayer, which at that point still holds the default or the previous
 * map's value. load_eventPlace reads the new value after it. Tile ids become tile-sheet columns,
 * rows and pixel offsets through the getTipSet methods.
 */
using UnityEngine;

public class MapData {

	/// <summary>
	/// Supplies the BGM override flags that load_map checks before playing the map's own BGM
	/// through so.
	/// </summary>
	GameData gD;
	Sound so;
    //ファイル
    public int mapID;
    //開ファイルのマップデータ
    public int[][][] map;
    //マップ名
    public string mapName;
    public string mapNameSub;
    public string mapNameETC;
    //マップのX、Y（タイル数）
    public int mapX, mapY;
    //タイルのX、Y
    public int tipX, tipY;
    //レイヤー数 かつ 読み込む画像の数
    public int mapLayer;
    //画像が足りない場合の置き換えタイル(初期 0 何もない)
    public int fillTipID = 0;
    //BGM
    public int bgm;
    /// <summary>
    /// Number of the cloud overlay image, read after the tile layers; a negative value loads no
    /// cloud image.
    /// </summary>
    public int kumo;
    //動く地形か見分ける
    public int[][][] mapT;

    /// <summary>
    /// Per layer, indexed [sheet column][sheet row]. Only layers 0 and 1 are filled, and getMapBack
    /// reads them.
    /// </summary>
    public int[][][] mapB;

    public Image[] img_map;
    //loadするファイル名
    public string[] fileName;
    public Image img_kumo;

    //イベント配置マップ
    public int eventNum;
    /// <summary>
    /// One int array per event line. Element 0 selects the event image "c{n}.gif".
    /// </summary>
    public int[][] eventdata;
    public int[][] eventScroll;
    public Image[] event_img;
    /// <summary>
    /// This layer has no tile data, file name or image; load_eventPlace overwrites it with the
    /// value from the event file.
    /// </summary>
    public int eventLayer = 2;
    public int eventOpMax = 2;
    public int[] eventAnime_index;
    public int[][] event_walk;
    public int[][] eventOp;

    public int encountWalk;
    /// <summary>
    /// Fixed capacity of the encounter tables: 20 areas, each with up to 20 groups. An area holds
    /// four 3-digit values; a group holds two 3-digit values and one 2-digit value.
    /// </summary>
    public static int encountAreaNumMax = 20;
    public static int encountGroupNumMax = 20;
    public int[][] encountArea = Etc.newInt(encountAreaNumMax,4);
    public int[] encountGroupNum = new int[encountAreaNumMax];
    public int[][][] encountGroup = Etc.newInt(encountAreaNumMax,encountGroupNumMax,3);
    public int encountAreaNum;
    public int encountWalkCount;

    public int tipXline = 10;
    public int tipYline = 10;
    public int tipAnime = 3;
    public int animeLine = 1;

    public int eventXline = 1;
    public int eventYline = 1;
    public int eventYoko = 3;
    public int eventTate = 4;
    public int eventTipX = 24;
    public int eventTipY = 24;
    /// <summary>
    /// Row per character. Columns 0 and 1 hold the position and column 2 is copied along by
    /// charaMeet. Static initializers run before instance ones, so this uses charaNum's current
    /// static value, 4 unless load_chara(int[], int) changed it.
    /// </summary>
    public int[][] chara = Etc.newInt(charaNum,5);
    public Image [] chara_img;
    public bool chara_visible=true;
    public bool chara_workHit = true;
    public int[][] charaOp = Etc.newInt(charaNum,2);
    public static int charaNum=4;
    public int[] cameraPos = new int[2];
    public int[] focus = new int[2];
    public int mapMove;
    tips_txt_load ttl = new tips_txt_load();
	tips_CLDC1_work tCw = new tips_CLDC1_work();
    tips_Doja5_draw tDd = new tips_Doja5_draw();
    public Image[] img;

	/// <summary>
	/// The shared image list loads at construction, before any map is loaded.
	/// </summary>
	public MapData(GameData gd){
		gD = gd;
		so = gd.so;
        loadImg();
	}
    public void loadImg() {
        img = tDd.load_imageFile("Image/map/mapImage.txt", "Image/map");
    }
   
    /// <summary>
    /// Disposes every entry of img, then runs MyWork.gcAll; img must have been loaded and hold no
    /// null entries.
    /// </summary>
    public void disposeImg() {
        for (int i = 0; i < img.Length; i++) {
            img[i].dispose();
        }
        MyWork.gcAll();
    }
    //開放
    public void startPos(int x, int y) {
        // Camera, focus and every character row start on the same tile, so the party begins
        // stacked.
        cameraPos[0] = x;
        cameraPos[1] = y;
        focus[0] = x;
        focus[1] = y;
        for (int i = 0; i < chara.Length; i++) {
            chara[i][0] = x;
            chara[i][1] = y;
        }
    }
    //キャラの起動位置
    public int getTipSetX(int x) {
        // Column within the tile sheet, e.g. id 113 with tipXline 10 gives 3.
        return x% tipXline;
    }
    /// <summary>
    /// Row within the tile sheet. Indices below tipXline*tipYline map straight to row x/tipXline;
    /// above that, each animated row is followed by tipAnime frame rows, so with the defaults index
    /// 113 gives (11-10)*3+10 = 13.
    /// </summary>
    public int getTipSetY(int x) {
        if (x >= tipXline * tipYline) {
            int xx = x / tipXline;
            x = (xx - tipYline) * tipAnime + tipYline;
        } else {
            x = x / tipXline;
        }
        return x;
    }
    /// <summary>
    /// Pixel offset of the column; if tipX is 16, id 113 gives 3 * 16 = 48.
    /// </summary>
    public int getTipSetPosX(int x) {
        return getTipSetX(x) * tipX;
    }
    public int getTipSetPosY(int x) {
        return getTipSetY(x) * tipY;
    }
    public void load(int id) {
        // Order matters: later loaders read mapLayer, fileName and eventLayer set by earlier ones.
        mapID = id;
        load_map(id);
        load_eventPlace(id);
        load_mapMove(id);
        load_enemyA(id);
        load_mapBack();
        MyWork.gcStatic();
    }
    //マップ番号に IDしマップを読み込む
public void load_map(int id) {
        int i, j, k;

        // The header is ten comma-terminated fields read one character at a time. The tenth field
        // (bgm) breaks out of the loop while s still points at its comma.
        string f = ttl.load_txt("MapData/map" + id + ".dat");

        int s = 0;

        string mode = string.Empty;

        int dataS = 0;
        while (true) {
            string moji = string.Empty + ExtentionMethod.charAt(f, s);

            if (moji.Equals(",")) {
                if (dataS == 0) {
                    mapName = mode;
                } else if (dataS == 1) {
                    mapNameSub = mode;
                } else if (dataS == 2) {
                    mapNameETC = mode;
                } else if (dataS == 3) {
                    mapX = Integer.parseInt(mode);
                } else if (dataS == 4) {
                    mapY = Integer.parseInt(mode);
                } else if (dataS == 5) {
                    tipX = Integer.parseInt(mode);
                } else if (dataS == 6) {
                    tipY = Integer.parseInt(mode);
                } else if (dataS == 7) {
                    mapLayer = Integer.parseInt(mode);
                } else if (dataS == 8) {
                    fillTipID = Integer.parseInt(mode);
                } else if (dataS == 9) {
                    bgm = Integer.parseInt(mode);

                    break;
                }
                dataS++;
                mode = string.Empty;
                s++;
            } else {
                s++;
                mode += moji;

            }
        }
        map = Etc.newInt(mapLayer, mapX, mapY);
        fileName = new string[mapLayer];
        // Steps past the comma that ended the bgm field.
        s++;
        // Each tile cell is two characters. Each layer is stored column by column: all y for x =
        // 0, then x = 1. With mapX 3 and mapY 2, a layer's cells take 12 characters after its file
        // name.
        int dataMoji = 2;
        for (i = 0; i < mapLayer; i++) {
            if (i == eventLayer)
                continue;
            // Each stored layer begins with its image file name, ending at the next comma.
            fileName[i] = ExtentionMethod.substring(f, s, f.IndexOf(',', s));
            s = f.IndexOf(',', s) + 1;
            for (j = 0; j < mapX; j++) {
                for (k = 0; k < mapY; k++) {
                    try {
                        map[i][j][k] = Integer.parseInt(ExtentionMethod.substring(f, s, s + dataMoji));
                    } catch (System.Exception) {
                        // Two-character codes that are not decimal are converted by tCw.outA
                        // instead.
                        map[i][j][k] = tCw.outA(ExtentionMethod.substring(f, s, s + dataMoji));
                    }
                    s = s + dataMoji;
                }
            }
            // Skips one separator character after each layer's cells.
            s++;
        }
        // With dataMoji 2 this adds 1 - 2 + 1 = 0, so the cloud id starts right after the last
        // layer's separator.
        s += 1 - dataMoji + 1;
        kumo = Integer.parseInt(ExtentionMethod.substring(f, s, f.IndexOf(',', s)));
        s++;

        // The previous map's layer images are disposed; the null slot of the skipped event layer
        // is passed over.
        if (img_map != null) {
            for (i = 0; i < img_map.Length; i++) {
                if (img_map[i] == null)
                    continue;
                img_map[i].dispose();
            }
        }
        img_map = new Image[mapLayer];
        for (i = 0; i < mapLayer; i++) {
            if (i == eventLayer)
                continue;

            img_map[i] = tDd.load_image("Image/map/" + fileName[i]);

        }
        loadImage_kumo();
        // An event BGM (eventBgm above -1) replaces the map's BGM and sets sysbgmStop, so the next
        // check does not play it again. Once sysbgmStop is set, later loads play nothing here.
        if (!gD.sysbgmStop && gD.eventBgm > -1) {
            gD.sysbgmStop = true;
            bgm = gD.eventBgm;
            so.BGM(bgm);
        }
        if (!gD.sysbgmStop)
            so.BGM(bgm);
    }
    //マップデータを読み込む

    public void load_eventPlace(int id) {
        int i, j;
        string f = ttl.load_txt("MapData/Emap" + id + ".dat");
        string[] a = tCw.StringLineAll(f);
        eventNum = Integer.parseInt(a[0]);

        if (eventNum == 0) {
            return;
        }
        eventdata = new int[eventNum][];

        eventLayer = Integer.parseInt(a[1]);
        
        for (i = 2; i < a.Length; i++) {
            string[] s = tCw.outKanmaAll(a[i]);
            // The last comma field of each line is not stored.
            int[] eve = new int[s.Length - 1];
            for (j = 0; j < eve.Length; j++) {
                eve[j] = Integer.parseInt(s[j]);
            }
            eventdata[i - 2] = eve;

        }
        // Per-event state is recreated as zeros on each load. loadImage_event must run after
        // eventdata is filled, because it reads element 0 of each event.
        eventScroll = Etc.newInt(eventNum, 2);
        eventOp = Etc.newInt(eventNum, eventOpMax);
        loadImage_event();
        eventAnime_index = new int[eventNum];
        event_walk = Etc.newInt(eventNum, 3);
    }
    //読み込むイベントファイル
    public void load_mapMove(int id) {
        // One value per tile-sheet slot, [column][row], with extra rows for animated tiles. The
        // data file name is the layer image name up to its first '.' plus "T.dat", so "a.png"
        // reads "Image/map/aT.dat". Each text line is a row, and its first tipXline fields are the
        // columns.
        mapT = Etc.newInt(mapLayer, tipXline, tipYline + animeLine);
        for (int mapN = 0; mapN < fileName.Length; mapN++) {
            if (mapN == eventLayer)
                continue;
            string s = ExtentionMethod.substring(fileName[mapN], 0, fileName[mapN].IndexOf('.', 0));
            string f = ttl.load_txt("Image/map/" + s + "T.dat");
            string[] fa = tCw.StringLineAll(f);
            for (int i = 0; i < fa.Length; i++) {
                string[] sa = tCw.outKanmaAll(fa[i]);
                
                for (int j = 0; j < tipXline; j++) {
                    mapT[mapN][j][i] = Integer.parseInt(sa[j]);
                }
            }
        }
    }

    public void load_mapBack() {
        mapB = Etc.newInt(mapLayer, tipXline, tipYline + animeLine);
        // Only layers 0 and 1 are read, from the "B.dat" files. The row count comes from
        // mapB[0][0].Length and the column count from mapB[0].Length.
        for (int mapN = 0; mapN < 2; mapN++) {
            if (mapN == eventLayer)
                continue;
            string s = ExtentionMethod.substring(fileName[mapN], 0, fileName[mapN].IndexOf('.', 0));
            string f = ttl.load_txt("Image/map/" + s + "B.dat");
            string[] fa = tCw.StringLineAll(f);
            for (int i = 0; i < mapB[0][0].Length; i++) {
                string[] sa = tCw.outKanmaAll(fa[i]);
                for (int j = 0; j < mapB[0].Length; j++) {
                    mapB[mapN][j][i] = Integer.parseInt(sa[j]);
                }
            }
        }
    }
    /// <summary>
    /// Looks up the sheet slot of the layer 1 tile at (x, y). If that slot's back value is -1, it
    /// looks up the layer 0 tile instead. E.g. tile id 23 gives column 3 and row 2 with tipXline
    /// 10.
    /// </summary>
    public int getMapBack(int x, int y) {
        int tipId = map[1][x][y];
        int col = tipId % tipXline;
        int row = tipId / tipXline;
        int mJ = mapB[1][col][row];
        if (mJ == -1) {
            tipId = map[0][x][y];
            col = tipId % tipXline;
            row = tipId / tipXline;
            mJ = mapB[0][col][row];
        }
        return mJ;
    }
    //Layer1を優先し、-1ならLayer0を見る

    public void mapStandartFileLoad(){
    	// Reads "key:value" lines and skips lines that begin with "//". Keys not listed leave
    	// every field unchanged. The values set tile and character sheet sizes, and tipXline,
    	// tipYline and animeLine also size mapT and mapB on the next load.
    	string f = ttl.load_txt("Image/map/マップ規格設定ファイル.txt");
    	string[] fa = tCw.StringLineAll(f);
    	for(int i=0;i<fa.Length;i++){
    		if(ExtentionMethod.substring(fa[i],0,2).Equals("//"))
    			continue;
    		string key = ExtentionMethod.substring(fa[i],0,fa[i].IndexOf(":",0));
			int value = Integer.parseInt(ExtentionMethod.substring(fa[i],fa[i].IndexOf(":",0)+1));
    		if(key.Equals("チップサイズX")){
    			tipX = value;
    		}else if(key.Equals("チップサイズY")){
    			tipY = value;
    		}else if(key.Equals("チップ並び横")){
    			tipXline = value;
    		}else if(key.Equals("チップ並び縦")){
    			tipYline = value;
    		}else if(key.Equals("アニメチップアニメ数")){
    			tipAnime = value;
    		}else if(key.Equals("アニメチップ行")){
    			animeLine = value;
    		}else if(key.Equals("ファイル内のグラフィック並び横")){
    			eventXline = value;
    		}else if(key.Equals("ファイル内のグラフィック並び縦")){
    			eventYline = value;
    		}else if(key.Equals("キャラ並び横")){
    			eventYoko = value;
    		}else if(key.Equals("キャラ並び縦")){
    			eventTate = value;
    		}else if(key.Equals("キャラサイズX")){
    			eventTipX = value;
    		}else if(key.Equals("キャラサイズY")){
    			eventTipY = value;
    		}else if(key.Equals("")){
    
    		}
    	}
    }
    public void load_enemyA(int id) {
        int i, j;
        // A fixed-width digit stream: a 2-char walk count, then (only if that count is above 0) a
        // 2-char area count. Each area has four 3-char values and a 2-char group count, and each
        // group has 3, 3 and 2 chars. One area with one group takes 2+2+12+2+8 = 26 characters.
        // With a count of 0, the area tables keep earlier values.
        string f = ttl.load_txt("MapData/enemyA" + id + ".dat");
        int s = 0;
        encountWalk = Integer.parseInt(ExtentionMethod.substring(f, s, s + 2));
        s += 2;
        if (encountWalk > 0) {
            encountAreaNum = Integer.parseInt(ExtentionMethod.substring(f, s, s + 2));
            s += 2;
            for (i = 0; i < encountAreaNum; i++) {
                encountArea[i][0] = Integer.parseInt(ExtentionMethod.substring(f, s, s + 3));
                s += 3;
                encountArea[i][1] = Integer.parseInt(ExtentionMethod.substring(f, s, s + 3));
                s += 3;
                encountArea[i][2] = Integer.parseInt(ExtentionMethod.substring(f, s, s + 3));
                s += 3;
                encountArea[i][3] = Integer.parseInt(ExtentionMethod.substring(f, s, s + 3));
                s += 3;
                encountGroupNum[i] = Integer.parseInt(ExtentionMethod.substring(f, s, s + 2));
                s += 2;
                for (j = 0; j < encountGroupNum[i]; j++) {
                    encountGroup[i][j][0] = Integer.parseInt(ExtentionMethod.substring(f, s, s + 3));
                    s += 3;
                    encountGroup[i][j][1] = Integer.parseInt(ExtentionMethod.substring(f, s, s + 3));
                    s += 3;
                    encountGroup[i][j][2] = Integer.parseInt(ExtentionMethod.substring(f, s, s + 2));
                    s += 2;
                }
            }
        }
    }
    //敵の出現配置ファイルを読み込む

    public void load_chara(int[] x) {
        // x must hold at least charaNum image numbers; image i is "c{x[i]}.gif".
        chara_img = new Image[charaNum];
        for (int i = 0; i < chara_img.Length; i++) {
            chara_img[i] = tDd.load_image("Image/event/c" + x[i] + ".gif");
        }
    }
    //キャラ画像の読み込み
    public void load_chara(int[] x, int num) {
        // num is capped at 4. charaNum is static, so the new count holds for every MapData
        // instance.
        charaNum = num;
        if (charaNum > 4)
            charaNum = 4;
        load_chara(x);
        charaMeet();
    }
    //キャラ画像の読み込み max 4
    public void loadImage_event() {
        // The previous map's event images are disposed before new ones replace them.
        if (event_img != null) {
            for (int i = 0; i < event_img.Length; i++) {
                event_img[i].dispose();
            }
        }
        event_img = new Image[eventNum];
        for (int i = 0; i < eventNum; i++) {
            // Each event's image comes from the first number of its data line.
            event_img[i] = tDd.load_image("Image/event/c" + eventdata[i][0] + ".gif");
        }
    }
    //イベント画像を読み込む
    public void loadImage_kumo() {
        // A negative cloud id means no cloud image; 130 is the alpha applied to the overlay. The
        // previous cloud image is disposed first, as the layer images are.
        if (img_kumo != null) {
            img_kumo.dispose();
        }
        if (kumo >= 0) {
            img_kumo = tDd.load_image("Image/map/kumo" + kumo + ".gif");
            tDd.setAlpha(img_kumo, 130);
        } else {
            img_kumo = null;
        }
    }
    //雲の 読み込み
    public void loadImage_kumo(int id) {
        kumo = id;
        loadImage_kumo();
    }
    //雲の画像を指定して
    public void charaMeet() {
        // Each follower takes the position and column 2 of the slot ahead; chara[0] stays put.
        // Going from the back keeps each source unchanged until it is copied. With charaNum 3,
        // chara[2] gets chara[1], then chara[1] gets chara[0].
        for (int i = charaNum - 1; i > 0; i--) {
            chara[i][0] = chara[i - 1][0];
            chara[i][1] = chara[i - 1][1];
            chara[i][2] = chara[i - 1][2];
        }
    }
    //キャラの配置
}
