/// <summary>
/// Draws event text, pop-up windows and choice lists, each as a state machine that the caller runs
/// once per frame until it reports completion. mes reveals lines into an offscreen buffer, waits
/// for mes_key, then returns false once. win scales a window out from its centre and back,
/// returning false when closed. select returns the highlighted index. Input arrives through the
/// public mes_key, winClose and select_ flags set by the caller.
/// </summary>
public class tips_EventDraw
{
	public int mes_sene;
	public string[] mes_str;
	public string[] mes_strP;
	public int mes_pos;
	public int mes_row;
	public bool mes_key;
	public int mes_count;
	public int mes_status;
	public Image mes_img;
	public Graphics g2;
	public int win_sene;
	public int win_X;
	public int win_Y;
	public int win_a;
	public bool winClose;
	public int win_status;
	public int select_select;
	public bool select_keyUp;
	public bool select_keyDown;
	private tips_Doja5_draw tDd = new tips_Doja5_draw();
	private tips_CLDC1_work tCw = new tips_CLDC1_work();

	/// <summary>
	/// Shared by every instance; each level adds two characters per call, and level 3 reveals
	/// everything at once.
	/// </summary>
	private static int textspeed_speed;

	public static void setTextSpeed(int x)
	{
		textspeed_speed = x;
	}

	public bool isMesWaitNow()
	{
		return mes_sene == 1 || mes_sene == 3;
	}

	public void mesInit()
	{
		mes_sene = 0;
	}

	public bool mes(Graphics g, string[] str, int x, int y, int s, Image img)
	{
		bool waitKey = false;
		if (mes_sene == 0)
		{
			// The caller's array is kept by reference, so the clearing in state 4 also blanks the
			// caller's strings.
			mes_str = str;
			mes_pos = 0;
			mes_row = 0;
			mes_strP = new string[str.Length];
			for (int i = 0; i < str.Length; i++)
			{
				mes_strP[i] = string.Empty;
			}
			mes_sene++;
			mes_key = false;
			if (mes_img != null)
			{
				mes_img.dispose();
			}
			g2 = null;
			// The previous buffer is disposed and a fresh 240x70 one is made for each new message;
			// red pixels are transparent.
			mes_img = Image.createImage(240, 70);
			g2 = mes_img.getGraphics();
			tDd.setTransparentColor(mes_img, 255, 0, 0);
			tDd.setTransparentEnabled(mes_img, true);
		}
		if (mes_sene == 1)
		{
			// A key during the reveal jumps to state 2, which shows the whole text and then waits.
			if (mes_key)
			{
				mes_key = false;
				mes_sene = 2;
				mes_strP = mes_str;
			}
			else
			{
				// Characters per call scale with frame time: at 0.05 seconds and speed 1, n is 2
				// plus 2, so 4 characters.
				int n = (int)(UnityEngine.Time.deltaTime / 0.025f);
				if (n < 1)
				{
					n = 1;
				}
				n += textspeed_speed * 2;
				if (textspeed_speed == 3)
				{
					n = 999;
				}
				while (n > 0)
				{
					n--;
					if (mes_str[mes_row].Length > 0)
					{
						mes_strP[mes_row] += ExtentionMethod.substring(mes_str[mes_row], mes_pos, mes_pos + 1);
						mes_pos++;
					}
					// An empty row also ends here, since mes_pos 0 equals its length, so blank
					// lines are passed over.
					if (mes_pos == mes_str[mes_row].Length)
					{
						mes_pos = 0;
						mes_row++;
						if (mes_row >= mes_str.Length)
						{
							mes_pos = 0;
							mes_row = 0;
							mes_sene = 3;
							break;
						}
					}
				}
				mes_status = 0;
			}
		}
		else if (mes_sene == 2)
		{
			g2.bufPixelClear();
			mes_pos = 0;
			mes_row = 0;
			mes_sene = 3;
			mes_strP = mes_str;
			mes_key = false;
		}
		else if (mes_sene == 3)
		{
			waitKey = true;
			if (mes_key)
			{
				mes_key = false;
				mes_sene = 4;
				return true;
			}
			mes_status = 1;
		}
		else if (mes_sene == 4)
		{
			mes_pos = 0;
			mes_row = 0;
			mes_sene = 0;
			mes_count = 0;
			for (int j = 0; j < mes_str.Length; j++)
			{
				mes_str[j] = string.Empty;
				mes_strP[j] = string.Empty;
			}
			mes_status = 2;
			mes_key = false;
			return false;
		}
		// While waiting, the buffer already holds the full text, so only the blinking cursor is
		// added.
		if (!waitKey)
		{
			for (int k = 0; k < mes_strP.Length; k++)
			{
				tDd.drawStringKage(g2, mes_strP[k], 0, 12 + 13 * k);
			}
			tDd.setTransparentColor(mes_img, 255, 0, 0);
			tDd.setTransparentEnabled(mes_img, true);
		}
		tDd.drawImage(g, mes_img, x, y - 13);
		if (waitKey)
		{
			int frame = 0;
			if (mes_count % 8 < 4)
			{
				frame = 1;
			}
			// The cursor is one half of img, alternating halves every 4 calls, centred
			// horizontally just below the last row.
			tDd.drawImage(g, img, (240 - img.getWidth() / 2) / 2, y + (str.Length - 1) * 13 + 1, 0 + img.getWidth() / 2 * frame, 0, img.getWidth() / 2, img.getHeight());
		}
		mes_count++;
		if (mes_count > 1000)
		{
			mes_count = 0;
		}
		return true;
	}

	public void winInit()
	{
		win_sene = 0;
		winClose = false;
		win_status = 0;
	}

	public bool win(Graphics g, Image img, int x, int y, bool a)
	{
		// Movement and fade scale with the frame increment, so 15 and 30 are the steps at
		// increment 1.
		int step = 15 * Etc.getFrameIncrement();
		int centerX = x + img.getWidth() / 2;
		int centerY = y + img.getHeight() / 2;
		if (win_sene == 0)
		{
			win_X = x + img.getWidth() / 2;
			win_Y = y + img.getHeight() / 2;
			win_a = 0;
			win_sene = 1;
		}
		else if (win_sene == 1)
		{
			win_X -= step;
			win_Y -= step / 3;
			win_a += 30 * Etc.getFrameIncrement();
			if (win_a > 255)
			{
				win_a = 255;
			}
			if (win_X < x)
			{
				win_X = x;
			}
			if (win_Y < y)
			{
				win_Y = y;
			}
			if (win_X == x && win_Y == y && win_a == 255)
			{
				win_sene = 2;
			}
			win_status = 0;
		}
		else if (win_sene == 2)
		{
			if (winClose)
			{
				win_sene = 3;
			}
			win_status = 1;
		}
		else if (win_sene == 3)
		{
			// Closing moves back at twice the opening speed while the fade keeps the same rate.
			win_X += step * 2;
			win_Y += step * 2 / 3;
			win_a -= 30 * Etc.getFrameIncrement();
			if (win_a < 0)
			{
				win_a = 0;
			}
			if (win_X > centerX)
			{
				win_X = centerX;
			}
			if (win_Y > centerY)
			{
				win_Y = centerY;
			}
			if (win_X == centerX && win_Y == centerY && win_a == 0)
			{
				win_sene = 999;
			}
			win_status = 2;
		}
		else if (win_sene == 999)
		{
			win_sene = 0;
			win_X = 0;
			win_Y = 0;
			win_a = 0;
			// Alpha is restored so later draws of the same image are not left faded.
			img.setAlpha(255);
			winClose = false;
			return false;
		}
		// Size is twice the distance from the centre, so the window grows symmetrically: for
		// centerX 120, win_X 105 gives width 30.
		int width = (centerX - win_X) * 2;
		int height = (centerY - win_Y) * 2;
		if (a)
		{
			img.setAlpha(win_a);
		}
		tDd.drawScaledImage(g, img, win_X, win_Y, width, height, 0, 0, img.getWidth(), img.getHeight());
		return true;
	}

	public int select(Graphics g, int x, int y, string[] str)
	{
		if (select_keyUp)
		{
			select_select--;
			select_keyUp = false;
		}
		if (select_keyDown)
		{
			select_select++;
			select_keyDown = false;
		}
		// The index wraps: moving up from 0 lands on the last option, and moving down from the
		// last returns to 0.
		if (select_select < 0)
		{
			select_select = str.Length - 1;
		}
		if (select_select > str.Length - 1)
		{
			select_select = 0;
		}
		for (int i = 0; i < str.Length; i++)
		{
			if (select_select == i)
			{
				tDd.drawStringKage(g, str[i], x, y + 13 * i);
			}
			else
			{
				tDd.drawStringKage(g, str[i], x, y + 13 * i, 150, 150, 150);
			}
		}
		return select_select;
	}
}
