/*
 * Renders battle messages and cached text images onto the given Graphics. Queued message lines
 * move two at a time from mes_v into mes_str, which mes draws with img_okuri. mesOn and mesOff
 * report whether the queue or the two slots still hold text. Skill name, skill detail and
 * equipment text are each drawn into an image that stays cached until drawReset or drawReset2
 * disposes it.
 */
using UnityEngine;

public class ButtleDraw
{
    //イメージ
    public Image img_okuri;

    //イメージ
    Image drawSkillName_img;
    Image drawSkillEx_img;
    Image drawEquip_img;
    bool drawEquip_comp;

    //クラス
    ButtleData bD;              //データ
    Graphics g;                 //グラフィック
    tips_Doja5_draw tDd = new tips_Doja5_draw(); //描画処理
    tips_Doja3_work tDw = new tips_Doja3_work();
    tips_CLDC1_work tCw = new tips_CLDC1_work();
    tips_CLDC1_240 tC2 = new tips_CLDC1_240();

    //メッセージ
    tips_drawText tdt = new tips_drawText();
    /// <summary>
    /// The two display slots; mesOff treats two empty strings as no message being shown.
    /// </summary>
    public string[] mes_str = { "", "" };
    public Vector mes_v = new Vector();

    //コンストラクタ
    public ButtleDraw(ButtleData b, Graphics gr)
    {
        g = gr;
        bD = b;
        img_okuri = tDd.load_image("Image/event/okuri.gif");
    }

    //メッセージ処理
    public bool mes()
    {
        return tdt.mesKage(g, mes_str, 8, 30, 0, img_okuri);
    }

    //メッセージ処理【キー押下】
    public void mes_key()
    {
        tdt.mes_key = true;
    }

    /// <summary>
    /// Moves up to two queued lines into the slots, blanks a slot when the queue runs out, and
    /// returns whether any line was taken. With three queued lines, the first call fills both
    /// slots. The second call fills slot 0 and blanks slot 1. The third call returns false with
    /// both slots blank.
    /// </summary>
    public bool mesAdd()
    {
        bool taken = false;
        if (mes_v.size() > 0)
        {
            mes_str[0] = (string)mes_v.elementAt(0);
            mes_v.removeElementAt(0);
            taken = true;
        }
        else
        {
            mes_str[0] = "";
        }

        if (mes_v.size() > 0)
        {
            mes_str[1] = (string)mes_v.elementAt(0);
            mes_v.removeElementAt(0);
            taken = true;
        }
        else
        {
            mes_str[1] = "";
        }
        return taken;
    }

    public bool mesOn()
    {
        if (mes_v.size() == 0)
        {
            return false;
        }
        return true;
    }

    public bool mesOff()
    {
        if (mes_str[0].Length == 0 && mes_str[1].Length == 0)
        {
            return true;
        }
        return false;
    }

    //スキル名描画
    public void drawSkillName(Graphics g, string str, int x, int y)
    {
        // The image is built only on the first call, so later strings are ignored until drawReset
        // clears it; the y - 13 offset matches the text baseline of 13 used in
        // makeImageString_temp.
        if (drawSkillName_img == null)
        {
            drawSkillName_img = makeImageString_temp(str);
        }

        tDd.drawImage(g, drawSkillName_img, x, y - 13);
    }

    //スキル詳細描画
    public void drawSkillEx(Graphics g, string str, int x, int y)
    {
        if (drawSkillEx_img == null)
        {
            drawSkillEx_img = makeImageString_temp(str);
        }

        tDd.drawImage(g, drawSkillEx_img, x, y - 13);
    }

    //装備効果描画
    public void setdrawEquip(int index, Graphics g, string str, int x, int y)
    {
        // Index 999 marks the list finished: after it no more lines are added, and drawEquip
        // starts showing the image.
        if (index == 999)
        {
            drawEquip_comp = true;
        }

        if (!drawEquip_comp)
        {
            if (drawEquip_img == null)
            {
                // The red fill is the same color later passed to setTransparent.
                drawEquip_img = tDd.createImage(175, 82);
                Graphics dEI = tDd.getGraphics(drawEquip_img);
                tDd.setColor(dEI, 255, 0, 0);
                tDd.fillRect(dEI, 0, 0, 175, 82);
            }

            // Each index gets its own 13-pixel row, e.g. index 2 lands at y 39.
            drawImage_temp(drawEquip_img, str, 13 + index * 13);
            tDd.setTransparent(drawEquip_img, 255, 0, 0);
        }

    }
    public void drawEquip(Graphics g, int x, int y)
    {
        if (drawEquip_img != null && drawEquip_comp)
        {
            tDd.drawImage(g, drawEquip_img, x, y);
        }

    }

    public void drawReset()
    {

        if (drawSkillName_img != null)
        {
            drawSkillName_img.dispose();
        }

        drawSkillName_img = null;

        if (drawSkillEx_img != null)
        {
            drawSkillEx_img.dispose();
        }
        drawSkillEx_img = null;

        if (drawEquip_img != null)
        {
            drawEquip_img.dispose();
        }
        drawEquip_img = null;
        drawEquip_comp = false;
    }

    //装備効果リセット
    public void drawReset2()
    {

        if (drawEquip_img != null)
        {
            drawEquip_img.dispose();
        }
        drawEquip_img = null;
        drawEquip_comp = false;
    }

    public Image makeImageString_temp(string str)
    {
        // Width is 8 pixels per unit of length2, e.g. a length2 of 10 gives 80 pixels.
        int len = tCw.length2(str) * 8;
        int hei = 20;

        Image img = tDd.createImage(len, hei);
        Graphics gImg = tDd.getGraphics(img);

        tDd.drawStringKage(gImg, str, 2, 13);
        tDd.setTransparent(img, 255, 0, 0);

        return img;
    }

    //文字列を描画
    public void drawImage_temp(Image img, string str, int y)
    {
        Graphics g;
        g = tDd.getGraphics(img);
        tDd.drawStringKage(g, str, 0, y);
    }
}
