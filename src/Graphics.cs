using UnityEngine;

/// <summary>
/// The DoJa Graphics, kept as records of what is drawn: strings with position and colour, images
/// by resource name and rectangle, fills, flip mode and alpha. unlock finishes the screen's frame,
/// and the finished frame is what the screen shows. An opaque fill hides what lies wholly under
/// it, and a string drawn within a pixel of the same text or of its beginning (a shadow, an
/// outline, a message typed on letter by letter) covers it, as pixels would; another stays.
/// </summary>
public class Graphics {
	public static int FLIP_NONE = 0;
	public static int FLIP_HORIZONTAL = 1;

	/// <summary>
	/// One record: kind 0 a string (str), 1 an image (str is its name, sx..sh the source
	/// rectangle), 2 a fill.
	/// </summary>
	public class Draw {
		public int kind;
		public string str;
		public int x, y, w, h;
		public int sx, sy, sw, sh;
		public int r, g, b, a;
		public int flip;
	}

	/// <summary>
	/// The image this Graphics draws into; null for the screen. An image keeps only its strings.
	/// </summary>
	public Image img;
	public Vector draws = new Vector();
	public Vector frame = new Vector();

	private int cr, cg, cb;
	private int ca = 255;
	private int flip;

	public Graphics(){
	}
	public Graphics(Image i){
		img = i;
	}

	public void setColor(int r, int g, int b, int a){
		cr = r;
		cg = g;
		cb = b;
		ca = a;
	}
	public void setFlipMode(int f){
		flip = f;
	}

	public void fillRect(int x, int y, int w, int h){
		if(ca >= 255){
			for(int i=draws.size()-1;i>=0;i--){
				Draw d = (Draw)draws.elementAt(i);
				if(d.x >= x && d.y >= y && d.x + d.w <= x + w && d.y + d.h <= y + h){
					draws.removeElementAt(i);
				}
			}
		}
		if(img == null){
			draws.addElement(newDraw(2, null, x, y, w, h));
		}
	}

	public void drawString(string str, int x, int y){
		if(str.Length == 0){
			return;
		}
		for(int i=draws.size()-1;i>=0;i--){
			Draw d = (Draw)draws.elementAt(i);
			if(d.kind == 0 && str.StartsWith(d.str, System.StringComparison.Ordinal) && Mathf.Abs(d.x - x) <= 1 && Mathf.Abs(d.y - y) <= 1){
				draws.removeElementAt(i);
			}
		}
		draws.addElement(newDraw(0, str, x, y, 0, 0));
	}

	public void drawImage(Image im, int x, int y, int sx, int sy, int w, int h){
		drawScaledImage(im, x, y, w, h, sx, sy, w, h);
	}

	/// <summary>
	/// Draws the source rectangle of im into x, y, w, h; the strings of a created image come
	/// along, moved and scaled the same way.
	/// </summary>
	public void drawScaledImage(Image im, int x, int y, int w, int h, int sx, int sy, int sw, int sh){
		if(img == null){
			Draw d = newDraw(1, im.name, x, y, w, h);
			d.sx = sx;
			d.sy = sy;
			d.sw = sw;
			d.sh = sh;
			d.a = im.alpha;
			draws.addElement(d);
		}
		if(im.g == null || sw == 0 || sh == 0){
			return;
		}
		int r = cr, g = cg, b = cb;
		for(int i=0;i<im.g.draws.size();i++){
			Draw s = (Draw)im.g.draws.elementAt(i);
			if(s.kind == 0){
				cr = s.r;
				cg = s.g;
				cb = s.b;
				drawString(s.str, x + (s.x - sx) * w / sw, y + (s.y - sy) * h / sh);
			}
		}
		cr = r;
		cg = g;
		cb = b;
	}

	public void drawScaledImageCenter(Image im, int x, int y, int w, int h){
		drawScaledImage(im, x - w / 2, y - h / 2, w, h, 0, 0, im.getWidth(), im.getHeight());
	}

	/// <summary>
	/// Clears everything drawn so far.
	/// </summary>
	public void bufPixelClear(){
		draws = new Vector();
	}

	public void unlock(){
		frame = draws;
		draws = new Vector();
	}

	/// <summary>
	/// The finished frame's strings, top to bottom, then left to right.
	/// </summary>
	public string[] screenText(){
		Vector v = new Vector();
		for(int i=0;i<frame.size();i++){
			Draw d = (Draw)frame.elementAt(i);
			if(d.kind != 0){
				continue;
			}
			int j = 0;
			while(j < v.size()){
				Draw e = (Draw)v.elementAt(j);
				if(d.y < e.y || (d.y == e.y && d.x < e.x)){
					break;
				}
				j++;
			}
			v.insertElementAt(d, j);
		}
		string[] s = new string[v.size()];
		for(int i=0;i<s.Length;i++){
			s[i] = ((Draw)v.elementAt(i)).str;
		}
		return s;
	}

	private Draw newDraw(int kind, string str, int x, int y, int w, int h){
		Draw d = new Draw();
		d.kind = kind;
		d.str = str;
		d.x = x;
		d.y = y;
		d.w = w;
		d.h = h;
		d.r = cr;
		d.g = cg;
		d.b = cb;
		d.a = ca;
		d.flip = flip;
		return d;
	}
}
