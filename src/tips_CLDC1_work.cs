/// <summary>
/// String, number and array work of the CLDC helpers.
/// </summary>
public class tips_CLDC1_work {
	/// <summary>
	/// Splits a text into its lines ("\r\n" or "\n"); the empty piece after a last line break is
	/// not a line.
	/// </summary>
	public string[] StringLineAll(string s){
		string[] a = s.Replace("\r", "").Split('\n');
		if(a[a.Length - 1].Length > 0){
			return a;
		}
		string[] b = new string[a.Length - 1];
		System.Array.Copy(a, b, b.Length);
		return b;
	}
	/// <summary>
	/// Splits at every comma: "1,2," gives "1", "2" and "".
	/// </summary>
	public string[] outKanmaAll(string s){
		return s.Split(',');
	}
	public string[][] outKanmaAll(string[] s){
		string[][] a = new string[s.Length][];
		for(int i=0;i<s.Length;i++){
			a[i] = outKanmaAll(s[i]);
		}
		return a;
	}
	/// <summary>
	/// A two-letter map cell whose first letter stands for the tens from 10 up: "A3" is 103,
	/// "B0" is 110.
	/// </summary>
	public int outA(string s){
		return (s[0] - 'A' + 10) * 10 + Integer.parseInt(s.Substring(1));
	}
	/// <summary>
	/// The number right-aligned in w places, padded with spaces: (7, 3) gives "  7".
	/// </summary>
	public string String_space(int n, int w){
		return ("" + n).PadLeft(w, ' ');
	}
	/// <summary>
	/// The number padded with zeros to w places: (7, 2) gives "07".
	/// </summary>
	public string String_zero(int n, int w){
		return ("" + n).PadLeft(w, '0');
	}
	/// <summary>
	/// The width of a string in half-width places: a full-width letter counts 2.
	/// </summary>
	public int length2(string s){
		int n = 0;
		for(int i=0;i<s.Length;i++){
			if(s[i] < 0x80 || (s[i] >= 0xFF61 && s[i] <= 0xFF9F)){
				n++;
			}else{
				n += 2;
			}
		}
		return n;
	}
	/// <summary>
	/// 0 to n-1.
	/// </summary>
	public int randNum(int n){
		return UnityEngine.Random.Range(0, n);
	}
	/// <summary>
	/// True with a chance of p percent.
	/// </summary>
	public bool kakuritu(int p){
		return randNum(100) < p;
	}
	/// <summary>
	/// Steps of the directions 0 down, 1 left, 2 up, 3 right.
	/// </summary>
	public int tableMukiX(int muki){
		int[] t = {0, -1, 0, 1};
		return t[muki];
	}
	public int tableMukiY(int muki){
		int[] t = {1, 0, -1, 0};
		return t[muki];
	}
	/// <summary>
	/// The frame order of an n-frame animation going there and back: 3 gives 0, 1, 2, 1.
	/// </summary>
	public int[] table_anime(int n){
		if(n < 2){
			return new int[1];
		}
		int[] t = new int[n * 2 - 2];
		for(int i=0;i<t.Length;i++){
			t[i] = i < n ? i : t.Length - i;
		}
		return t;
	}
	public void arraycopy(System.Array a, int ap, System.Array b, int bp, int n){
		System.Array.Copy(a, ap, b, bp, n);
	}
	public void arraycopy(int[] a, int[] b){
		System.Array.Copy(a, b, a.Length);
	}
	public void clear(int[] a){
		System.Array.Clear(a, 0, a.Length);
	}
	/// <summary>
	/// Does not sleep: the host runs the frames.
	/// </summary>
	public void sleepWait(int ms){
	}
}
