/// <summary>
/// Placing on the 240-pixel screen.
/// </summary>
public class tips_CLDC1_240 {
	private tips_CLDC1_work tCw = new tips_CLDC1_work();

	/// <summary>
	/// The x that centres the string, 6 pixels a half-width place.
	/// </summary>
	public int center240_xS(string s){
		return (240 - tCw.length2(s) * 6) / 2;
	}
}
