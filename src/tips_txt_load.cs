using UnityEngine;

/// <summary>
/// Reads a text resource; the path is given with its extension, as the files are named.
/// </summary>
public class tips_txt_load {
	public string load_txt(string path){
		return Resources.Load<TextAsset>(resourcePath(path)).text;
	}
	/// <summary>
	/// The path without its extension, as Resources.Load takes it: "Image/map/a.gif" gives
	/// "Image/map/a".
	/// </summary>
	public static string resourcePath(string path){
		int i = path.LastIndexOf('.');
		if(i > path.LastIndexOf('/')){
			return path.Substring(0, i);
		}
		return path;
	}
}
