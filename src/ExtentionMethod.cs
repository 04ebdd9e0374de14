/// <summary>
/// Java string methods: charAt, and substring with the end index (not the length).
/// </summary>
public static class ExtentionMethod {
	public static char charAt(this string s, int i){
		return s[i];
	}
	public static string substring(this string s, int a){
		return s.Substring(a);
	}
	public static string substring(this string s, int a, int b){
		return s.Substring(a, b - a);
	}
}
