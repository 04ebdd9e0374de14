/// <summary>
/// A message drawn straight onto the screen in shadowed letters, advanced one call a frame.
/// </summary>
public class tips_drawText {
	public bool mes_key;
	private int mes_sene;
	private string[] mes_strP;
	private int mes_pos;
	private int mes_row;
	private int mes_count;
	private tips_Doja5_draw tDd = new tips_Doja5_draw();

	/// <summary>
	/// Shows the lines of str from x, y, 13 pixels apart, 1 + s * 2 letters a call. mes_key shows
	/// the rest at once; once all is shown the prompt (the two halves of img in turn) blinks under
	/// the last line and mes_key closes the message: that call clears str and returns false.
	/// </summary>
	public bool mesKage(Graphics g, string[] str, int x, int y, int s, Image img){
		if(mes_sene == 0){
			mes_strP = new string[str.Length];
			for(int i=0;i<str.Length;i++){
				mes_strP[i] = "";
			}
			mes_pos = 0;
			mes_row = 0;
			mes_key = false;
			mes_sene = 1;
		}
		if(mes_sene == 1){
			if(mes_key){
				mes_key = false;
				for(int i=0;i<str.Length;i++){
					mes_strP[i] = str[i];
				}
				mes_sene = 2;
			}else{
				int n = 1 + s * 2;
				while(n > 0 && mes_sene == 1){
					n--;
					if(str[mes_row].Length > 0){
						mes_strP[mes_row] += str[mes_row].substring(mes_pos, mes_pos + 1);
						mes_pos++;
					}
					if(mes_pos == str[mes_row].Length){
						mes_pos = 0;
						mes_row++;
						if(mes_row >= str.Length){
							mes_sene = 2;
						}
					}
				}
			}
		}else if(mes_sene == 2 && mes_key){
			mes_key = false;
			mes_sene = 0;
			mes_count = 0;
			for(int i=0;i<str.Length;i++){
				str[i] = "";
			}
			return false;
		}
		for(int i=0;i<mes_strP.Length;i++){
			tDd.drawStringKage(g, mes_strP[i], x, y + 13 * i);
		}
		if(mes_sene == 2){
			int half = 0;
			if(mes_count % 8 < 4){
				half = 1;
			}
			tDd.drawImage(g, img, (240 - img.getWidth() / 2) / 2, y + (str.Length - 1) * 13 + 1, img.getWidth() / 2 * half, 0, img.getWidth() / 2, img.getHeight());
			mes_count++;
			if(mes_count > 1000){
				mes_count = 0;
			}
		}
		return true;
	}
}
