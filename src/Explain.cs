/// <summary>
/// Pages through five help images, ex1 to ex5, wrapping at either end, and returns to the title on
/// soft key 1 or number 1; init must run first so the first page is loaded.
/// </summary>
public class Explain : commonMain
{
	private GameData gD;
	private Image img;
	private int page;

	public Explain(Sene s, Data d, Graphics gr, Keys k, commonVolumeDraw2 cv, GameData gd) : base(s, d, gr, k, cv)
	{
		gD = gd;
	}

	public void init()
	{
		img = tDd.load_image("Image/title/ex1.gif");
		page = 1;
		tDw.setSoftLabel(data.mainFrame, "ﾀｲﾄﾙ", "次");
	}

	public void exe()
	{
		if (keys.SOFT1() || keys.num1())
		{
			sn.nextSene = sn.TITLE;
		}
		else
		{
			if (keys.SOFT2() || keys.RIGHT())
			{
				page++;
				if (page > 5)
				{
					page = 1;
				}
				img = tDd.load_image("Image/title/ex" + page + ".gif");
			}
			else if (keys.LEFT())
			{
				page--;
				if (page < 1)
				{
					page = 5;
				}
				img = tDd.load_image("Image/title/ex" + page + ".gif");
			}
			// Page turns above still apply on frames where drawing is skipped.
			if (PixelDraw.drawSkip())
			{
				return;
			}
			tDd.drawImage(g, img, 0, 0);
			cVD.draw();
			tDd.unlock(g);
			tCw.sleepWait(0);
		}
	}
}
