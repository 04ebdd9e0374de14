/// <summary>
/// The DoJa 5.0 drawing helpers: strings plain, shadowed (Kage), outlined (Huti) and as numbers,
/// number images, alpha, transparency, scaling and the fades of an image.
/// </summary>
public class tips_Doja5_draw : tips_Doja35_draw {
	public bool feedIn_run;
	public bool feedOut_run;
	private int feed_a;
	private int alpha_a = 255;
	private int alpha_d = -20;
	private int posX;
	private int posY;

	public Image createImage(int w, int h){
		return Image.createImage(w, h);
	}
	public Graphics getGraphics(Image img){
		return img.getGraphics();
	}
	public void setColor(Graphics g, int r, int gg, int b, int a){
		g.setColor(r, gg, b, a);
	}
	public void drawScaledImage(Graphics g, Image img, int x, int y, int w, int h, int sx, int sy, int sw, int sh){
		g.drawScaledImage(img, x, y, w, h, sx, sy, sw, sh);
	}

	/// <summary>
	/// Moves every string this helper draws by x, y until resetPosDrawString.
	/// </summary>
	public void addPosDrawString(int x, int y){
		posX += x;
		posY += y;
	}
	public void resetPosDrawString(){
		posX = 0;
		posY = 0;
	}
	/// <summary>
	/// Draws in the colour set last; y is the baseline.
	/// </summary>
	public void drawString(Graphics g, string s, int x, int y){
		g.drawString(s, x + posX, y + posY);
	}
	/// <summary>
	/// The number right-aligned in a field of the given digits, 6 pixels a digit.
	/// </summary>
	public void drawStringNum(Graphics g, int n, int digits, int x, int y){
		string s = "" + n;
		drawString(g, s, x + (digits - s.Length) * 6, y);
	}
	/// <summary>
	/// A string with a black shadow one pixel down and right; white unless a colour is given.
	/// </summary>
	public void drawStringKage(Graphics g, string s, int x, int y){
		drawStringKage(g, s, x, y, 255, 255, 255);
	}
	public void drawStringKage(Graphics g, string s, int x, int y, int r, int gg, int b){
		setColor(g, 0, 0, 0);
		drawString(g, s, x + 1, y + 1);
		setColor(g, r, gg, b);
		drawString(g, s, x, y);
	}
	/// <summary>
	/// A string outlined one pixel all round; white on black unless colours are given.
	/// </summary>
	public void drawStringHuti(Graphics g, string s, int x, int y){
		drawStringHuti(g, s, x, y, 255, 255, 255, 0, 0, 0);
	}
	public void drawStringHuti(Graphics g, string s, int x, int y, int r, int gg, int b){
		drawStringHuti(g, s, x, y, r, gg, b, 0, 0, 0);
	}
	public void drawStringHuti(Graphics g, string s, int x, int y, int r, int gg, int b, int r2, int g2, int b2){
		setColor(g, r2, g2, b2);
		drawString(g, s, x - 1, y);
		drawString(g, s, x + 1, y);
		drawString(g, s, x, y - 1);
		drawString(g, s, x, y + 1);
		setColor(g, r, gg, b);
		drawString(g, s, x, y);
	}

	/// <summary>
	/// A number drawn from a sheet of w by h cells: 0 to 9, then + and -, the next cell space
	/// pixels further on. The screen also keeps it as text.
	/// </summary>
	public void drawImage_Num(Graphics g, Image img, string s, int x, int y, int w, int h, int space){
		drawImage_NumZero(g, img, s, x, y, w, h, 0, 0, space);
	}
	/// <summary>
	/// As drawImage_Num, the sheet's cells starting at sx, sy.
	/// </summary>
	public void drawImage_NumZero(Graphics g, Image img, string s, int x, int y, int w, int h, int sx, int sy, int space){
		for(int i=0;i<s.Length;i++){
			int n = "0123456789+-".IndexOf(s[i]);
			drawImage(g, img, x + (w + space) * i, y, sx + w * n, sy, w, h);
		}
		g.drawString(s, x, y + h);
	}

	public void setAlpha(Image img, int a){
		img.setAlpha(a);
	}
	public void setAlpha(Image img){
		img.setAlpha(255);
	}
	/// <summary>
	/// The pulse of a cursor: each call moves the image's alpha 20 between 95 and 255 and back.
	/// </summary>
	public void alpha(Image img){
		alpha_a += alpha_d;
		if(alpha_a < 95 || alpha_a > 255){
			alpha_d = -alpha_d;
			alpha_a += alpha_d * 2;
		}
		img.setAlpha(alpha_a);
	}
	public void setTransparent(Image img, int r, int gg, int b){
		setTransparentColor(img, r, gg, b);
		setTransparentEnabled(img, true);
	}
	public void setTransparentColor(Image img, int r, int gg, int b){
		img.transparentColor = (r << 16) | (gg << 8) | b;
	}
	public void setTransparentEnabled(Image img, bool on){
		img.transparentOn = on;
	}

	/// <summary>
	/// While feedIn_run is set, each call raises the image's alpha from 0 by 51, to 255 in five
	/// calls, then clears feedIn_run.
	/// </summary>
	public void feedIn(Image img){
		if(!feedIn_run){
			return;
		}
		feed_a += 51;
		if(feed_a >= 255){
			feed_a = 255;
			feedIn_run = false;
		}
		img.setAlpha(feed_a);
	}
	/// <summary>
	/// While feedOut_run is set, each call lowers the image's alpha by 51, to 0 in five calls,
	/// then clears feedOut_run.
	/// </summary>
	public void feedOut(Image img){
		if(!feedOut_run){
			return;
		}
		feed_a -= 51;
		if(feed_a <= 0){
			feed_a = 0;
			feedOut_run = false;
		}
		img.setAlpha(feed_a);
	}
}
