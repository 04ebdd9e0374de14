/// <summary>
/// The DoJa 3.5 drawing helpers: whole images, colour, fills and the end of a frame.
/// </summary>
public class tips_Doja35_draw : tips_Doja3_draw {
	public void drawImage(Graphics g, Image img, int x, int y){
		g.drawImage(img, x, y, 0, 0, img.getWidth(), img.getHeight());
	}
	public void setColor(Graphics g, int r, int gg, int b){
		g.setColor(r, gg, b, 255);
	}
	public void fillRect(Graphics g, int x, int y, int w, int h){
		g.fillRect(x, y, w, h);
	}
	/// <summary>
	/// Finishes the frame: what was drawn since the last unlock is what the screen shows.
	/// </summary>
	public void unlock(Graphics g){
		g.unlock();
	}
}
