using UnityEngine;

/// <summary>
/// Opens a page in the browser.
/// </summary>
public class tips_Doja3_http {
	public void browser(string url){
		Application.OpenURL(url);
	}
}
