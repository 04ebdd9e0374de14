/// <summary>
/// Screen fades and the random square wipe. Each runs one step a call, once a frame: the fades
/// return false on the call they end, the wipe returns the squares still to cover.
/// </summary>
public class tips_Doja4_effect_InOut {
	private bool in_on;
	private int in_a;
	private bool out_on;
	private int out_a;
	private int[] square;

	public bool feedIn(Graphics g){
		return feedIn(g, 0, 0, 0, 240, 240, 40 * Etc.getFrameIncrement());
	}
	/// <summary>
	/// Covers w by h with the colour, its alpha falling from 255 by speed a call; the call that
	/// reaches 0 draws nothing and returns false, and the next call starts again.
	/// </summary>
	public bool feedIn(Graphics g, int r, int gg, int b, int w, int h, int speed){
		if(!in_on){
			in_on = true;
			in_a = 255;
		}
		in_a -= speed;
		if(in_a <= 0){
			in_on = false;
			return false;
		}
		g.setColor(r, gg, b, in_a);
		g.fillRect(0, 0, w, h);
		return true;
	}
	public bool feedOut(Graphics g){
		return feedOut(g, 0, 0, 0, 240, 240, 40 * Etc.getFrameIncrement());
	}
	/// <summary>
	/// Covers w by h with the colour, its alpha rising from 0 by speed a call; the call that
	/// reaches 255 covers it fully and returns false, and the next call starts again.
	/// </summary>
	public bool feedOut(Graphics g, int r, int gg, int b, int w, int h, int speed){
		if(!out_on){
			out_on = true;
			out_a = 0;
		}
		out_a += speed;
		bool run = true;
		if(out_a >= 255){
			out_a = 255;
			out_on = false;
			run = false;
		}
		g.setColor(r, gg, b, out_a);
		g.fillRect(0, 0, w, h);
		return run;
	}
	/// <summary>
	/// Blacks out w by h in sw by sh squares in a random order, count * speed rows' worth of
	/// squares at step count (count 1 draws a new order). Returns the squares left; 0 when all are
	/// black.
	/// </summary>
	public int Out_random_square(Graphics g, int count, int speed, int sw, int sh, int w, int h){
		int nx = w / sw;
		int max = nx * (h / sh);
		if(count == 1 || square == null){
			square = new int[max];
			for(int i=0;i<max;i++){
				square[i] = i;
			}
			for(int i=max-1;i>0;i--){
				int j = UnityEngine.Random.Range(0, i + 1);
				int t = square[i];
				square[i] = square[j];
				square[j] = t;
			}
		}
		int n = count * speed * nx;
		if(n > max){
			n = max;
		}
		g.setColor(0, 0, 0, 255);
		for(int i=0;i<n;i++){
			g.fillRect(square[i] % nx * sw, square[i] / nx * sh, sw, sh);
		}
		return max - n;
	}
}
