using System.Globalization;

/// <summary>
/// The Java Integer: parseInt takes an optional sign and digits only, and throws otherwise.
/// </summary>
public class Integer {
	public static int parseInt(string s){
		return int.Parse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
	}
}
