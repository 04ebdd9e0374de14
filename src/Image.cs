using UnityEngine;

/// <summary>
/// The DoJa Image: a loaded texture, known by its resource name and size, or an image made with
/// createImage, which has a Graphics of its own.
/// </summary>
public class Image {
	public string name;
	public Texture2D tex;
	public Graphics g;
	public int width;
	public int height;
	public int alpha = 255;
	public int transparentColor;
	public bool transparentOn;

	public Image(string n, Texture2D t){
		name = n;
		tex = t;
		width = t.width;
		height = t.height;
	}
	public Image(int w, int h){
		width = w;
		height = h;
		g = new Graphics(this);
	}

	public static Image createImage(int w, int h){
		return new Image(w, h);
	}
	public Graphics getGraphics(){
		return g;
	}
	public int getWidth(){
		return width;
	}
	public int getHeight(){
		return height;
	}
	public void setAlpha(int a){
		alpha = a;
	}
	public void dispose(){
		tex = null;
	}
}
