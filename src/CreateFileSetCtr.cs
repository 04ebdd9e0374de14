using UnityEngine;

/// <summary>
/// The text files of one folder, read by file name: init names the folder, getText gives a
/// file's text, or an empty string when the folder has no such file.
/// </summary>
public class CreateFileSetCtr {
	private static string folder;

	public static void init(string path){
		folder = path;
	}
	public static string getText(string name){
		TextAsset t = Resources.Load<TextAsset>(tips_txt_load.resourcePath(folder + "/" + name));
		if(t == null){
			return "";
		}
		return t.text;
	}
}
