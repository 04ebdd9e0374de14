using UnityEngine;

/// <summary>
/// Image loading and drawing of the DoJa 3.0 helpers.
/// </summary>
public class tips_Doja3_draw {
	/// <summary>
	/// Loads "Image/x/y.gif" as the texture "Image/x/y"; a missing one throws.
	/// </summary>
	public Image load_image(string path){
		return new Image(path, Resources.Load<Texture2D>(tips_txt_load.resourcePath(path)));
	}
	/// <summary>
	/// Loads the images a list file names, one file name a line, from the folder.
	/// </summary>
	public Image[] load_imageFile(string list, string folder){
		tips_txt_load ttl = new tips_txt_load();
		tips_CLDC1_work tCw = new tips_CLDC1_work();
		string[] a = tCw.StringLineAll(ttl.load_txt(list));
		Image[] img = new Image[a.Length];
		for(int i=0;i<a.Length;i++){
			img[i] = load_image(folder + "/" + a[i]);
		}
		return img;
	}
	public void drawImage(Graphics g, Image img, int x, int y, int sx, int sy, int w, int h){
		g.drawImage(img, x, y, sx, sy, w, h);
	}
}
