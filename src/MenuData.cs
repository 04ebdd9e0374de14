/*
 * Loads the menu's image set and background on request and frees them again; the waap text table
 * is read once, at construction, through tdF.load1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuData
{
	GameData gD;

	tips_Doja3_draw tDd = new tips_Doja3_draw();
	tips_CLDC1_work tCw = new tips_CLDC1_work();
	tips_definitionFile tdF = new tips_definitionFile();

	public Image[] img;
	public Image img_back;
	public string[][] waap;

	public MenuData(GameData gda){
		gD = gda;
		loadWaap ();
	}

	// 画像読み込み
	public void loadImg(){
		img = tDd.load_imageFile("Image/menu/menuImage.txt","Image/menu");
		img_back = tDd.load_image("Image/menu/menu_back.png");
	}
	/// <summary>
	/// Call only after loadImg, since img and img_back stay null until then; each image is freed
	/// before MyWork.gcStatic is asked to collect.
	/// </summary>
	public void disposeImg(){
		for(int i=0;i<img.Length;i++){
			img[i].dispose();
		}
		img_back.dispose();
		MyWork.gcStatic();
	}

	// ぷち話データ読み込み
	public void loadWaap(){
		waap = tdF.load1("Data/waap.txt");
	}
}
